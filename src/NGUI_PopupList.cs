/*
 * A popup list widget. It caches its box collider in Awake, then in Start sizes its own sprite and
 * collider once, from the parent or from absolute settings.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(UIPopupList))]
public class NGUI_PopupList : NGUI_Widget {
	void Awake () {
		InitPopupListComponent();
	}
	
	void Start () {
		initPopupList ();
	}
	
	void Update () {
	
	}

	void initPopupList(){
		InitWidgetToPanelSizeType ();
		EnableBoxCollider (true);

		gameObject.SetUIComponentSize (ngui_types.SPRITE, Width, Height);
		SetBoxColliderSize (Width, Height);
	}
}
