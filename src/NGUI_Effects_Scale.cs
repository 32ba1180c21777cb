using UnityEngine;

/// <summary>
/// Used to handle the Scale Up and Scale Down Effect on UI objects.
/// </summary>
[RequireComponent (typeof (TweenScale))]
public class NGUI_Effects_Scale : NGUI_Effects
{
	/// <summary>
	/// Read once in Start; each later call through the public overload flips between scaled and
	/// unscaled states.
	/// </summary>
	public scale_effects ScaleEffect;

	[Header("Scale Up/Down Settings")]
	public float ScaleDuration = 1f;
	/// <summary>
	/// Stored as its absolute value; a negative entry is flipped before use.
	/// </summary>
	public float ScaleOffset;
	public float ScaleDelay;

	/// <summary>
	/// Toggles on every DoScaleEffect call, so the first play applies the offset and the next call
	/// reverses it.
	/// </summary>
	protected bool _isScaledUp;

	void Awake(){
		_go = gameObject;
		_transform = transform;
	}
		
	void Start ()
	{
		// Runs the inspector-configured effect once at startup, which leaves _isScaledUp true
		// afterward.
		SetScaleEffect();
	}

	/// <summary>
	/// Performs the Scale Effect on the Manager or otherwise attached GameObject.
	/// </summary>
	void SetScaleEffect(){
	
		//check to make sure offset is not negative value
		if (ScaleOffset<0){
			ScaleOffset*=-1;
		}

		switch(ScaleEffect){

		case scale_effects.SCALE_UP:
			
			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale, 
				new Vector3(_transform.localScale.x+ScaleOffset, 
					_transform.localScale.y+ScaleOffset, 
					_transform.localScale.z),
				ScaleDelay, ScaleDuration,
				_transform.localScale,
				new Vector3(_transform.localScale.x-ScaleOffset, 
					_transform.localScale.y-ScaleOffset, 
					_transform.localScale.z),
				ScaleDelay, ScaleDuration);
			break;

		case scale_effects.SCALE_DOWN:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale,
				new Vector3(_transform.localScale.x-ScaleOffset, 
					_transform.localScale.y-ScaleOffset, 
					_transform.localScale.z),
				ScaleDelay, ScaleDuration,
				_transform.localScale, 
				new Vector3(_transform.localScale.x+ScaleOffset, 
					_transform.localScale.y+ScaleOffset, 
					_transform.localScale.z),
				ScaleDelay, ScaleDuration);

			break;

