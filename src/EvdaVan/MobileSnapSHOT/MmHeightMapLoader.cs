using System.IO;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// Loads the mid-meridian height map ("TRG MM Binary File") into GlobalVariables.heightMapData.
	/// </summary>
	public class MmHeightMapLoader : MonoBehaviour
	{
		/// <summary>
		/// When true, the file requester asks the server for the height map file.
		/// </summary>
		public bool supportHeightMap;

		/// <summary>
		/// The height map is supported when the loader's DEM switch (loadDemData_static) is on.
		/// </summary>
		public void determineSupportability()
		{
			supportHeightMap = ConfigurationFilesLoader.Instance.loadDemData_static;
		}

		/// <summary>
		/// Leaves the height map empty when no height map file was received. The layout of a
		/// received file is not known here, so it is logged and left unread.
		/// </summary>
		public void readMmHeightMap()
		{
			GlobalVariables.heightMapData = new HeightMapData[0, 0];
			GlobalVariables.normalizedHeightMapData = new HeightMapData[0, 0];

			if (ConfigurationFilesLoader.TcpFileRequester_Instance == null)
			{
				return;
			}
			MemoryStream stream = ConfigurationFilesLoader.TcpFileRequester_Instance.TRGMemoryStream;
			if (!supportHeightMap || stream == null || stream.Length == 0)
			{
				return;
			}
			Debug.Log("MmHeightMapLoader.readMmHeightMap(): height map file of " + stream.Length + " bytes left unread");
		}
	}
}
