/*
 * Holds a static Instance set in Awake, the UI atlases, and prefabs for a panel and four button
 * kinds. CreatePanel instantiates a copy of PanelPrefab and returns the NGUI_Panel found on it.
 */
using UnityEngine;
using System.Collections.Generic;

/* 	NGUI_Widget_Manager Instance
 * 		Static reference so other instances can reference this by typing:
 * 
 * 		NGUI_Widget_Manager.Instance
 */

public class NGUI_Widget_Manager : MonoBehaviour
{
	public static NGUI_Widget_Manager Instance;

	public List<UIAtlas> GuiAtlasList;

	public GameObject PanelPrefab;
	public GameObject ButtonWithLabelPrefab;
	public GameObject ButtonWithIconPrefab;
	public GameObject ButtonLabelPrefab;
	public GameObject ButtonIconPrefab;

	public NGUI_Panel CreatePanel(Transform parent, string title, float x, float y, int width, int height, 
	                              UIWidget.Pivot pivot, Color bgcolor, Color lbcolor, 
	                              bool canClose, bool canDrag, bool canResize, bool isFullScreen){
		GameObject newPanel = Instantiate (PanelPrefab);
		return newPanel.GetComponent<NGUI_Panel>();
	}
	
	void Awake () {
		// Each Awake overwrites Instance, so with several managers the last one to wake wins.
		// Callers should use Instance from Start or later.
		Instance = this;
	}

	void Start () {
	}
}
