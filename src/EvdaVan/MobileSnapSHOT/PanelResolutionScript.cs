using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// One screen resolution preset. ConfigurationFilesLoader picks the preset nearest to the
	/// screen and finds it again by reference in its medium and large lists.
	/// </summary>
	public class PanelResolutionScript : MonoBehaviour
	{
		public int ScreenWidth;
		public int ScreenHeight;
	}
}
