using UnityEngine;

public static class Tween_Utils {
	
	/// <summary>
	/// Plays the tween position forward.
	/// </summary>
	/// <param name="tweenPos">Tween position.</param>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="duration">Duration.</param>
	public static void PlayTweenPositionForward(TweenPosition tweenPos, Vector3 from, Vector3 to, float delay, float duration){
		// Timing is set before the from and to values and the play, so the restart uses all new
		// settings.
		tweenPos.delay = delay;
		tweenPos.duration = duration;
		PlayTweenPositionForward(tweenPos, from, to);
	}

	/// <summary>
	/// Plays the tween position forward.
	/// </summary>
	/// <param name="tweenPos">Tween position.</param>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	public static void PlayTweenPositionForward(TweenPosition tweenPos, Vector3 from, Vector3 to){
		tweenPos.from = from;
		tweenPos.to = to;
		PlayTweenPositionForward(tweenPos);
	}

	/// <summary>
	/// Plays the tween position forward.
	/// </summary>
	/// <param name="tweenPos">Tween position.</param>
	public static void PlayTweenPositionForward(TweenPosition tweenPos){
		// Resetting first makes each call replay from the from value, even if a tween was already
		// finished or running.
		tweenPos.ResetToBeginning();
		tweenPos.PlayForward();
	}

	/// <summary>
	/// Plays the tween field of view forward.
	/// </summary>
	/// <param name="tweenFOV">Tween field of view.</param>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="duration">Duration.</param>
	public static void PlayTweenFieldOfViewForward(TweenFOV tweenFOV, float from, float to, float delay, float duration){
		tweenFOV.delay = delay;
		tweenFOV.duration = duration;
		PlayTweenFieldOfViewForward(tweenFOV, from, to);
	}

	/// <summary>
	/// Plays the tween field of view forward.
	/// </summary>
	/// <param name="tweenFOV">Tween field of view.</param>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	public static void PlayTweenFieldOfViewForward(TweenFOV tweenFOV, float from, float to){
		tweenFOV.from = from;
		tweenFOV.to = to;
		PlayTweenFieldOfViewForward(tweenFOV);
	}

	/// <summary>
	/// Plays the tween field of view forward.
	/// </summary>
	/// <param name="tweenFOV">Tween field of view.</param>
	public static void PlayTweenFieldOfViewForward(TweenFOV tweenFOV){
		// Same reset-then-play order as the position version, so each call restarts from the from
		// value.
		tweenFOV.ResetToBeginning();
		tweenFOV.PlayForward();
	}
}
