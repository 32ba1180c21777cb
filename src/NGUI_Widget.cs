/*
 * Base class for the NGUI_ widgets. It caches the box collider, an optional UIPanel and the
 * background, label and icon children, and computes an integer Width and Height that subclasses
 * apply to sprites and the collider. SizeType decides the size: a fraction of the screen or of
 * Parent's UIWidget, or fixed absolute values. CheckForParentResize recomputes the size whenever
 * the parent's size changes. Subclasses call an Init*Component method in Awake before any collider
 * helper, because those helpers use the cached _boxCollider.
 */
using UnityEngine;
using System.Collections;
using System;

[RequireComponent(typeof(BoxCollider))]
public class NGUI_Widget : MonoBehaviour {
	/// <summary>
	/// RELATIVE scales both sides. RELATIVE_WIDTH and RELATIVE_HEIGHT scale one side and leave the
	/// other as it was. ABSOLUTE copies AbsoluteWidth and AbsoluteHeight.
	/// </summary>
	public enum size_types{
		RELATIVE,
		RELATIVE_WIDTH,
		RELATIVE_HEIGHT,
		ABSOLUTE
	}

	protected OnClickDelegate _onClickDel;

	public Transform Parent;
	/// <summary>
	/// The last parent size seen by CheckForParentResize. Both start at 0.
	/// </summary>
	private int _prevParentWidth, _prevParentHeight;

	protected GameObject _bgObject;
	protected GameObject _labelObject;
	protected GameObject _iconObject;

	protected UIPanel _panel;
	protected UISprite _bg;
	protected UILabel _label;
	protected UISprite _icon;
	
	protected BoxCollider _boxCollider;

	protected int _width;
	protected int _height;

	/// <summary>
	/// Looks up the component on every access, so Parent must be set and must carry a UIWidget.
	/// </summary>
	public UIWidget ParentWidget{ get{return Parent.GetComponent<UIWidget>();} }

	public GameObject BGObject{ get{return _bgObject; } }
	public GameObject LabelObject{ get{return _labelObject; } }
	public GameObject IconObject{ get{return _iconObject; } }

	public UIPanel Panel{get{return _panel;} set{_panel = value;}}
	public UISprite BG{get{return _bg;} set{_bg = value;}}
	public UILabel Label{get{return _label;} set{_label = value;}}
	public UISprite Icon{get{return _icon;} set{_icon = value;}}
	public BoxCollider Collider{get{return _boxCollider;} set{_boxCollider = value;}}

	[HideInInspector]
	public int Width{get{return _width;}}
	[HideInInspector]
	public int Height{get{return _height;}}

	public bool IsGridItem;

	[Header("Init Position")]
	public Vector3 InitPosition;

	[Header("Size Type")]
	public size_types SizeType;

	[Header("Absolute Size Settings")]
	public int AbsoluteWidth;
	public int AbsoluteHeight;

	public Color NormalColor;
	
	[Header("Relative Size Settings")]
	public float RelativeWidth = .5f;
	public float RelativeHeight = .5f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public IEnumerator CheckForParentResize(){
		while (true) {
			// The size is recomputed only when the parent's size differs from the last frame.
			// Because the stored values start at 0, the first pass recomputes for any parent with
			// a nonzero size. Example: a parent 801 wide with RelativeWidth 0.5 gives 400.5, which
			// the cast truncates to 400.
			if (_prevParentWidth != ParentWidget.width || _prevParentHeight != ParentWidget.height) {
				_width = (int)(ParentWidget.width * RelativeWidth);
				_height = (int)(ParentWidget.height * RelativeHeight);
			}
			
			_prevParentWidth = ParentWidget.width;
			_prevParentHeight = ParentWidget.height;
			
			yield return null;
		}
	}
	
	public void EnableWidget(){
		gameObject.SetActive(true);
	}
	
	public void DisableWidget(){
		gameObject.SetActive(false);
	}
	