		case scale_effects.SCALE_WIDTH_UP:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale,
				new Vector3(_transform.localScale.x+ScaleOffset, 
					_transform.localScale.y, 
					_transform.localScale.z),
				ScaleDelay, ScaleDuration,
				_transform.localScale, 
				new Vector3(_transform.localScale.x-ScaleOffset, 
					_transform.localScale.y,
					_transform.localScale.z),
				ScaleDelay, ScaleDuration);

			break;

		case scale_effects.SCALE_HEIGHT_UP:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale, 
				new Vector3(_transform.localScale.x, 
					_transform.localScale.y+ScaleOffset, 
					_transform.localScale.z),
				ScaleDelay, ScaleDuration,
				_transform.localScale, 
				new Vector3(_transform.localScale.x, 
					_transform.localScale.y-ScaleOffset,
					_transform.localScale.z),
				ScaleDelay, ScaleDuration);

			break;

		case scale_effects.SCALE_WIDTH_DOWN:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale, 
				new Vector3(_transform.localScale.x-ScaleOffset, 
					_transform.localScale.y, 
					_transform.localScale.z),
				ScaleDelay, ScaleDuration,
				_transform.localScale, 
				new Vector3(_transform.localScale.x+ScaleOffset, 
					_transform.localScale.y,
					_transform.localScale.z),
				ScaleDelay, ScaleDuration);

			break;

		case scale_effects.SCALE_HEIGHT_DOWN:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale,
				new Vector3(_transform.localScale.x, 
					_transform.localScale.y-ScaleOffset, 
					_transform.localScale.z),
				ScaleDelay, ScaleDuration,
				_transform.localScale,
				new Vector3(_transform.localScale.x, 
					_transform.localScale.y+ScaleOffset,
					_transform.localScale.z),
				ScaleDelay, ScaleDuration);

			break;
		}
	}

	/// <summary>
	/// Performs the Scale Effect on the Manager or otherwise attached GameObject.
	/// Overloaded version that uses the given parameters instead of the inspector settings.
	/// </summary>
	public void SetScaleEffect(scale_effects scaleEffect, float offset, float delay, float duration){

		//check to make sure offset is not negative value
		if (offset<0){
			// Only the local copy is made positive; the caller's value is untouched.
			offset*=-1;
		}

		switch(scaleEffect){

		case scale_effects.SCALE_UP:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale, 
				new Vector3(_transform.localScale.x+offset, 
					_transform.localScale.y+offset, 
					_transform.localScale.z),
				delay, duration,
				_transform.localScale,
				new Vector3(_transform.localScale.x-offset, 
					_transform.localScale.y-offset, 
					_transform.localScale.z),
				delay, duration);
			break;

		case scale_effects.SCALE_DOWN:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale,
				new Vector3(_transform.localScale.x-offset, 
					_transform.localScale.y-offset, 
					_transform.localScale.z),
				delay, duration,
				_transform.localScale, 
				new Vector3(_transform.localScale.x+offset, 
					_transform.localScale.y+offset, 
					_transform.localScale.z),
				delay, duration);

			break;

		case scale_effects.SCALE_WIDTH_UP:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale,
				new Vector3(_transform.localScale.x+offset, 
					_transform.localScale.y, 
					_transform.localScale.z),
				delay, duration,
				_transform.localScale, 
				new Vector3(_transform.localScale.x-offset, 
					_transform.localScale.y,
					_transform.localScale.z),
				delay, duration);

			break;

		case scale_effects.SCALE_HEIGHT_UP:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale, 
				new Vector3(_transform.localScale.x, 
					_transform.localScale.y+offset, 
					_transform.localScale.z),
				delay, duration,
				_transform.localScale, 
				new Vector3(_transform.localScale.x, 
					_transform.localScale.y-offset,
					_transform.localScale.z),
				delay, duration);

			break;

		case scale_effects.SCALE_WIDTH_DOWN:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale, 
				new Vector3(_transform.localScale.x-offset, 
					_transform.localScale.y, 
					_transform.localScale.z),
				delay, duration,
				_transform.localScale,
				new Vector3(_transform.localScale.x+offset, 
					_transform.localScale.y,
					_transform.localScale.z),
				delay, duration);

			break;

		case scale_effects.SCALE_HEIGHT_DOWN:

			//set start and end values depending on scaling up currently or not
			//call utility script functions through extension methods
			ExecuteScaleEffect(_transform.localScale,
				new Vector3(_transform.localScale.x, 
					_transform.localScale.y-offset, 
					_transform.localScale.z),
				delay, duration,
				_transform.localScale, 
				new Vector3(_transform.localScale.x, 
					_transform.localScale.y+offset,
					_transform.localScale.z),
				delay, duration);

			break;
		}
	}

	/// <summary>
	/// Executes the specified tween for this object.
	/// </summary>
	void DoScaleEffect(Vector3 fromScale, Vector3 toScale, float delay, float duration){

		//call utility script functions through extension methods
		_go.SetTweenScaleFromTo(fromScale, toScale);
		_go.SetTweenDelay(tween_types.SCALE, delay);
		_go.SetTweenDuration(tween_types.SCALE, duration);
		_go.ResetAndPlayOnceTweenForward(tween_types.SCALE);
		// Flipped after every play regardless of which direction was used, which is what makes
		// ExecuteScaleEffect alternate.
		_isScaledUp = !_isScaledUp;
	}

	/// <summary>
	/// Plays the scale tween with the scaled or the not scaled values, depending on the current state.
	/// </summary>
	void ExecuteScaleEffect(Vector3 fromScaled, Vector3 toScaled, float delayScaled, float durationScaled,
		Vector3 fromNotScaled, Vector3 toNotScaled, float delayNotScaled, float durationNotScaled){

		//set start and end values depending on scaling up currently or not
		if (!_isScaledUp){
			DoScaleEffect(fromScaled, toScaled, delayScaled, durationScaled);
		}else{
			DoScaleEffect(fromNotScaled, toNotScaled, delayNotScaled, durationNotScaled);
		}
	}
}
