/*
 * Fades a transition sprite through its TweenAlpha and sets a message label. Every public call
 * does nothing while FlyPlanLoader.boolRecord.chaining is true.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT {
	public class CameraTransitionScript : MonoBehaviour {
	
		public GameObject TransitionSprite;
		public GameObject TransitionMessage;

		TweenAlpha _tweenAlpha;

		private float prevmessageTime;
		private float messageTime = 5f;

		void Awake() {
			_tweenAlpha = TransitionSprite.GetTweenAlphaComponent();
		}

		/// <summary>
		/// Sets both ends of the tween, from 1 to 0. Show and Hide set only the end value, so they
		/// start from whatever value the tween's from field last held, which is 1 after a FadeOut.
		/// </summary>
		public void FadeOut(float delay, float duration)
		{
			if (!FlyPlanLoader.boolRecord.chaining) {
				_tweenAlpha.from = 1f;
				_tweenAlpha.to = 0f;
				_tweenAlpha.delay = delay;
				_tweenAlpha.duration = duration;
				_tweenAlpha.ResetToBeginning();
				_tweenAlpha.PlayForward();
			}
		}

		public void Show() {
			if (!FlyPlanLoader.boolRecord.chaining) {
				_tweenAlpha.to = 1f;
				_tweenAlpha.duration = 1f;
				_tweenAlpha.delay = 0f;
				_tweenAlpha.ResetToBeginning ();
				_tweenAlpha.PlayForward ();
			}
		}

		public void Hide() {
			if (!FlyPlanLoader.boolRecord.chaining) {
				_tweenAlpha.to = 0f;
				_tweenAlpha.duration = 1f;
				_tweenAlpha.delay = 0f;
				_tweenAlpha.ResetToBeginning ();
				_tweenAlpha.PlayForward ();
			}
		}

		public void SetTransitionMessage(string message) {
			if (!FlyPlanLoader.boolRecord.chaining) {
				TransitionMessage.GetUILabelComponent ().text = message;
			}				

		}
	}

}
