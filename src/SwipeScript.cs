/*
 * Sideways swipes step a 3D UI camera to its next or previous target, and taps on objects whose
 * name contains "Panel" play a punch-scale effect. OnSwipe stores the direction and MoveCamera
 * maps it; up and down swipes do nothing.
 */
using UnityEngine;
using EvdaVan.MobileSnapSHOT;

public class SwipeScript : MonoBehaviour {

	/// <summary>
	/// Overwritten by each swipe before MoveCamera reads it.
	/// </summary>
	public FingerGestures.SwipeDirection SwipeDirection;
	public UICamera3D UICamera;

	public float PunchDistance=3;
	public float PunchTime=1;

	void OnSwipe(SwipeGesture gesture) {

		// Move is the accumulated pixel movement of the finger since the gesture started
		Vector2 move = gesture.Move;

		// Velocity is in pixels per second
		float pixelsPerSecond = gesture.Velocity;

		SwipeDirection = gesture.Direction;

		MoveCamera();
	}

	void MoveCamera(){
		// All three right-leaning directions go forward; all three left-leaning ones go back.
		switch(SwipeDirection){
		case FingerGestures.SwipeDirection.Right:
		case FingerGestures.SwipeDirection.UpperRight:
		case FingerGestures.SwipeDirection.LowerRight:
			this.UICamera.MoveToNextTarget ();
			break;
		case FingerGestures.SwipeDirection.Left:
		case FingerGestures.SwipeDirection.UpperLeft:
		case FingerGestures.SwipeDirection.LowerLeft:
			this.UICamera.MoveToPreviousTarget ();
		 
			break;
		}
	}
	void OnTap(TapGesture gesture)
	{
		// A panel already tweening is skipped, so repeated taps do not stack effects.
		if(gesture.Selection != null && gesture.Selection.name.Contains("Panel")  &&(!LeanTween.isTweening(gesture.Selection))){
			// Both axis tweens finish by setting localScale to one, whatever the scale was before
			// the tap.
			LeanTween.scaleX(gesture.Selection,gesture.Selection.transform.localScale.x*-PunchDistance,PunchTime).setEase(LeanTweenType.punch).setOnComplete(()=>{gesture.Selection.transform.localScale = Vector3.one;});
			LeanTween.scaleY(gesture.Selection,gesture.Selection.transform.localScale.y*-PunchDistance,PunchTime).setEase(LeanTweenType.punch).setOnComplete(()=>{gesture.Selection.transform.localScale = Vector3.one;});
		}
	}
}
