/*
 * Runs a pair of top-down orthographic overview cameras that split the zoom range at 100000:
 * "Overview Camera 1" covers 0.01 to 100000 and "Overview Camera 2" covers 100000 to 500000. Each
 * instance points both cameras straight down every frame, eases its Distance toward ToDistance and
 * sits that far above its parent; the second camera copies the first's target and parent. In
 * LateUpdate, orthographic size follows Distance, and when camera 1's target reaches exactly
 * 100000, control passes to camera 2. The getters read camera 1 below 100000 and camera 2
 * otherwise.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	public class OverviewCameraScript : MonoBehaviour
	{
		public float ZoomDamping = 55f;
		public bool IsSmoothZoom = true;

		GameObject overviewCamera1;
		OverviewCameraScript cameraScript1;
		GameObject overviewCamera2;
		OverviewCameraScript cameraScript2;

		public Transform Target;
		public float Distance;
		public float ToDistance;
		public float ZoomMin;
		public float ZoomMax;
		public Vector3 Offset;

		float prevDistance;
		camera_layers cameraLayer;
		ScreenRaycaster _screenRaycaster;

		// method
		void Start() {

			overviewCamera1 = GameObject.Find ("Overview Camera 1");
			cameraScript1 = overviewCamera1.GetComponent<OverviewCameraScript>();

			overviewCamera2 = GameObject.Find ("Overview Camera 2");
			cameraScript2 = overviewCamera2.GetComponent<OverviewCameraScript>();
			// The layer is chosen from the object's name, testing "1" before "2". Any other name
			// keeps the enum's default value.
			if (name.Contains("1")) {
				cameraLayer = camera_layers.LAYER_1;
			}
			else if (name.Contains("2")) {
				cameraLayer = camera_layers.LAYER_2;
			}

			_screenRaycaster = GameObject.Find ("Gestures").GetComponent<ScreenRaycaster>();
		}


		void Update() {
			UpdateCameras ();
		}

		private void UpdateCameras() {
			overviewCamera1.transform.rotation = Quaternion.Euler(new Vector3(90,0,0));
			overviewCamera2.transform.rotation = Quaternion.Euler (new Vector3 (90, 0, 0));
			switch(cameraLayer) {
			case camera_layers.LAYER_1:

				break;
			case camera_layers.LAYER_2:
				Target = cameraScript1.Target;
				break;
			}

			if (IsSmoothZoom) {
				// The blend factor is ZoomDamping times deltaTime, for example 55 × 0.0167 ≈ 0.92
				// at 60 fps, so each frame closes about 92% of the remaining gap. Mathf.Lerp
				// clamps a factor above 1, which makes it snap.
				Distance = Mathf.Lerp (Distance, ToDistance, ZoomDamping * Time.deltaTime);
			} else {
				Distance = ToDistance;
			}


			// Outside demo and ferry mode the offset is forced to zero, so SetCameraOffset only
			// has an effect in those modes.
			if (!ConfigurationFilesLoader.IsDemoMode && !ConfigurationFilesLoader.FerryPlanLoader_Instance.IsFerryMode) {
				Offset = Vector3.zero;
			}
			transform.localPosition = new Vector3(0, Distance, 0) + this.Offset;


			if (overviewCamera2.transform.parent != overviewCamera1.transform.parent) {
				overviewCamera2.transform.parent = overviewCamera1.transform.parent;
			}
		}

		void LateUpdate() {
			if (prevDistance != Distance) {
				this.LateUpdateCameras ();
			}
		}
		private void LateUpdateCameras() {
			overviewCamera1.GetComponent<Camera>().orthographicSize = cameraScript1.Distance;
			overviewCamera2.GetComponent<Camera>().orthographicSize = cameraScript2.Distance;
			// control
			if (cameraScript1.ToDistance == 100000) {
				ConfigurationFilesLoader.CameraController_Instance.OverviewCamera = overviewCamera2.GetComponent<Camera>();
				_screenRaycaster.Cameras [0] = overviewCamera2.GetComponent<Camera> ();
				// Snapping camera 1's Distance to 100000 makes GetDistance and the zoom-limit
				// getters switch to camera 2 right away.
				cameraScript1.Distance = cameraScript1.ToDistance;
				overviewCamera1.SetActive (false);
				overviewCamera1.GetComponent<Camera> ().enabled = false;
				overviewCamera2.SetActive (true);
				overviewCamera2.GetComponent<Camera> ().enabled = true;
			} else {
				ConfigurationFilesLoader.CameraController_Instance.OverviewCamera = overviewCamera1.GetComponent<Camera>();
				_screenRaycaster.Cameras [0] = overviewCamera1.GetComponent<Camera> ();
				overviewCamera1.SetActive (true);
				overviewCamera1.GetComponent<Camera> ().enabled = true;
				overviewCamera2.SetActive (false);
				overviewCamera2.GetComponent<Camera> ().enabled = false;
			}
		}

		public Camera getEnabledCamera() {
			if (overviewCamera1.GetComponent<Camera> ().enabled) {
				return overviewCamera1.GetComponent<Camera> ();
			} else if (overviewCamera2.GetComponent<Camera> ().enabled) {
				return overviewCamera2.GetComponent<Camera> ();
			}
			return null;
		}
		/// <summary>
		/// The same value is clamped into both ranges. For example, 500 gives camera 1 a target of
		/// 500 and camera 2 a target of 100000.
		/// </summary>
		public void SetDistance(float distance) {
			if (overviewCamera1 != null && overviewCamera2 != null) {
				cameraScript1.ToDistance = Mathf.Clamp (distance, 0.01f, 100000f);
				cameraScript2.ToDistance = Mathf.Clamp (distance, 100000, 500000);
			}
		}

		public float GetDistance() {
			if (overviewCamera1 != null && overviewCamera2 != null) {
				if (cameraScript1.Distance < 100000.0f) {
					return cameraScript1.Distance;
				} else {
					return cameraScript2.Distance;
				}
			}
			// Returned when either camera object is missing, for example before Start has found
			// them.
			return 1.0f;
		}

		public float GetZoomMin() {
			if (overviewCamera1 != null && overviewCamera2 != null) {
				if (cameraScript1.Distance < 100000.0f) {
					return cameraScript1.ZoomMin;
				} else {
					return cameraScript2.ZoomMin;
				}
			}
			return 1.0f;
		}

		public float GetZoomMax() {
			if (overviewCamera1 != null && overviewCamera2 != null) {
				if (cameraScript1.Distance < 100000.0f) {
					return cameraScript1.ZoomMax;
				} else {
					return cameraScript2.ZoomMax;
				}
			}
			return 1.0f;
		}

	}
}
