/*
 * Holds per-panel layout defaults (name, position, uniform scale, pixel offset, enabled flag) in a
 * serializable list and applies such values to Unity GameObjects. ConfigPanelInfoContainter builds
 * the list with AddDefaultPanelInfo and updates entries by name with SetPanelConfig. Its Setup
 * methods apply values to a live object in a fixed order: placement, then scale, then activation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

	
	[System.Serializable]
	public class ConfigPanelInfo {
		public string PanelName;
		public Vector3 Position;
		public float Scale;
		public Vector2 PixelOffset;
		public bool Enabled;
	
		/// <summary>
		/// PixelOffset is not set here, so it keeps the Vector2 default of zero until assigned
		/// directly.
		/// </summary>
		public ConfigPanelInfo (string panelname, Vector3 position, float scale, bool enable) {
			this.PanelName = panelname;
			this.Position = position;
			this.Scale = scale;
			this.Enabled = enable;
		}
		
		public void SetPanelInfo(Vector3 position, float scale, bool enable) {
			this.Position = position;
			this.Scale = scale;
			this.Enabled = enable;
		}
	}
	
	[System.Serializable]
	public class ConfigPanelInfoContainter {
		[SerializeField] public List<ConfigPanelInfo> DefaultConfigList = new List<ConfigPanelInfo>();
		public ConfigPanelInfoContainter() {
			
		}
		
		public void AddDefaultPanelInfo(string panelname, Vector3 position, float scale, bool enable) {
			this.DefaultConfigList.Add(new ConfigPanelInfo(panelname, position, scale, enable));
		}
		
		/// <summary>
		/// Every entry whose name matches is updated, duplicates included; an unknown name changes
		/// nothing.
		/// </summary>
		public void SetPanelConfig(string panelname, Vector3 position, float scale, bool enable) {
			foreach( ConfigPanelInfo info in this.DefaultConfigList) {
				if (info.PanelName.Equals(panelname)) {
					info.SetPanelInfo(position, scale, enable);
				}
			}
		}
		
		public void SetPanelPosition (GameObject panelObject, Vector3 position) {
			panelObject.transform.localPosition = position;
		}
		
		
		public void SetPanelPixelOffset (GameObject panelObject, Vector2 pixeloffset) {
			panelObject.GetUIAnchorComponent().pixelOffset = pixeloffset;
			panelObject.GetUIAnchorComponent().enabled = true;
		}
		
		public void SetPanelScale (GameObject panelObject, float scale) {
			panelObject.transform.localScale = new Vector3(scale, scale, scale);
		}

		public void SetPanelEnabled (GameObject panelObject, bool enabled) {
			panelObject.SetActive (enabled);
		}
		
		/// <summary>
		/// Activation comes last, after position and scale are already applied.
		/// </summary>
		public void SetupPanel (GameObject panelObject, Vector3 position, float scale, bool enabled) {
			this.SetPanelPosition (panelObject, position);
			this.SetPanelScale (panelObject, scale);
			this.SetPanelEnabled (panelObject, enabled);
		}
		/// <summary>
		/// Same as SetupPanel but places the panel by anchor pixel offset instead of local
		/// position.
		/// </summary>
		public void SetupAnchorPanel (GameObject panelObject, Vector2 pixeloffset, float scale, bool enabled) {
			this.SetPanelPixelOffset (panelObject, pixeloffset);
			this.SetPanelScale (panelObject, scale);
			this.SetPanelEnabled (panelObject, enabled);
		}

}
