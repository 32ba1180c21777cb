using System;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// One instrument panel that a settings toggle switches on and off.
	/// </summary>
	[Serializable]
	public class ConfigPanel
	{
		public GameObject Panel;
		public bool IsEnabled;
	}
}
