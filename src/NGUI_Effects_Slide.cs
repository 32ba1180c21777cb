using UnityEngine;

/// <summary>
/// NGUI_Effects class which can be implemented as independent script or attached to manager. This class is used to control SlideIn or SlideOut Script.
/// </summary>
[RequireComponent (typeof (TweenPosition))]
public class NGUI_Effects_Slide : NGUI_Effects
{
	public slide_effects SlideEffect;

	[Header("Slide In/Out Settings")]
	public float SlideDuration = 1f;
	public float SlideOffset;
	public float SlideDelay;

	[Header("Slide In then Out Settings(Use with Slide Effect [IN_OUT])")]
	public float SlideInDuration = 1f;
	public slide_effects SlideInEffect;
	public float SlideInOffset;
	public float SlideInDelay;

	[Space(10)]
	public float SlideOutDuration = 1f;
	public slide_effects SlideOutEffect;
	public float SlideOutOffset;
	public float SlideOutDelay;

	/// <summary>
	/// Half-screen edges in pixels, centered on zero. With a 1080-wide screen, left is -540 and
	/// right is 540. Integer division drops the half pixel on odd sizes.
	/// </summary>
	private float _screenLeft;
	private float _screenRight; 
	private float _screenTop; 
	private float _screenBottom;

	void Awake(){
		// Computed once in Awake, so a later change in screen size or orientation is not
		// reflected.
		_screenLeft = -(Screen.width/2);
		_screenRight = Screen.width/2;
		_screenTop = Screen.height/2;
		_screenBottom = -(Screen.height/2);
		_go = gameObject;
		_transform = transform;
	}
		
	void Start ()
	{
		SetSlideEffect();	
	}

	/// <summary>
	/// Performs the Slide Effect on the Manager or otherwise attached GameObject.
	/// </summary>
	private void SetSlideEffect(){

		//check to make sure offset is not negative value
		if (SlideOffset<0){
			// Written back to the field, so the inspector value becomes positive after Start.
			SlideOffset*=-1;
		}

		switch(SlideEffect){

		case slide_effects.IN_FROM_LEFT:
			
			//call utility script functions through extension methods
			DoSlideEffect(new Vector3(_screenLeft - SlideOffset, _transform.localPosition.y, _transform.localPosition.z), 
				_transform.localPosition, SlideDelay, SlideDuration);
			break;

		case slide_effects.IN_FROM_RIGHT:
			
			//call utility script functions through extension methods
			DoSlideEffect(new Vector3(_screenRight + SlideOffset, _transform.localPosition.y, _transform.localPosition.z), 
				_transform.localPosition, SlideDelay, SlideDuration);
			break;

		case slide_effects.IN_FROM_TOP:

			//call utility script functions through extension methods
			DoSlideEffect(new Vector3(_transform.localPosition.x, _screenTop + SlideOffset, _transform.localPosition.z),
				_transform.localPosition, SlideDelay, SlideDuration);
			break;

		case slide_effects.IN_FROM_BOTTOM:

			//call utility script functions through extension methods
			DoSlideEffect(new Vector3(_transform.localPosition.x, _screenBottom - SlideOffset, _transform.localPosition.z),
				_transform.localPosition, SlideDelay, SlideDuration);
			break;

		case slide_effects.OUT_TO_LEFT:

			//call utility script functions through extension methods
			DoSlideEffect(_transform.localPosition, 
				new Vector3(_screenLeft - SlideOffset, _transform.localPosition.y, _transform.localPosition.z), 
				SlideDelay, SlideDuration);
			break;

		case slide_effects.OUT_TO_RIGHT:

			//call utility script functions through extension methods
			DoSlideEffect(_transform.localPosition,
				new Vector3(_screenRight + SlideOffset, _transform.localPosition.y, _transform.localPosition.z),
				SlideDelay, SlideDuration);
			break;

		case slide_effects.OUT_TO_TOP:

			//call utility script functions through extension methods
			DoSlideEffect(_transform.localPosition,
				new Vector3(_transform.localPosition.x, _screenTop + SlideOffset, _transform.localPosition.z),
				SlideDelay, SlideDuration);
			break;

		case slide_effects.OUT_TO_BOTTOM:

			//call utility script functions through extension methods
			DoSlideEffect(_transform.localPosition,
				new Vector3(_transform.localPosition.x, _screenBottom - SlideOffset, _transform.localPosition.z),
				SlideDelay, SlideDuration);
			break;
			
		case slide_effects.IN_OUT:

			// The in-slide runs first; its finish delegate then runs the out-slide, which starts
			// from the position the in-slide ends at.
			SetSlideEffect(SlideInEffect, SlideInOffset, SlideInDelay, SlideInDuration);

			_go.SetTweenOnFinished(tween_types.POSITION,
				new EventDelegate( 
					() => 
					{
						// SlideOutEffect should be an OUT_ value; IN_OUT is not handled by the
						// overload and does nothing here.
						SetSlideEffect(SlideOutEffect, SlideOutOffset, SlideOutDelay, SlideOutDuration);
					})
			);

			break;
		}
	}

