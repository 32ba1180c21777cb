using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Fades a UI to and from a given alpha. Handy for UITexture, UILabel, UIWidget, UIPanel and fading in or out sprites.
/// The script also has a secondary fade effect that let's you set a big duration for the first fade in or out then reduce the alpha with a shorter duration.
/// This is really useful for text with a time for which you want to fade in the text, let it rest, then fade out.
/// Use the Fade Effect to IN_OUT for this secondary effect.
/// </summary>
[RequireComponent (typeof (TweenAlpha))]
public class NGUI_Effects_Fade : NGUI_Effects
{
	/// <summary>
	/// Chooses which branch PlayFadeEffect runs; IN_OUT is handled only by PlayFadeEffect and
	/// PlayFadeEffectInOut, and the parameterised PlayFadeEffect overload ignores it.
	/// </summary>
	public fade_effects FadeEffect;

	[Header("Fade In/Out Settings")]
	[Range(0, 1)]
	public float FadeFrom;
	[Range(0, 1)]
	public float FadeTo;
	public float FadeDelay;
	public float FadeDuration = 1f;

	/// <summary>
	/// These three values are read only when FadeEffect is IN_OUT, after the first fade has
	/// finished.
	/// </summary>
	[Header("Fade In then Out Settings")]
	[Range(0, 1)]
	public float FadeOutTo;
	public float FadeOutDelay;
	public float FadeOutDuration = 1f;

	public bool IsFadeLoop;

	/// <summary>
	/// Cached in Awake so the FromCurrent and Dim methods can read the live alpha as their start
	/// value.
	/// </summary>
	private TweenAlpha _tweenAlpha;

	void Awake(){
		_go = gameObject;
		_transform = transform;
		_tweenAlpha = _go.GetTweenAlphaComponent();
	}

	void Start ()
	{
	}
		
	void Update (){
	}

