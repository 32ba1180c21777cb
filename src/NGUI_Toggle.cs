/*
 * A toggle widget. Awake finds the Background child, the Label child and the background's
 * Checkmark sprite, then applies the label and checkmark colors. Each Update fits the box collider
 * to the background sprite, shifts its center 18 units along x, and mirrors the UIToggle state
 * into Value.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(UIToggle))]
[RequireComponent(typeof(UIButton))]
public class NGUI_Toggle : NGUI_Widget {
	private UIToggle _toggle;
	private UIButton _button;
	private UISprite _checkmark;
	private NGUI_Effects_Fade _fade;

	private bool _prevToggleValue;

	public string LabelText = "Toggle";
	public bool Value;
	public Color LabelColor;
	public Color CheckmarkColor;
	
	private bool _showCheckmark;

	void Awake () {
		InitWidgetComponent();
		InitChildBackgroundGameObject("Background");
		InitChildLabelGameObject("Label", LabelText);

		_label.color = LabelColor;
		_toggle = gameObject.GetUIToggleComponent ();
		_button = gameObject.GetUIButtonComponent ();
		_checkmark = _bgObject.FindChildUISprite ("Checkmark");
		_checkmark.color = CheckmarkColor;
		_fade = _checkmark.GetComponent<NGUI_Effects_Fade> ();
	}
	
	void Start () {
	}
	
	void Update () {
		SetBoxColliderSize(_bg.width, _bg.height);
		_boxCollider.center = new Vector2 (18, 0);

		// Anything written to Value is replaced from the toggle every frame, so Value reports
		// state and cannot set it.
		Value = _toggle.value;
	}
}