	/// <summary>
	/// Performs the Slide Effect on the Manager or otherwise attached GameObject.
	/// Overloaded version that uses the given parameters instead of the inspector settings.
	/// </summary>
	public void SetSlideEffect(slide_effects slideEffect, float offset, float delay, float duration){

		//check to make sure offset is not negative value
		if (offset<0){
			offset*=-1;
		}

		switch(slideEffect){

		case slide_effects.IN_FROM_LEFT:

			//call utility script functions through extension methods
			DoSlideEffect(new Vector3(_screenLeft - offset, _transform.localPosition.y, _transform.localPosition.z), 
				_transform.localPosition, delay, duration);
			break;

		case slide_effects.IN_FROM_RIGHT:

			//call utility script functions through extension methods
			DoSlideEffect(new Vector3(_screenRight + offset, _transform.localPosition.y, _transform.localPosition.z), 
				_transform.localPosition, delay, duration);
			break;

		case slide_effects.IN_FROM_TOP:

			//call utility script functions through extension methods
			DoSlideEffect(new Vector3(_transform.localPosition.x, _screenTop + offset, _transform.localPosition.z),
				_transform.localPosition, delay, duration);
			break;

		case slide_effects.IN_FROM_BOTTOM:

			//call utility script functions through extension methods
			DoSlideEffect(new Vector3(_transform.localPosition.x, _screenBottom - offset, _transform.localPosition.z),
				_transform.localPosition, delay, duration);
			break;

		case slide_effects.OUT_TO_LEFT:

			//call utility script functions through extension methods
			DoSlideEffect(_transform.localPosition,
				new Vector3(_screenLeft - offset, _transform.localPosition.y, _transform.localPosition.z), delay, duration);
			break;

		case slide_effects.OUT_TO_RIGHT:

			//call utility script functions through extension methods
			DoSlideEffect(_transform.localPosition,
				new Vector3(_screenRight + offset, _transform.localPosition.y, _transform.localPosition.z), delay, duration);
			break;

		case slide_effects.OUT_TO_TOP:

			//call utility script functions through extension methods
			DoSlideEffect(_transform.localPosition,
				new Vector3(_transform.localPosition.x, _screenTop + offset, _transform.localPosition.z), delay, duration);
			break;

		case slide_effects.OUT_TO_BOTTOM:

			//call utility script functions through extension methods
			DoSlideEffect(_transform.localPosition,
				new Vector3(_transform.localPosition.x, _screenBottom - offset, _transform.localPosition.z), delay, duration);
			break;
		}
	}
		
	/// <summary>
	/// Executes the specified tween for this object.
	/// </summary>
	void DoSlideEffect(Vector3 fromPos, Vector3 toPos, float delay, float duration){

		//call utility script functions through extension methods
		_go.SetTweenPositionFromTo(fromPos, toPos);
		// The delay and duration are applied after from and to, so the reset below restarts the
		// tween with all new values.
		_go.SetTweenDelay(tween_types.POSITION, delay);
		_go.SetTweenDuration(tween_types.POSITION, duration);
		_go.ResetAndPlayOnceTweenForward(tween_types.POSITION);
	}
}
