/*
 * A panel widget whose PanelType chooses its setup. Awake finds the Background and Title children.
 * Start sizes the panel from the screen or to full screen and sets up its box collider; for
 * FIXED_DRAG it also hands the UIDragObject and this transform to NGUI_Drag_Helper. The background
 * sprite is then resized to Width and Height.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIDragObject))]
[RequireComponent(typeof(NGUI_Drag_Helper))]
public class NGUI_Panel : NGUI_Widget {
	public enum panel_types{
		FIXED,
		FIXED_DRAG,
		FULLSCREEN,
		BLANK
	}

	private NGUI_Drag_Helper _dragHelper;

	public panel_types PanelType;
	public string TitleText = "Title";
	public Color TitleColor;

	/// <summary>
	/// BLANK panels skip the background, title and drag setup; initPanelType does not resize
	/// _bgObject for them.
	/// </summary>
	void Awake () {
		InitPanelComponent ();

		switch (PanelType) {
		case panel_types.FIXED:
		case panel_types.FIXED_DRAG:
		case panel_types.FULLSCREEN:
			InitChildBackgroundGameObject("Background");
			InitChildLabelGameObject ("Title", TitleText);
			// TitleColor overrides the NormalColor that InitChildLabelGameObject set.
			_label.color = TitleColor;

			_dragHelper = GetComponent<NGUI_Drag_Helper>();
			break;
		}
	}
	
	void Start () {
		initPanelType ();
	}
	
	void initPanelType(){
		switch (PanelType) {
		case panel_types.FIXED:
			InitPanelToScreenSizeType();
			EnableBoxCollider(false);
			break;
		case panel_types.FIXED_DRAG:
			InitPanelToScreenSizeType();
			// The collider takes the Width and Height just computed, so this must follow
			// InitPanelToScreenSizeType.
			SetBoxColliderSize(Width, Height);
			EnableBoxCollider(true);
			//Drag Helper stuff
			_dragHelper.InitDragObject(gameObject.GetComponent<UIDragObject>());
			_dragHelper.InitDragObjectTarget(transform);
			break;
		case panel_types.FULLSCREEN:
			InitFullScreen();
			EnableBoxCollider(false);
			break;
		}

		if (PanelType != panel_types.BLANK)
			_bgObject.SetUIComponentSize (ngui_types.SPRITE, Width, Height);
	}
}
