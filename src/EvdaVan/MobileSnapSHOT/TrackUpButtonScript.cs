/*
 * Button for the track-up camera view, which also serves as the fallback view. Each frame Update
 * refreshes the "trackup" toolbar entry, and LateUpdate shows or hides the icon and collider from
 * it, drawing the button on or off from IsTrackup. Whenever neither overview nor track-up mode is
 * active, LateUpdate switches to auto track-up, so the camera returns there once the other modes
 * end. Turning track-up on clears the static third-person flag.
 */
using UnityEngine;
using EvdaVan.MobileSnapSHOT;

namespace EvdaVan.MobileSnapSHOT
{
    public class TrackUpButtonScript : SnapShotButtonScript
    {
        public GameObject ThirdPersonCameraButton;
        public bool IsTrackup;
        public bool IsSelectLineFromServer;

        /// <summary>
        /// This object's own collider, cached in Start; LateUpdate writes it only when its state
        /// must change.
        /// </summary>
        private BoxCollider _boxCollider;

        void Start()
        {
            SetupSnapShotButton();
            EnableButtonIcon(false);
            _boxCollider = GetComponent<BoxCollider>();
        }

        void Update()
        {
            // Fetched every frame, so LateUpdate reads this frame's toolbar entry.
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("trackup");
            UpdateButton();
        }

        void LateUpdate()
        {
            if (toolbarButton.shown)
            {
                EnableButtonIcon(true);
                if (_boxCollider.enabled == false)
                {
                    _boxCollider.enabled = true;
                }

                if (IsTrackup)
                {
                    TurnOnButton();
                }
                else
                {
                    TurnOffOButton();
                }

            }
            else
            {

                EnableButtonIcon(false);
                if (_boxCollider.enabled == true)
                {
                    _boxCollider.enabled = false;
                }

                // With the button hidden, a run still marked as started while no track-up,
                // track-up overview or third-person view is active, and not in demo mode, is taken
                // as ended without cleanup, and ExitRun is called here.
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted
                        && !ConfigurationFilesLoader.Overview_Instance.IsTrackupOverviewMode
                        && !IsTrackup && !ThirdPersonButtonScript.IsThirdPerson && !ConfigurationFilesLoader.IsDemoMode)
                {
                    Debug.Log("Run has been completed or aborted! But client missed the ExitRun() signal-cleanup, need to call ExitRun()");
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.ExitRun();
                }
            }

            // Fallback: on any frame with neither overview nor track-up mode active, auto track-up
            // view is set and the button turned on.
            if (!ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OverviewButton.IsOveriew && !ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                ConfigurationFilesLoader.CameraController_Instance.SetAutoTrackupViewMode();
                TurnOnTrackUpButton();
            }
            
        }

        void OnClick()
        {
            // Acts only when track-up is off; the online-photo refresh and camera transition are
            // requested after TurnOnTrackUpButton has positioned the camera.
            if (!IsTrackup)
            {
                ConfigurationFilesLoader.Overview_Instance.ExitOverviewRunView();
                TurnOnTrackUpButton();
                ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OverviewButton.TurnOffOverviewButton();
                ThirdPersonButtonScript.IsThirdPerson = false;
                IsTrackup = true;

                ConfigurationFilesLoader.TrackupView_Instance.IsUpdateOnlinePhotos = true;

                CameraControllerScript.isTransition = true;
            }
        }

        /// <summary>
        /// Clears track-up mode and both button flags without touching the camera, so the
        /// LateUpdate fallback turns track-up back on unless overview becomes active.
        /// </summary>
        public void TurnOffTrackUpButton()
        {
            ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode = false;
            ThirdPersonButtonScript.IsThirdPerson = false;
            IsTrackup = false;
        }

        /// <summary>
        /// Exits overview first, enables the track-up view component, positions its camera from the
        /// airplane's distance to the line, and only then sets the mode and flags.
        /// </summary>
        public void TurnOnTrackUpButton()
        {
            ConfigurationFilesLoader.Overview_Instance.ExitOverviewRunView();
            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OverviewButton.TurnOffOverviewButton();

            ConfigurationFilesLoader.TrackupView_Instance.enabled = true;
            ConfigurationFilesLoader.TrackupView_Instance.SetTrackupCamera(ConfigurationFilesLoader.AirplaneController_Instance.GetLineToAirplaneDistance());
            ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode = true;
            ThirdPersonButtonScript.IsThirdPerson = false;
            IsTrackup = true;
        }
    }
}