	/// <summary>
	/// Fades In the opacity of the currently attached GameObject.
	/// </summary>
	public void PlayFadeIn(){
		//Utility Script Function
		DoFadeEffect(0f, 1f, FadeDelay, FadeDuration, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades In the opacity of the currently attached GameObject. Uses preset duration.
	/// </summary>
	public void PlayFadeInFast(){
		//Utility Script Function
		DoFadeEffect(0f, 1f, FadeDelay, 0.5f, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades In the opacity of the currently attached GameObject. Uses preset duration.
	/// </summary>
	public void PlayFadeInVeryFast(){
		//Utility Script Function
		DoFadeEffect(0f, 1f, FadeDelay, 0.25f, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades In the opacity of the currently attached GameObject. Uses preset duration.
	/// </summary>
	public void PlayFadeInSlow(){
		//Utility Script Function
		DoFadeEffect(0f, 1f, FadeDelay, 1.5f, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades In the opacity of the currently attached GameObject. Uses preset duration.
	/// </summary>
	public void PlayFadeInVerySlow(){
		//Utility Script Function
		DoFadeEffect(0f, 1f, FadeDelay, 2f, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades out the opacity of the currently attached GameObject.
	/// </summary>
	public void PlayFadeOut(){
		//Utility Script Function
		DoFadeEffect(1f, 0f, FadeDelay, FadeDuration, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades out the opacity of the currently attached GameObject. Uses preset duration.
	/// </summary>
	public void PlayFadeOutFast(){
		//Utility Script Function
		DoFadeEffect(1f, 0f, FadeDelay, 0.5f, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades out the opacity of the currently attached GameObject. Uses preset duration.
	/// </summary>
	public void PlayFadeOutVeryFast(){
		//Utility Script Function
		DoFadeEffect(1f, 0f, FadeDelay, 0.25f, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades out the opacity of the currently attached GameObject. Uses preset duration.
	/// </summary>
	public void PlayFadeOutSlow(){
		//Utility Script Function
		DoFadeEffect(1f, 0f, FadeDelay, 1.5f, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades out the opacity of the currently attached GameObject. Uses preset duration.
	/// </summary>
	public void PlayFadeOutVerySlow(){
		//Utility Script Function
		DoFadeEffect(1f, 0f, FadeDelay, 2f, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades to a given opacity of the currently attached GameObject from its current opacity.
	/// </summary>
	public void PlayFadeInFromCurrent(){
		//Utility Script Function
		DoFadeEffect(_tweenAlpha.value, 1f, FadeDelay, FadeDuration, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades to a given opacity of the currently attached GameObject from its current opacity.
	/// </summary>
	public void PlayFadeOutFromCurrent(){
		//Utility Script Function
		DoFadeEffect(_tweenAlpha.value, 0f, FadeDelay, FadeDuration, UITweener.Style.Once);
	}

	/// <summary>
	/// Fades to 0.25f of the opacity of the currently attached GameObject from its current opacity.
	/// </summary>
	public void PlayFadeOutDim(){
		//Utility Script Function
		DoFadeEffect(_tweenAlpha.value, 0.25f, FadeDelay, FadeDuration, UITweener.Style.Once);
	}

	/// <summary>
	/// Performs the Fade Effect on the Manager or otherwise attached GameObject.
	/// </summary>
	public void PlayFadeEffect(){

		//switch fromAlpha and toAlpha to avoid errors
		if (FadeEffect.Equals(fade_effects.IN) && FadeFrom > FadeTo){
			// For IN the range is forced upward so from is never above to, e.g. FadeFrom 0.8 and
			// FadeTo 0.2 become 0.2 to 0.8. The swap writes back to the inspector fields, so it
			// persists for later calls.
			float temp = FadeTo;
			FadeTo = FadeFrom;
			FadeFrom = temp;
		}else if (FadeEffect.Equals(fade_effects.OUT) && FadeFrom < FadeTo){
			// For OUT the range is forced downward, e.g. 0.2 to 0.8 becomes 0.8 to 0.2; IN_OUT,
			// LOOP and PING_PONG keep the order as set.
			float temp = FadeFrom;
			FadeFrom = FadeTo;
			FadeTo = temp;
		}
			
		switch (FadeEffect){
		case fade_effects.IN:
		case fade_effects.OUT:
			//Utility Script Function
			DoFadeEffect(FadeFrom, FadeTo, FadeDelay, FadeDuration, UITweener.Style.Once);
			break;

		case fade_effects.IN_OUT:

			DoFadeEffect(FadeFrom, FadeTo, FadeDelay, FadeDuration, UITweener.Style.Once);

			// The finish delegate starts the second fade from whatever alpha the first one
			// reached, so FadeOutTo is approached from the rested value rather than a fixed start.
			_go.SetTweenOnFinished(tween_types.ALPHA, 
				new EventDelegate(() => 
				{
					DoFadeEffect(_go.GetTweenAlphaComponent().value, 
						FadeOutTo, FadeOutDelay, FadeOutDuration, UITweener.Style.Once);
				}));

			break;

		case fade_effects.LOOP:
			DoFadeEffect(FadeFrom, FadeTo, FadeDelay, FadeDuration, UITweener.Style.Loop);
			break;

		case fade_effects.PING_PONG:
			DoFadeEffect(FadeFrom, FadeTo, FadeDelay, FadeDuration, UITweener.Style.PingPong);
			break;
		}
	}

	/// <summary>
	/// Performs the Fade Effect on the Manager or otherwise attached GameObject.
	/// </summary>
	public void PlayFadeEffect(fade_effects effect, float from, float to, float delay, float duration){
		
		//switch from and to to avoid errors
		if (effect.Equals(fade_effects.IN) && from > to){
			// Same ordering rule as the inspector version, but applied to the local copies only,
			// so the fields are left unchanged.
			float temp = to;
			to = from;
			from = temp;
		}else if (effect.Equals(fade_effects.OUT) && from < to){
			float temp = from;
			from = to;
			to = temp;
		}

		switch (effect){
		case fade_effects.IN:
		case fade_effects.OUT:

			DoFadeEffect(from, to, delay, duration, UITweener.Style.Once);
			break;

		case fade_effects.LOOP:
			DoFadeEffect(from, to, delay, duration, UITweener.Style.Loop);
			break;

		case fade_effects.PING_PONG:
			DoFadeEffect(from, to, delay, duration, UITweener.Style.PingPong);
			break;
		}
	}

	/// <summary>
	/// Plays a fade in out effect.
	/// </summary>
	public void PlayFadeEffectInOut(float from, float to, float delay, float duration,
		float outTo, float outDelay, float outDuration){

		// Acts only when the inspector FadeEffect is IN_OUT; for any other setting this call does
		// nothing, whatever arguments are passed.
		switch (FadeEffect){

		case fade_effects.IN_OUT:
			{
				DoFadeEffect(from, to, delay, duration, UITweener.Style.Once);

				_go.SetTweenOnFinished(tween_types.ALPHA, 
					new EventDelegate(() => 
					{
						DoFadeEffect(_go.GetTweenAlphaComponent().value, outTo, outDelay, outDuration, UITweener.Style.Once);
					})
				);
			}
			break;

		}
	}

	/// <summary>
	/// Sets the delegate called when the fade tween finishes.
	/// </summary>
	public void SetOnFinished (EventDelegate del){
		_tweenAlpha.SetOnFinished(del);
	}

	/// <summary>
	/// Executes the specified tween for this object.
	/// </summary>
	void DoFadeEffect(float fromAlpha, float toAlpha, float delay, float duration, UITweener.Style style){

		//call utility script functions through extension methods
		_go.SetTweenAlphaFromTo(fromAlpha, toAlpha);
		// The from and to values are set first so the reset below starts the tween at the new from
		// value.
		_go.SetTweenDelay(tween_types.ALPHA, delay);
		_go.SetTweenDuration(tween_types.ALPHA, duration);
		_go.SetTweenPlayStyle(tween_types.ALPHA, style);
		// Resetting before playing restarts the tween from the beginning even if one is already
		// running, so a new call interrupts the previous fade.
		_go.ResetAndPlayOnceTweenForward(tween_types.ALPHA);
	}
}
