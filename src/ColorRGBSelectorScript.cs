/*
 * Links four NGUI slider panels to the red, green, blue and alpha channels of one object's
 * material color. Start finds each slider and its label by child name, so the slider handlers and
 * ResetRGBColor depend on it having run. Each handler copies its slider value (0..1) into a
 * channel field, shows that value as a 0..255 integer on the label, and reapplies the combined
 * color.
 */
using UnityEngine;

public class ColorRGBSelectorScript : MonoBehaviour {
	public GameObject RPanel;
	private UISlider _redSlider;
	private UILabel _redSliderLabel;

	public GameObject GPanel;
	private UISlider _greenSlider;
	private UILabel _greenSliderLabel;

	public GameObject BPanel;
	private UISlider _blueSlider;
	private UILabel _blueSliderLabel;

	public GameObject APanel;
	private UISlider _alphaSlider;
	private UILabel _alphaSliderLabel;

	public GameObject ColorRGBObject;

	/// <summary>
	/// Channel values in the 0..1 range, starting as opaque white. ChangeColor reads all four every
	/// time.
	/// </summary>
	public float RedValue = 1;
	public float GreenValue = 1;
	public float BlueValue = 1;
	public float AlphaValue = 1;

	/// <summary>
	/// The hierarchy must match these names: each panel needs a child such as "R Slider" with a
	/// UISlider, and that slider needs a child "Label" with a UILabel.
	/// </summary>
	void Start () {
		//Setup slider panel
		//Red Panel
		_redSlider = RPanel.FindChildTransform ("R Slider").GetComponent<UISlider> ();
		_redSliderLabel = _redSlider.transform.FindChildTransform ("Label").GetComponent<UILabel> ();

		//Green Panel
		_greenSlider = GPanel.FindChildTransform ("G Slider").GetComponent<UISlider> ();
		_greenSliderLabel = _greenSlider.transform.FindChildTransform ("Label").GetComponent<UILabel> ();

		//Blue Panel
		_blueSlider = BPanel.FindChildTransform ("B Slider").GetComponent<UISlider> ();
		_blueSliderLabel = _blueSlider.transform.FindChildTransform ("Label").GetComponent<UILabel> ();

		//Alpha Panel
		_alphaSlider = APanel.FindChildTransform ("A Slider").GetComponent<UISlider> ();
		_alphaSliderLabel = _alphaSlider.transform.FindChildTransform ("Label").GetComponent<UILabel> ();
	}

	public void RedSliderChange(){
		RedValue = _redSlider.value;
		// Example: a slider value of 0.5 gives 127.5, which Mathf.RoundToInt rounds to the even
		// value 128, so the label reads "R: 128".
		_redSliderLabel.text = "R: " + Mathf.RoundToInt (RedValue * 255);
		ChangeColor ();
	}

	public void GreenSliderChange(){
		GreenValue = _greenSlider.value;
		_greenSliderLabel.text = "G: " + Mathf.RoundToInt (GreenValue * 255);
		ChangeColor ();
	}

	public void BlueSliderChange(){
		BlueValue = _blueSlider.value;
		_blueSliderLabel.text = "B: " + Mathf.RoundToInt (BlueValue * 255);
		ChangeColor ();
	}

	public void AlphaSliderChange(){
		AlphaValue = _alphaSlider.value;
		_alphaSliderLabel.text = "A: " + Mathf.RoundToInt (AlphaValue * 255);
		ChangeColor ();
	}

	public void ResetRGBColor(){
		// The chained assignment sets the field and then the slider to 1, so both agree before the
		// labels and material are refreshed.
		_redSlider.value = RedValue = 1f;
		_redSliderLabel.text = "R: " + Mathf.RoundToInt (RedValue * 255);
		_greenSlider.value = GreenValue = 1f;
		_greenSliderLabel.text = "G: " + Mathf.RoundToInt (GreenValue * 255);
		_blueSlider.value = BlueValue = 1f;
		_blueSliderLabel.text = "B: " + Mathf.RoundToInt (BlueValue * 255);
		_alphaSlider.value = AlphaValue = 1f;
		_alphaSliderLabel.text = "A: " + Mathf.RoundToInt (AlphaValue * 255);
		ChangeColor ();
	}

	void ChangeColor(){
		// Reading Renderer.material gives this renderer its own material instance, so only this
		// object's color changes.
		ColorRGBObject.GetComponent<Renderer>().material.color = new Color (RedValue, GreenValue, BlueValue, AlphaValue);
	}
}
