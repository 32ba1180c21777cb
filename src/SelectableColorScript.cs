/*
 * A colour swatch that paints its "Background" child with SelectableColor every frame, and on
 * click stores that colour as the shared selection.
 */
using UnityEngine;

public class SelectableColorScript : MonoBehaviour
{
	public Color SelectableColor ;
	private GameObject backgroundObject;
	private UISprite	backgroundSprite;
	private UIButton backgroundButton;

	// Use this for initialization
	void Start ()
	{
		backgroundObject = transform.FindChild("Background").gameObject;
		backgroundSprite = backgroundObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		backgroundSprite.color  = SelectableColor;
	}
	
	private void OnClick(){
		// This only records the choice; nothing is recoloured until SetTargetColor is called.
		SelectColorPanelScript.SelectedColor = SelectableColor;
	}
}
