/*
 * A button widget. Awake picks the background, label and icon children according to ButtonType.
 * Start sizes the button from its parent, enables its collider and sets the element that UIButton
 * tints. Each Update resizes that element and the collider to Width and Height, which
 * CheckForParentResize keeps in step with the parent under RELATIVE sizing. The Fade methods play
 * an NGUI_Effects_Fade on another transform, either activating it first or deactivating it when
 * the fade-out finishes.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class NGUI_Button : NGUI_Widget {
	public enum button_types{
		BUTTON_W_LABEL,
		BUTTON_W_ICON,
		BUTTON_LABEL,
		BUTTON_ICON
	}

	private UIButton _button;

	public button_types ButtonType;

	public string LabelText = "Button w/Label";
	public Color LabelColor;

	void Awake () {
		InitPanelComponent ();

		// Variants with a background find the label or icon under the Background child, while the
		// bare variants find it directly under this object. LabelColor is written after the helper
		// sets NormalColor, so LabelColor wins.
		switch (ButtonType) {
		case button_types.BUTTON_W_LABEL:
			InitChildBackgroundGameObject("Background");
			InitBackgroundChildLabelGameObject("Label", LabelText);
			_label.color = LabelColor;
			break;
		case button_types.BUTTON_W_ICON:
			InitChildBackgroundGameObject ("Background");
			InitBackgroundChildIconGameObject ("Icon");
			break;
		case button_types.BUTTON_LABEL:
			InitChildLabelGameObject ("Label", LabelText);
			_label.color = LabelColor;
			break;
		case button_types.BUTTON_ICON:
			InitChildIconGameObject ("Icon");
			break;
		}

		_button = gameObject.GetUIButtonComponent ();
	}
	
	void Start () {
		initButtonType ();

		// Only RELATIVE starts the resize coroutine. RELATIVE_WIDTH and RELATIVE_HEIGHT keep the
		// size computed once in initButtonType.
		if(SizeType.Equals(size_types.RELATIVE))
			StartCoroutine(CheckForParentResize());
	}

	void Update () {
		switch (ButtonType) {
		case button_types.BUTTON_W_LABEL:
		case button_types.BUTTON_W_ICON:
			// Variants with a background resize only the background sprite, so in BUTTON_W_ICON
			// the icon keeps its own size.
			_bgObject.SetUIComponentSize (ngui_types.SPRITE, Width, Height);
			break;
		case button_types.BUTTON_LABEL:
			_labelObject.SetUIComponentSize (ngui_types.LABEL, Width, Height);
			break;
		case button_types.BUTTON_ICON:
			_iconObject.SetUIComponentSize (ngui_types.SPRITE, Width, Height);
			break;
		}

		SetBoxColliderSize (Width, Height);
	}

	void initButtonType(){
		// The relative size types read ParentWidget here, so for them Parent must hold a UIWidget.
		InitWidgetToPanelSizeType ();
		EnableBoxCollider (true);

		switch (ButtonType) {
		case button_types.BUTTON_W_LABEL:
			_button.tweenTarget = _bgObject;
			break;
		case button_types.BUTTON_W_ICON:
			_button.tweenTarget = _bgObject;
			break;
		case button_types.BUTTON_LABEL:
			_button.tweenTarget = _labelObject;
			break;
		case button_types.BUTTON_ICON:
			_button.tweenTarget = _iconObject;
			break;
		}
	}

	public void FadeInTarget(Transform target){
		target.GetComponent<NGUI_Effects_Fade> ().PlayFadeIn();
	}

	public void FadeInTargetEnable(Transform target){
		// The target is activated first so that the fade can play on a target that is inactive.
		target.gameObject.SetActive (true);
		target.GetComponent<NGUI_Effects_Fade> ().PlayFadeIn ();
	}

	public void FadeOutTarget(Transform target){
		target.GetComponent<NGUI_Effects_Fade> ().PlayFadeOut ();
	}

	public void FadeOutTargetDisable(Transform target){
		target.GetComponent<NGUI_Effects_Fade> ().PlayFadeOut ();
		// The one-shot delegate deactivates the target when the fade-out ends and is then removed,
		// so later fades on the same target do not trigger it again.
		EventDelegate onFadedOut = new EventDelegate (delegate() {
			target.gameObject.SetActive(false);
		});
		onFadedOut.oneShot = true;
		target.GetComponent<NGUI_Effects_Fade> ().SetOnFinished (onFadedOut);
	}
}
