/*
 * Extension methods that set up and restart NGUI tweens on a GameObject. Each ExecuteNGUITween
 * overload writes the from/to values through a setter for that tween type, then executeTween
 * applies delay, duration and style and replays the tween from the start. ExecuteNGUITweenPath is
 * a coroutine that chains position tweens through a list of transforms, waiting between segments.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class NGUI_Tween_Play_Utils {
	public float Delay;
	public float Duration = 1f;
	public UITweener.Style Style;

	/// <summary>
	/// The time from the call until the tween ends; for example, a Delay of 0.5 and a Duration of 1
	/// give 1.5.
	/// </summary>
	public float TotalTime {
		get {
			return Delay + Duration;
		}
	}
}

public static class NGUI_Tween_Utils {

	public static void ExecuteNGUITween(this GameObject go, tween_types tweenType, Vector3 from, Vector3 to, float delay, float duration, UITweener.Style style){

		// Only POSITION, ROTATION and SCALE set from/to here; any other tween type skips the
		// values but is still timed and replayed.
		switch (tweenType){
		case tween_types.POSITION:
			go.SetTweenPositionFromTo(from, to);
			break;
		case tween_types.ROTATION:
			go.SetTweenRotationFromTo(from, to);
			break;
		case tween_types.SCALE:
			go.SetTweenScaleFromTo(from, to);
			break;
		}
		executeTween(go, tweenType, delay, duration, style);
	}

	public static void ExecuteNGUITween(this GameObject go, tween_types tweenType, float from, float to, float delay, float duration, UITweener.Style style){

		// ALPHA, FOV and ORTHO_SIZE take float values; other types are only timed and replayed.
		switch (tweenType){
		case tween_types.ALPHA:
			go.SetTweenAlphaFromTo(from, to);
			break;
		case tween_types.FOV:
			go.SetTweenFOVFromTo(from, to);
			break;
		case tween_types.ORTHO_SIZE:
			go.SetTweenOrthoSizeFromTo(from, to);
			break;
		}
		executeTween(go, tweenType, delay, duration, style);
	}

	public static void ExecuteNGUITween(this GameObject go, tween_types tweenType, int from, int to, float delay, float duration, UITweener.Style style){

		switch (tweenType){
		case tween_types.WIDTH:
			go.SetTweenWidthFromTo(from, to);
			break;
		case tween_types.HEIGHT:
			go.SetTweenHeightFromTo(from, to);
			break;
		}
		executeTween(go, tweenType, delay, duration, style);
	}

	public static void ExecuteNGUITween(this GameObject go, tween_types tweenType, Color from, Color to, float delay, float duration, UITweener.Style style){

		// The color values are set whatever tweenType is, and tweenType only selects which tween
		// executeTween times and replays.
		go.SetTweenColorFromTo(from, to);
		executeTween(go, tweenType, delay, duration, style);
	}

	public static void ExecuteNGUITween(this GameObject go, tween_types tweenType, Transform from, Transform to, float delay, float duration, UITweener.Style style){

		go.SetTweenTransformFromTo(from, to);
		executeTween(go, tweenType, delay, duration, style);
	}

	/// <summary>
	/// This is a coroutine, so it must be started with StartCoroutine. Each segment gets an equal
	/// share of duration; for example, a duration of 3 over 3 points gives a moveduration of 1.
	/// </summary>
	public static IEnumerator ExecuteNGUITweenPath(this GameObject go, List<Transform> pathList, float delay, float duration, UITweener.Style style){

		var pathCount = pathList.Count;
		int pathIndex = 0;
		var moveduration = duration / pathCount;

		// With fewer than three points it plays a single tween from the first point to the second
		// over the full duration, in the given style.
		if (pathCount < 3){
			go.ExecuteNGUITween(tween_types.POSITION, pathList[0].position, pathList[1].position, delay, duration, style);
			yield return null;

		}else if (pathCount >= 3){
			switch (style){

			case UITweener.Style.Once:

				//start
				yield return new WaitForSeconds(delay);
				// Every segment starts from the object's current position, so each tween continues
				// from wherever the previous one left it.
				go.ExecuteNGUITween(tween_types.POSITION, go.transform.position, pathList[pathIndex].position, 0, moveduration, UITweener.Style.Once);

				// Every moveduration seconds a tween toward pathList[pathIndex] starts, and the
				// pass ends once pathIndex reaches pathCount.
				while(pathIndex < pathCount){
					
					//increment going towards the next path point
					yield return new WaitForSeconds(moveduration);
					go.ExecuteNGUITween(tween_types.POSITION, go.transform.position, pathList[pathIndex].position, 0, moveduration, UITweener.Style.Once);
					++pathIndex;
				}
				break;

			case UITweener.Style.Loop:

				// This loop never exits. Each pass waits delay, walks the points, then waits a
				// further full duration before restarting from index 0.
				while (true){

					//reset to the beginning
					pathIndex = 0;

					//start
					yield return new WaitForSeconds(delay);
					go.ExecuteNGUITween(tween_types.POSITION, go.transform.position, pathList[pathIndex].position, 0, moveduration, UITweener.Style.Once);

					while(pathIndex < pathCount){

						//increment going towards the next path point
						yield return new WaitForSeconds(moveduration);
						go.ExecuteNGUITween(tween_types.POSITION, go.transform.position, pathList[pathIndex].position, 0, moveduration, UITweener.Style.Once);
						++pathIndex;
					}

					//wait a full loop cycle
					yield return new WaitForSeconds(duration);
				}

			// Like Loop, but the passed list is reversed in place after each pass, so the next
			// pass walks the points backwards.
			case UITweener.Style.PingPong:

				while (true){

					//reset to the beginning
					pathIndex = 0;

					//start
					yield return new WaitForSeconds(delay);
					go.ExecuteNGUITween(tween_types.POSITION, go.transform.position, pathList[pathIndex].position, 0, moveduration, UITweener.Style.Once);

					while(pathIndex < pathCount){

						//increment going towards the next path point
						yield return new WaitForSeconds(moveduration);
						go.ExecuteNGUITween(tween_types.POSITION, go.transform.position, pathList[pathIndex].position, 0, moveduration, UITweener.Style.Once);
						++pathIndex;
					}

					//wait a full loop cycle
					yield return new WaitForSeconds(duration);

					//reverse it
					pathList.Reverse();
				}
			}
		}
	}

	//utility function
	private static void executeTween(GameObject go, tween_types tweenType, float delay, float duration, UITweener.Style style){
		// Timing and style are applied before the replay so the restarted tween uses them.
		go.SetTweenDelay(tweenType, delay);
		go.SetTweenDuration(tweenType, duration);
		go.SetTweenPlayStyle(tweenType, style);
		go.ResetAndPlayOnceTweenForward(tweenType);
	}
}