	protected void DisableParentWidget(){
		Parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every Init*Component path starts here, so _boxCollider is set before EnableBoxCollider or
	/// SetBoxColliderSize use it.
	/// </summary>
	void initNGUICompnent(){
		_boxCollider = gameObject.GetComponent<BoxCollider>();
	}
	
	public void InitWidgetComponent(){
		initNGUICompnent ();
	}
	
	public void InitPanelComponent(){
		initNGUICompnent ();

		_panel = gameObject.GetUIPanelComponent ();
	}
	
	public void InitPopupListComponent(){
		initNGUICompnent ();
	}
	
	public void InitChildBackgroundGameObject(string name){
		// The child is looked up by name under this transform. Each element starts with
		// NormalColor, which subclasses may override afterwards.
		_bgObject = transform.FindChild (name).gameObject;
		_bg = _bgObject.GetUISpriteComponent ();
		_bg.color = NormalColor;
	}
	
	public void InitChildLabelGameObject(string name, string text){
		_labelObject = transform.FindChild (name).gameObject;
		_label = _labelObject.GetUILabelComponent ();
		_label.text = text;
		_label.color = NormalColor;
	}
	
	public void InitChildIconGameObject(string name){
		_iconObject = transform.FindChild (name).gameObject;
		_icon = _iconObject.GetUISpriteComponent ();
		_icon.color = NormalColor;
	}

	/// <summary>
	/// Like InitChildLabelGameObject, but it searches under _bgObject, so
	/// InitChildBackgroundGameObject must run first.
	/// </summary>
	public void InitBackgroundChildLabelGameObject(string name, string text){
		_labelObject = _bgObject.transform.FindChild (name).gameObject;
		_label = _labelObject.GetUILabelComponent ();
		_label.text = text;
		_label.color = NormalColor;
	}

	public void InitBackgroundChildIconGameObject(string name){
		_iconObject = _bgObject.transform.FindChild (name).gameObject;
		_icon = _iconObject.GetUISpriteComponent ();
		_icon.color = NormalColor;
	}

	public void InitPanelToScreenSizeType(){
		switch (SizeType) {
		case size_types.RELATIVE:
			_width = (int)(Screen.width * RelativeWidth);
			// Example: Screen.height 720 with RelativeHeight 0.5 gives 360. The cast drops any
			// fraction.
			_height = (int)(Screen.height * RelativeHeight);
			break;
		case size_types.RELATIVE_WIDTH:
			_width = (int)(Screen.width * RelativeWidth);
			break;
		// The single-axis cases leave the other dimension at its previous value, which is 0 unless
		// it was set earlier.
		case size_types.RELATIVE_HEIGHT:
			_height = (int)(Screen.height * RelativeHeight);
			break;
		case size_types.ABSOLUTE:
			_width = AbsoluteWidth;
			_height = AbsoluteHeight;
			break;
		}
	}
	
	public void InitFullScreen(){
		_width = Screen.width;
		_height = Screen.height;
	}

	/// <summary>
	/// Uses the same rules as InitPanelToScreenSizeType, but measures against ParentWidget instead
	/// of the screen.
	/// </summary>
	public void InitWidgetToPanelSizeType(){
		switch (SizeType) {
		case size_types.RELATIVE:
			_width = (int)(ParentWidget.width * RelativeWidth);
			_height = (int)(ParentWidget.height * RelativeHeight);
			break;
		case size_types.RELATIVE_WIDTH:
			_width = (int)(ParentWidget.width * RelativeWidth);
			break;
		case size_types.RELATIVE_HEIGHT:
			_height = (int)(ParentWidget.height * RelativeHeight);
			break;
		case size_types.ABSOLUTE:
			_width = AbsoluteWidth;
			_height = AbsoluteHeight;
			break;
		}
	}

	public void EnableBoxCollider(bool enable){
		_boxCollider.enabled = enable;
	}
	
	public void SetBoxColliderSize(float width, float height){
		// The z size is fixed at 1 whatever width and height are passed.
		_boxCollider.size = new Vector3 (width, height, 1);
	}
}
