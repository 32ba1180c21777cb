/*
 * Zooms the camera with a two-finger pinch and raises a static IsPinch flag that DragScript checks
 * before panning. On Started it records the camera position and reads the zoom direction from the
 * sign of Delta. On Updated it clears DragScript.isDrag, and outside track-up mode it recentres
 * the flight plan under the camera when zooming in and zooms by a speed scaled to camera distance.
 * Ended only timestamps the release, and Update clears IsPinch once ReleaseTime seconds have
 * passed, so a drag ending just after a pinch does not pan.
 */
using UnityEngine;
using EvdaVan.MobileSnapSHOT;

namespace EvdaVan.MobileSnapSHOT{
	public class PinchToZoom : MonoBehaviour {

		/// <summary>
		/// Seconds IsPinch stays true after the pinch ends.
		/// </summary>
		public float ReleaseTime = 1;

		public float ZoomSpeed = 2;
		public float ZoomSpeedScaler = 0.01f;
		public float ZoomSpeedMin = 0.01f;
		public float ZoomSpeedMax = 100f;
		/// <summary>
		/// Set true in Start, so every update negates the zoom speed.
		/// </summary>
		bool isInverseZoom;
		public static bool IsPinch = false;

		/// <summary>
		/// Fixed once at Started: a positive Delta means zoom in, zero or negative means out.
		/// </summary>
		public bool IsZoomIn;
		public float PinchScale;

		public float PinchScaler;

		float prevReleaseTime ;
		bool isReleased = false;

		Vector3 pinchPosition;
		 
		void Start() {

			isInverseZoom = true;
		}

		void Update() {
			// Clears the pinch flag after the release delay, e.g. with ReleaseTime 1 an end at t =
			// 5.0 clears on the first frame after t = 6.0.
			if (isReleased && (Time.time - prevReleaseTime > ReleaseTime)) {
				isReleased = false;
				IsPinch = false;
			}
		}

		void OnPinch(PinchGesture gesture) {


			ContinuousGesturePhase phase = gesture.Phase;



			if (phase == ContinuousGesturePhase.Started) {

				IsPinch = true;

				// Camera position at pinch start; zoom-in moves the flight plan to its X and Z at
				// strip height.
				pinchPosition = Camera.main.transform.position;

				if (gesture.Delta > 0) {
					IsZoomIn = true;
				} else {
					IsZoomIn = false;

				}



			}

			if (phase == ContinuousGesturePhase.Updated) {

				DragScript.isDrag = false;
				if (!ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode) {
					//sets the strip cursor when zoomed in
					if (IsZoomIn) {

						ConfigurationFilesLoader.FlyPlanLoader_Instance.SetFlightPlanObjectPosition (new Vector3 (pinchPosition.x, FlyPlanStrip.Height, pinchPosition.z));



					}  

					// Speed grows with camera distance: distance 500 × 0.01 = 5, inside [0.01,
					// 100]; negated to -5, a Delta of 2 zooms by -10.
					ZoomSpeed = Mathf.Clamp (ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance () * ZoomSpeedScaler, ZoomSpeedMin,
						ZoomSpeedMax);

					if (isInverseZoom) {
						ZoomSpeed = -ZoomSpeed;
					}

					ConfigurationFilesLoader.CameraController_Instance.Zoom (ZoomSpeed * gesture.Delta);

					PinchScale = PinchScaler * gesture.Delta;
				}

			}

			if ((phase == ContinuousGesturePhase.Ended)) {
				// IsPinch stays true until Update sees the delay pass.
				isReleased = true;
				prevReleaseTime = Time.time;
			}

		}

	}
}
