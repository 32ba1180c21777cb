/*
 * Start finds the slider, its thumb label and its fill sprite by child name. VolumeSliderChange
 * then copies the slider value into VolumeValue, the sprite fill and the label.
 */
using UnityEngine;

public class VolumeSelectorScript : MonoBehaviour
{

	private UISlider _volumeSlider;
	private UILabel _volumeSliderLabel;
	private UISprite _volumeFillSprite;

	public float VolumeValue = 1;

	void Start ()
	{
		_volumeSlider = TransformExtensions.FindChildTransform(this.transform, "Volume Slider").GetComponent<UISlider>();
		_volumeSliderLabel = TransformExtensions.FindChildTransform(
			TransformExtensions.FindChildTransform(_volumeSlider.transform, "Thumb"), "Label").GetComponent<UILabel>();
		_volumeFillSprite = TransformExtensions.FindChildTransform(_volumeSlider.transform, "Volume Sprite Foreground").GetComponent<UISprite>();
	}

	public void VolumeSliderChange(){
		VolumeValue = _volumeSlider.value;
		_volumeFillSprite.fillAmount = VolumeValue;
		// For example, a slider value of 0.73 becomes 7.3, which rounds to 7.
		_volumeSliderLabel.text = Mathf.RoundToInt(VolumeValue * 10).ToString();
	}
}
