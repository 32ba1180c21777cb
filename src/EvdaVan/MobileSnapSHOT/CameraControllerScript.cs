/*
 * Chooses which of the overview, track-up and third-person track-up cameras is active, and passes
 * camera queries and commands to the script of the current view. Each frame, Update reads shared
 * state from the ConfigurationFilesLoader singletons. It returns to the overview when an
 * end-of-run message clears, and it passes the current camera distance to the vector-line camera.
 * The Set*ViewMode methods raise the static isTransition flag and enable either the overview or
 * the track-up component; the fixingThings coroutine lowers the flag a few frames later. Setters
 * and getters such as SetCameraDistance and GetCameraZoomMin switch on currentView, so the view
 * must be chosen before they are called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT

{
	public class CameraControllerScript : MonoBehaviour
	{

		/// <summary>
		/// Static, so it is shared across instances and set by every mode switch. Outside demo
		/// mode, fixingThings clears it four frames after it turns true.
		/// </summary>
		public static bool isTransition = false;

		/// <summary>
		/// Multiplies the camera distance that Update hands to the vector-line camera every frame.
		/// </summary>
		public float LineScaler = 1f;
		public float TPTurnRate = 20f;
		public CameraTransitionScript CameraTransition;
		GameObject overviewCamera;
		bool prevTrackupButtonEnable = true;
		/// <summary>
		/// Holds the previous frame's end-of-run text, so Update can catch the frame on which that
		/// text becomes empty.
		/// </summary>
		string prevEndRunText = string.Empty;

		public bool OnPanel;
		private bool prevOnPanel;

		public string ViewMode;
		private bool isTrackupView;
		/// <summary>
		/// Stays true until the first SetAutoOverviewViewMode call. That call frames the flight
		/// plan, whereas later calls may end the run instead.
		/// </summary>
		private bool isFirstUpdate = true;

		private float prevPreferedDistance;

		private string prevViewMode = "NONE";

		public bool IsThirdView;
		public bool IsTrackupMode;
		public bool IsTrackup; // see TrackupButton.cs -> IsTrackup
		public bool IsOverviewRunMode;

		public bool isAutoTrackupMode;
		public bool IsTest;
		/// <summary>
		/// Normalized viewport as x, y, width, height. It is applied through SetCameraViewRect on
		/// every frame while IsTest is set.
		/// </summary>
		public Vector4 TestScreenRectSize = new Vector4 (0.0f, 0.0f, 1.0f, 1.0f);

		// camera related variables
		private Vector3 targetPosition;
		private float targetDistance;
		public static int TrackupViewCase = 0;

		// loading screen
		public Camera LoadingCamera;
		private WaitingScreenScript LoadingCamScript;

		// overview camera
		public Camera OverviewCamera;
		private OverviewCameraScript OverviewCamScript;

		// track up camera
		public Camera TrackupCamera;
		private TrackupCameraScript TrackupCamScript;

		// track up third person camera
		public Camera TrackupTPCamera;
		private TrackupTPScript TrackupTPCamScript;

		//vector line camera
		public Camera VectorLineCamera;
		private VectorLineCameraScript VectorLineCamScript;

		private Camera currentCamera;
		private camera_views currentView;
		private camera_views prevCameraView;

		private GameObject driftAngleDisplayer;
		private GameObject UIRoot;
		private GameObject loadingUI;
		private GameObject loadingCamera;


		public Camera CurrentCamera {
			get {
				return currentCamera;
			}
		}

		public camera_views CurrentView {
			get {
				return currentView;
			}
		}

		/// <summary>
		/// True only in the overview view while OnPanel is false.
		/// </summary>
		public bool CanDrag() {
			if (currentView.Equals (camera_views.OVERVIEW) && !OnPanel) {
				return true;
			} else {
				return false;
			}
		}

		void Update() {
			if (!ConfigurationFilesLoader.TrackupView_Instance.IsSetTrackupPhotosList ) {
				ConfigurationFilesLoader.TrackupView_Instance.IsSetTrackupPhotosList = true;
			}
			ViewMode = ConfigurationFilesLoader.StatusPanel_Instance.RunViewText;

			IsThirdView = ThirdPersonButtonScript.IsThirdPerson;
			IsTrackupMode = ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode;
			IsTrackup = ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.IsTrackup;
			IsOverviewRunMode = ConfigurationFilesLoader.Overview_Instance.IsTrackupOverviewMode;

			// prevent overview to trigger two trackup view mode
			if (!ConfigurationFilesLoader.Overview_Instance.enabled 
				&& !ConfigurationFilesLoader.TrackupView_Instance.enabled) {
				ConfigurationFilesLoader.Overview_Instance.enabled = true;
			}

			// The first frame switches to the overview automatically, and that call clears
			// isFirstUpdate.
			if (isFirstUpdate) {
				SetAutoOverviewViewMode ();
			}

			if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted) {

				// Both branches catch the frame on which the end-of-run text turns from non-empty
				// to empty. With photo ticks shown, the old text must contain "photos fired";
				// without them, it must contain "completed". Example: last frame "... photos
				// fired", this frame "", photoTicksShow true gives the first branch, which leaves
				// track-up and restores the overview.
				if (prevEndRunText != ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1
					&& ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1 == string.Empty
					&& prevEndRunText.Contains ("photos fired")
					&& FlyPlanLoader.boolRecord.photoTicksShow) {
				
					ConfigurationFilesLoader.TrackupView_Instance.ExitTrackUpView ();

					SetAutoOverviewViewMode ();

					prevEndRunText = string.Empty;

				} else if (prevEndRunText != ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1
					&& ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1 == string.Empty
					&& prevEndRunText.Contains ("completed")
					&& !FlyPlanLoader.boolRecord.photoTicksShow) {
					
					ConfigurationFilesLoader.TrackupView_Instance.ExitTrackUpView ();

					SetAutoOverviewViewMode ();

					prevEndRunText = string.Empty;
				}

				// Recorded after the checks, so the next frame compares against this frame's text.
				prevEndRunText = ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1;

			} else {
				// Outside a run, old text is dropped so it cannot match once a new run starts.
				prevEndRunText = string.Empty;
			}
				
			// Keeps the vector-line camera's distance in step with the active view's distance,
			// scaled by LineScaler.
			VectorLineCamScript.Distance = GetCameraDistance ()*LineScaler;

			if (IsTest) {
				SetCameraViewRect (TestScreenRectSize.x, TestScreenRectSize.y, TestScreenRectSize.z,TestScreenRectSize.w);
			}
		}

		/// <summary>
		/// Started once from Start outside demo mode, and it loops forever. Whenever isTransition
		/// is set, it turns on airplane smoothing and the track-up photo-list flag, waits four
		/// frames, then clears the selected line, isTransition and smoothing. In demo mode it only
		/// yields, so the flag stays set.
		/// </summary>
		IEnumerator fixingThings()
		{
			while (true) {

				if (isTransition) {
					if (!ConfigurationFilesLoader.IsDemoMode) {

						ConfigurationFilesLoader.AirplaneController_Instance.IsSmoothing = true;

						ConfigurationFilesLoader.TrackupView_Instance.IsSetTrackupPhotosList = true;

						yield return null;
						yield return null;
						yield return null;
						yield return null;

						ConfigurationFilesLoader.SnapShotInteraction_Instance.HasSelectedLine = false;

						isTransition = false;
						ConfigurationFilesLoader.AirplaneController_Instance.IsSmoothing = false;

					} else {
						yield return null;
					}

				} else {
					yield return null;
				}

			}
		}

		/// <summary>
		/// Leaves the overview run view and disables the overview component before enabling
		/// track-up, then starts the run with EnterRun. currentView is set directly, and the
		/// cameras are not switched here.
		/// </summary>
		public void SetManualTrackupViewMode() 

		{
			isTransition = true;

			ConfigurationFilesLoader.TrackupView_Instance.IsUpdateOnlinePhotos = true;

			ConfigurationFilesLoader.Overview_Instance.ExitOverviewRunView ();
			ConfigurationFilesLoader.Overview_Instance.enabled = false;

			currentView = camera_views.TRACKUP;

			ConfigurationFilesLoader.TrackupView_Instance.enabled = true;

			ConfigurationFilesLoader.SnapShotInteraction_Instance.EnterRun ();

		}

		/// <summary>
		/// Exits and disables track-up, resets the flight-plan object and frames the overview
		/// camera on it. It re-enters the overview run view only while
		/// GlobalVariables.runInProgress is true.
		/// </summary>
		public void SetManualOverviewMode()

		{
			isTransition = true;

			ConfigurationFilesLoader.TrackupView_Instance.IsUpdateOnlinePhotos = true;

			ConfigurationFilesLoader.TrackupView_Instance.ExitTrackUpView ();
			ConfigurationFilesLoader.TrackupView_Instance.enabled = false;

			currentView = camera_views.OVERVIEW;

			ConfigurationFilesLoader.Overview_Instance.enabled = true;
			SetCameraCenterArea ();

			ConfigurationFilesLoader.Overview_Instance.SetFlightPlanObjectOverviewCamera ();

			if (GlobalVariables.runInProgress)
			{
				ConfigurationFilesLoader.Overview_Instance.EnterOverviewRunView ();
			}
		}

		/// <summary>
		/// Same steps as the manual track-up switch, but without leaving the overview run view.
		/// Outside demo mode, a toggled overview toolbar button sends it straight on to
		/// SetManualOverviewMode, so the overview wins.
		/// </summary>
		public void SetAutoTrackupViewMode()
		{
			isTransition = true;

			ConfigurationFilesLoader.TrackupView_Instance.IsUpdateOnlinePhotos = true;


			ConfigurationFilesLoader.Overview_Instance.enabled = false;

			currentView = camera_views.TRACKUP;

			ConfigurationFilesLoader.TrackupView_Instance.enabled = true;

			ConfigurationFilesLoader.SnapShotInteraction_Instance.EnterRun ();

			if (!ConfigurationFilesLoader.IsDemoMode) {
				if (ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OverviewButton.ToolbarButton.toggled) {
					isTransition = true;
					SetManualOverviewMode ();
				}
			}

		}
		/// <summary>
		/// Refreshes the overview flight plan, disables track-up and enables the overview. The
		/// first call frames the camera on the flight plan. Later calls end a started run when the
		/// track-up toolbar button is not shown.
		/// </summary>
		public void SetAutoOverviewViewMode(){
			isTransition = true;
			ConfigurationFilesLoader.TrackupView_Instance.IsUpdateOnlinePhotos = true;

			ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateOverviewFlightPlan ();

			ConfigurationFilesLoader.TrackupView_Instance.enabled = false;

			currentView = camera_views.OVERVIEW;

			ConfigurationFilesLoader.Overview_Instance.enabled = true;
			if (isFirstUpdate) {

				ConfigurationFilesLoader.Overview_Instance.SetFlightPlanObjectOverviewCamera ();
				isFirstUpdate = false;
			} else {
				if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted) {
					if (!ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.ToolbarButton.shown) {
						ConfigurationFilesLoader.SnapShotInteraction_Instance.ExitRun ();
					}
				}
			}



		}

		public void SetCameraCenterArea()
		{
			ConfigurationFilesLoader.FlyPlanLoader_Instance.ResetFlightPlanObject ();
		}

		/// <summary>
		/// The order matters: SetFlightPlanOverviewCamera sets currentCamera to the overview camera
		/// before SetCameraParent reparents it. As a result, the camera follows the moved
		/// flight-plan centre object.
		/// </summary>
		public void SetCameraFlightCenterPosition(Vector3 position)
		{

			ConfigurationFilesLoader.FlyPlanLoader_Instance.SetFlightPlanObjectPosition (position);

			ConfigurationFilesLoader.CameraController_Instance.SetFlightPlanOverviewCamera ();
			ConfigurationFilesLoader.CameraController_Instance.SetCameraParent (ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform);
		}

		public void SetCameraFlightCenterPositionDistance(Vector3 position, float distance)
		{

			ConfigurationFilesLoader.FlyPlanLoader_Instance.SetFlightPlanObjectPosition (position);

			ConfigurationFilesLoader.CameraController_Instance.SetFlightPlanOverviewCamera ();
			ConfigurationFilesLoader.CameraController_Instance.SetCameraParent (ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform);

			// Applied after the switch to the overview, so the distance goes to
			// OverviewCamScript.SetDistance.
			ConfigurationFilesLoader.CameraController_Instance.SetCameraDistance (distance);
		}

		public void SetCameraToAirplanePosition () {
			SetCameraParent (ConfigurationFilesLoader.AirplaneController_Instance.MyTransform);
		}

		/// <summary>
		/// Projects two screen points, pixelLength pixels apart horizontally, at the given depth,
		/// and returns their world distance in the X-Z plane. For example, pixelLength 100 at depth
		/// d compares (0,0,d) with (100,0,d). It returns 0 when the current camera is perspective.
		/// </summary>
		public float getLogXInOverview(float distanceFromCamera, float pixelLength)
		{
			float logX = 0;

			if(!ConfigurationFilesLoader.CameraController_Instance.currentCamera.orthographic)
				return 0;

			Vector3 zeroPoint = new Vector3(0,0, distanceFromCamera);
			Vector3 lengthPoint = new Vector3(pixelLength, 0,distanceFromCamera);
			Vector3 zeroPointWorldPosition = ConfigurationFilesLoader.CameraController_Instance.CurrentCamera.ScreenToWorldPoint(zeroPoint);
			Vector3 lengthPointWorldPosition = ConfigurationFilesLoader.CameraController_Instance.CurrentCamera.ScreenToWorldPoint(lengthPoint);

			logX = (float)Mathf.Sqrt (ExtensionMethods.squaredDistanceToInXandZ (zeroPointWorldPosition,
				lengthPointWorldPosition));

			return logX;
		}



		/// <summary>
		/// Outside demo mode, it hides the main UI with alpha 0, starts the loading and transition
		/// coroutines, and asks Unity to unload unused assets and collect garbage. In every mode,
		/// it caches the camera scripts and parents the third-person camera to the airplane.
		/// </summary>
		void Start()

		{
			// display drift angle
			driftAngleDisplayer = GameObject.Find ("Drift Angle Displayer");

			if (!ConfigurationFilesLoader.IsDemoMode) {
				// Safe to start before overviewCamera is found below, because the coroutine yields
				// once before using it, and Start finishes first.
				StartCoroutine (cameraTransition ());

				loadingUI = GameObject.Find ("UI Root (2D)");

				UIRoot = GameObject.Find ("UI Root (2D) Main");
				UIRoot.GetComponent<UIPanel> ().alpha = 0f;
				loadingCamera = GameObject.Find ("Camera Loading");

				StartCoroutine (fixingThings ());
				Resources.UnloadUnusedAssets ();
				GC.Collect ();
			}


			overviewCamera = GameObject.Find ("Overview Camera 1");

			// track up camera
			TrackupCamScript = TrackupCamera.GetComponent<TrackupCameraScript> ();
			TrackupTPCamScript = TrackupTPCamera.GetComponent<TrackupTPScript> ();

			VectorLineCamScript = VectorLineCamera.GetComponent<VectorLineCameraScript> ();

			prevCameraView = currentView;

			TrackupTPCamera.transform.SetParent (ConfigurationFilesLoader.AirplaneController_Instance.MyTransform);

			if (!ConfigurationFilesLoader.IsDemoMode) {
				// driftangle
				driftAngleDisplayer.SetActive (false);

				// Turning the object off and on again makes Unity run its components' OnDisable
				// and OnEnable.
				loadingCamera.SetActive (false);
				loadingCamera.SetActive (true);
			}



		}

		//      methods  //

		void Awake() {
			// Awake runs before any Start, so the overview script and the vector-line camera
			// registration are ready before other scripts start.
			OverviewCamScript = OverviewCamera.GetComponent<OverviewCameraScript> ();
			VectorLine.SetCamera3D(VectorLineCamera);
		}

		/// <summary>
		/// Loading sequence: it hides the overview camera for a frame, then waits three seconds.
		/// After that it shows the drift display and overview camera, hides the loading camera,
		/// centres the area, fades the main UI in and destroys the loading objects.
		/// </summary>
		IEnumerator cameraTransition(){

			yield return null;
			overviewCamera.SetActive (false);
			yield return null;

			yield return new WaitForSeconds(3f);

			driftAngleDisplayer.SetActive (true);

			overviewCamera.SetActive (true);
			loadingCamera.SetActive (false);

			ViewButtonCommands.Instance.CenterAreaCommand ();

			// Alpha grows by the running total t on each frame. At 60 fps it passes 1 after about
			// eleven frames, while the loop lasts about one second until t exceeds 1. The check
			// afterwards sets alpha to exactly 1.
			float t = 0f;
			while (t <= 1f) {

				this.UIRoot.GetComponent<UIPanel>().alpha += t;
				yield return null;
				t += Time.deltaTime;
			}

			if (this.UIRoot.GetComponent<UIPanel>().alpha != 1f) {
				this.UIRoot.GetComponent<UIPanel>().alpha = 1f;
			}

			// remove OpenSnapshot Scene
			Destroy (loadingUI);
			Destroy (GameObject.Find("Waiting Object"));
		}

		/// <summary>
		/// Activates only the overview camera object and raises isTransition. OverviewCamera can be
		/// swapped between the two overview cameras by OverviewCameraScript.
		/// </summary>
		public void SetFlightPlanOverviewCamera()
		{

			currentView = camera_views.OVERVIEW;

			isTransition = true;

			currentCamera = OverviewCamera;

			EnableCamera (OverviewCamera, true);
			EnableCamera (TrackupCamera, false);
			EnableCamera (TrackupTPCamera, false);

		}

		/// <summary>
		/// Unlike the overview and third-person switches, this one leaves isTransition unchanged.
		/// </summary>
		public void SetTrackupCamera()
		{
			currentView = camera_views.TRACKUP;
			currentCamera = TrackupCamera;

			EnableCamera (TrackupCamera, true);
			EnableCamera (OverviewCamera, false);
			EnableCamera (TrackupTPCamera, false);

		}

		public void SetTrackupTPCamera()
		{
			currentView = camera_views.TRACKUP_TP;
			isTransition = true;
			currentCamera = TrackupTPCamera;

			EnableCamera (TrackupTPCamera, true);
			EnableCamera (OverviewCamera, false);
			EnableCamera (TrackupCamera, false);

		}

		private void EnableCamera(Camera camera, bool enable) {
			if (camera != null)
				camera.gameObject.SetActive(enable);
		}

		/*
		 * 
		 * 	SIMPLE GETTERS AND SETTERS
		 */

		public void SetCameraPosition(Vector3 position) {
			CurrentCamera.transform.position = position;
		}

		/// <summary>
		/// Only the overview view uses an offset; in the other views this call does nothing.
		/// </summary>
		public void SetCameraOffset(Vector3 offset) {
			switch (currentView) {
			case camera_views.OVERVIEW:
				OverviewCamScript.Offset = offset;
				break;
			}
		}

		public void SetCameraDistance(float distance) {

			switch (currentView) {
			case camera_views.OVERVIEW:
				OverviewCamScript.SetDistance(distance);
				break;
			case camera_views.TRACKUP:
				TrackupCamScript.Distance = distance;
				break;
			case camera_views.TRACKUP_TP:
				TrackupTPCamScript.SetToDistance (distance);
				break;
			}                                                   
		}

		public void SetCameraHeight(float height) {
			switch (currentView) {
			case camera_views.TRACKUP_TP:
				TrackupTPCamScript.Height = height;
				break;
			}
		}

		/// <summary>
		/// currentCamera is assigned only by the Set*Camera methods, so one of them must run first.
		/// </summary>
		public void SetCameraParent(Transform parent) {
			CurrentCamera.transform.parent = parent;
		}

		public void SetCameraTarget(Transform target) {
			switch (currentView) {
			case camera_views.OVERVIEW:
				OverviewCamScript.Target = target;
				break;
			case camera_views.TRACKUP:
				TrackupCamScript.Target = target;
				break;
			case camera_views.TRACKUP_TP:
				TrackupTPCamScript.Target = target;
				break;
			}
		}

		/// <summary>
		/// Moves the target transform itself, so anything else that references that transform moves
		/// too.
		/// </summary>
		public void SetCameraTargetPosition(Vector3 position) {
			switch (currentView) {
			case camera_views.OVERVIEW:
				OverviewCamScript.Target.position = position;
				break;
			case camera_views.TRACKUP:
				TrackupCamScript.Target.position = position;
				break;
			case camera_views.TRACKUP_TP:
				TrackupTPCamScript.Target.position = position;
				break;
			}
		}

		/// <summary>
		/// The overview camera's rect is animated over 0.75 seconds, while both track-up cameras
		/// jump to the new rect at once.
		/// </summary>
		public void SetCameraViewRect(float left, float top, float width, float height) {
			StartCoroutine (LerpCameraViewRect (left,top,width,height,0.75f));
			TrackupCamera.rect = new Rect(left, top, width, height);
			TrackupTPCamera.rect = new Rect(left, top, width, height);
		}

		/// <summary>
		/// t advances by deltaTime/time; with time 0.75 the rate is about 1.33 per second.
		/// Mathf.Lerp clamps t to [0,1], so an overshoot on the last step still lands exactly on
		/// the target rect.
		/// </summary>
		IEnumerator LerpCameraViewRect(float toLeft, float toTop, float toWidth, float toHeight, float time)
		{

			Rect fromOverCamRect = OverviewCamera.rect;

			float t = 0.0f;
			float rate = 1.0f/time;
			while(t < 1.0f)
			{
				t += Time.deltaTime * rate;
				OverviewCamera.rect = new Rect (Mathf.Lerp(fromOverCamRect.x,toLeft,t), 
					Mathf.Lerp(fromOverCamRect.y,toTop,t), 
					Mathf.Lerp (fromOverCamRect.width, toWidth, t),
					Mathf.Lerp (fromOverCamRect.height, toHeight, t));
				yield return null;
			}
			yield return null;

		}

		public Vector3 GetCameraPosition() {
			return CurrentCamera.transform.position;
		}

		public Vector3 GetCameraLocalEulers() {
			return currentCamera.gameObject.transform.localEulerAngles;
		}	

		public Transform GetCameraTarget() {
			switch (currentView) {
			case camera_views.OVERVIEW:
				return OverviewCamScript.Target;
			case camera_views.TRACKUP:
				return TrackupCamScript.Target;
			case camera_views.TRACKUP_TP:
				return TrackupTPCamScript.Target;
			}
			return null;
		}

		public float GetCameraDistance() {
			switch (currentView) {
			case camera_views.OVERVIEW:
				return OverviewCamScript.GetDistance ();
			case camera_views.TRACKUP:
				return TrackupCamScript.Distance;
			case camera_views.TRACKUP_TP:
				return TrackupTPCamScript.Distance;
			}
			// Reached only for a view not listed above.
			return 0.0f;
		}

		public float GetCameraZoomMin() {
			switch (currentView) {
			case camera_views.OVERVIEW:
				return OverviewCamScript.GetZoomMin();
			case camera_views.TRACKUP:
				return TrackupCamScript.ZoomMin;
			case camera_views.TRACKUP_TP:
				return TrackupTPCamScript.ZoomMin;
			}
			return 0.0f;
		}

		/// <summary>
		/// When the current camera is disabled and orthographic, it asks the overview script for
		/// whichever of its two cameras is enabled. That result is null if neither is enabled.
		/// </summary>
		public Camera GetCurrentViewingCamera() {
			Camera ret = ConfigurationFilesLoader.CameraController_Instance.CurrentCamera;
			if (!ret.enabled) {
				if (ret.orthographic) {
					OverviewCameraScript script = ret.GetComponent<OverviewCameraScript> ();
					if (script != null) {
						ret = script.getEnabledCamera ();
					}
				}
			}
			return ret;

		}
		public float GetCameraZoomMax() {
			switch (currentView) {
			case camera_views.OVERVIEW:
				return OverviewCamScript.GetZoomMax();
			case camera_views.TRACKUP:
				return TrackupCamScript.ZoomMax;
			case camera_views.TRACKUP_TP:
				return TrackupTPCamScript.ZoomMax;
			}
			return 0.0f;
		}
		/// <summary>
		/// Example: distance 50, speed 10, range 1 to 55 gives 60, which is clamped to 55. A
		/// negative speed zooms in.
		/// </summary>
		public void Zoom(float speed) {
			float newZoom = Mathf.Clamp(GetCameraDistance() + speed, 
				this.GetCameraZoomMin(),
				this.GetCameraZoomMax());
			SetCameraDistance(newZoom);
		}
	}

}
