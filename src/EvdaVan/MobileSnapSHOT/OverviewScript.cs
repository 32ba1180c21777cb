/*
 * Frames a Unity camera over a flight plan: on start it centers on the plan's center object at the
 * plan's default camera height, and during a run it can switch to an overview centered on the
 * airplane. Each frame, Update recomputes zoom speed when the camera distance changes and clears
 * overview mode once no run is active. LateUpdate re-enters the run overview while the mode flag
 * is set and start/end points are enabled, unless the trackup toolbar button is toggled and shown
 * with the flag off. All collaborators are reached through static instances on
 * ConfigurationFilesLoader.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class OverviewScript : MonoBehaviour
    {
        /// <summary>
        /// Set to the flight plan's DefaultCameraHeight by the camera setup methods before being
        /// passed to SetCameraDistance.
        /// </summary>
        public float OverviewDistance = 1;

        public GameObject TrackupOverviewMarker;

        /// <summary>
        /// Filled by SetPreviousOverviewValues from the current camera's orthographic size and the
        /// center object's position.
        /// </summary>
        public float PrevOverviewDistance;
        public Vector3 PrevOveriewPosition;

        public float OverviewFlightPlanDistMin = 0.2f;
        public float OverviewFlightPlanDistMax = 1000;
        public float OverviewFlightPlanScaler = 0.25f;

        /// <summary>
        /// Recomputed in Update from camera distance, so this starting value holds only until the
        /// first distance change.
        /// </summary>
        public float ZoomSpeed = 0.5f;
        public float OverviewZoomSpeedScaler = 0.1f;
        public float OverviewZoomSpeedMin = 0.01f;
        public float OverviewZoomSpeedMax = 1000f;

        public float ZoomDelay = 0.5f;
        /// <summary>
        /// Last distance used for the zoom-speed calculation; starting at 0 means the first frame
        /// with a nonzero distance triggers a recalculation.
        /// </summary>
        private float prevPreferredDistance;

        public bool IsTrackupOverviewMode = false;
        private bool IsZooming;

        private void Start()
        {
            SetFlightPlanObjectOverviewCamera();
        }

        private void Update()
        {
            // Zoom speed is kept current only when trackup mode is off or the trackup overview is
            // active.
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode == false || IsTrackupOverviewMode == true)
            {
                if (prevPreferredDistance != ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance())
                {
                    // Example: distance 50 gives 50 * 0.1 = 5; distance 0.05 gives 0.005, clamped
                    // up to the 0.01 minimum.
                    float zmSpeed = Mathf.Clamp(ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance() * OverviewZoomSpeedScaler, OverviewZoomSpeedMin, OverviewZoomSpeedMax);
                    ZoomSpeed = zmSpeed;
                    prevPreferredDistance = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance();
                }
            }

            // Clearing the flag here keeps LateUpdate's second branch from re-entering the
            // overview after a run stops.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted == false)
            {
                IsTrackupOverviewMode = false;
                return;
            }
        }

        private void LateUpdate()
        {
            // The empty branch suppresses the overview while trackup is active, toggled and
            // visible.
            if (IsTrackupOverviewMode == false && 
                ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted == true && 
                ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.ToolbarButton.toggled == true && 
                ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.ToolbarButton.shown == true)
            {
                // Overview is not shown while trackup is on
            }
            else if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted == true && 
                ConfigurationFilesLoader.FlyPlanLoader_Instance.IsStartEndEnabled == true && 
                IsTrackupOverviewMode == true)
            {
                // Runs on every frame the conditions hold, so the whole setup, including starting
                // a new DrawOverviewRunPhotos coroutine, repeats each such frame.
                EnterOverviewRunView();
            }

            // Comes after the branches, so in the same frame it re-applies start/end point hiding
            // and first/last photos after EnterOverviewRunView.
            if(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted == true)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStarEndPoints(false); // Reset Star and End points views
                ConfigurationFilesLoader.FlyPlanLoader_Instance.TurnOnFirstLastPhotos(); // Reset first and last photo views - this is done to refresh Glow script and avoid some bugs
            }
        }

        public float GetFlightPlanOverviewDistance()
        {
            return ConfigurationFilesLoader.FlyPlanLoader_Instance.DefaultCameraHeight;
        }

        public void SetFlightPlanObjectOverviewCamera()
        {
            // Distance is set after the camera is parented to the center object.
            OverviewDistance = GetFlightPlanOverviewDistance();
            ConfigurationFilesLoader.CameraController_Instance.SetFlightPlanOverviewCamera();
            ConfigurationFilesLoader.CameraController_Instance.SetCameraParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform);
            ConfigurationFilesLoader.CameraController_Instance.SetCameraDistance(OverviewDistance);
        }

        public void SetRunOverviewCamera()
        {
            ConfigurationFilesLoader.CameraController_Instance.SetFlightPlanOverviewCamera();
            OverviewDistance = GetFlightPlanOverviewDistance();
            ConfigurationFilesLoader.CameraController_Instance.SetCameraDistance(OverviewDistance);
            // The center object is moved onto the airplane before the camera is parented to it, so
            // the overview centers on the airplane.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform.position =
                ConfigurationFilesLoader.AirplaneController_Instance.transform.position;
            ConfigurationFilesLoader.CameraController_Instance.SetCameraParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform);
        }

        public void SetAirplaneOverviewCamera()
        {
            ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform.position = ConfigurationFilesLoader.AirplaneController_Instance.transform.position;
            // The airplane position is applied both to the center object directly and through
            // SetFlightPlanObjectPosition.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SetFlightPlanObjectPosition(ConfigurationFilesLoader.AirplaneController_Instance.transform.position);
            ConfigurationFilesLoader.CameraController_Instance.SetCameraParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform);
        }

        public void EnterOverviewRunView()
        {
            SetRunOverviewCamera();
            // Replaces the default-height distance set by SetRunOverviewCamera with the
            // OverviewCameraScript's Distance.
            ConfigurationFilesLoader.CameraController_Instance.SetCameraDistance(ConfigurationFilesLoader.CameraController_Instance.OverviewCamera.GetComponent<OverviewCameraScript>().Distance);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SetStripsColor(Color.black);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.TurnOnSelectStrip();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnablePlannedPhotoTicks(false); //Hide planned photo ticks
            ConfigurationFilesLoader.FlyPlanLoader_Instance.TurnOnSelectedPhotoTicks();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.TurnOnFirstLastPhotos();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStarEndPoints(false);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripSeqNumbers(false);
            // The flag is set before scaling and photo drawing; Update and LateUpdate read it on
            // later frames.
            IsTrackupOverviewMode = true;
            ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
            StartCoroutine(ConfigurationFilesLoader.FlyPlanLoader_Instance.DrawOverviewRunPhotos());
        }

        public void ExitOverviewRunView()
        {
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SetStripsDefaultColor();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SetAllPlannedPhotoNormalView();
            // Only strip colors and planned-photo views are restored here; the camera's parent and
            // distance stay as they were.
            IsTrackupOverviewMode = false;
        }

        public void SetPreviousOverviewValues()
        {
            // The orthographic size serves as the saved overview distance.
            PrevOverviewDistance = ConfigurationFilesLoader.CameraController_Instance.CurrentCamera.orthographicSize;
            PrevOveriewPosition = ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform.position;
        }

        private void CheckTrackupOverviewStatus()
        {
        }
    }
}
