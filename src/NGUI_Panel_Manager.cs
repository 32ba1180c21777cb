/*
 * In Start, asks the shared NGUI_Widget_Manager for a panel and records it in GuiPanels. This
 * relies on the manager's Awake having set Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUI_Panel_Manager : MonoBehaviour {
	public GameObject PanelCanvas;
	public List<NGUI_Panel> GuiPanels = new List<NGUI_Panel>();

	void Awake () {

	}

	
	void Start () {
		MakePanels ();


	}
	
	void MakePanels(){
		NGUI_Panel panel = NGUI_Widget_Manager.Instance.CreatePanel (PanelCanvas.transform, "My Panel 1", 0f, 0f, 640, 400, UIWidget.Pivot.Center, Color.grey, Color.black, true, false, false, true);
		GuiPanels.Add (panel);
	}
}
