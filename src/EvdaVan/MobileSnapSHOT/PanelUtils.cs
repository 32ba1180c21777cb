/*
 * Keeps one static dictionary of panel GameObjects keyed by object name, shared by every caller.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	public static class PanelUtils
	{
		static Dictionary<string,GameObject>  _panelList = new Dictionary<string, GameObject>();

		static void CheckRegistration (GameObject panel)
		{
			GameObject panelListItem;
			// Avoids the exception that Add throws on a duplicate name.
			if (_panelList.TryGetValue(panel.name, out panelListItem))
			{
				return;
			}
			RegisterPanel(panel);
		}

		static void RegisterPanel (GameObject panel)
		{
			_panelList.Add(panel.name, panel);
		}

		static void RemovePanel (GameObject panel)
		{
			_panelList.Remove(panel.name);
		}
	}
}
