/*
 * Switches the camera between overview and track-up views and lights its button while in overview.
 * The two states exclude each other. TurnOnOverviewButton clears track-up and third-person and
 * sets IsOveriew. TurnOffOverviewButton does the reverse and restores the saved overview values.
 * Start begins in overview.
 */
using UnityEngine;


namespace EvdaVan.MobileSnapSHOT
{
    public class OverviewButtonScript : SnapShotButtonScript 
    {
        public bool IsOveriew;
        /// <summary>
        /// Set true at Start and by clicks during a run; cleared only when overview is turned off.
        /// </summary>
        public bool WasOverviewClicked;

        
        public bool IsSelectLineFromServer;


        private void Start()
        {
            SetupSnapShotButton();

            WasOverviewClicked = true;
            TurnOnOverviewButton();
            EnableButtonIcon(true);
            

        }

        private void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("overview");
            UpdateButton();



        }

        private void LateUpdate()
        {
            // The button is lit while in overview, and also whenever track-up is off, even if
            // IsOveriew is false.
            if (IsOveriew || !ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
                TurnOnButton();
            else
                TurnOffOButton();
        }

        #region public functions


        private void OnClick()
        {
            // A click acts only when not yet in overview or still in track-up. From track-up it
            // uses the run overview camera and refreshes planned photos with no delay; otherwise
            // it uses the flight plan overview camera.
            if (!IsOveriew || ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
                {
                    ConfigurationFilesLoader.Overview_Instance.SetRunOverviewCamera();
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.DelayUpdatePlannedPhotos(0);
                }
                else
                    ConfigurationFilesLoader.Overview_Instance.SetFlightPlanObjectOverviewCamera();

                TurnOnOverviewButton();
            }
                 
            
            if(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
                WasOverviewClicked = true;
        }

        public void TurnOffOverviewButton()
        {
            if (IsOveriew)
                ConfigurationFilesLoader.Overview_Instance.SetPreviousOverviewValues();

            ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode = true;

            ThirdPersonButtonScript.IsThirdPerson = false;
            IsOveriew = false;
            WasOverviewClicked = false;
        }

        public void TurnOnOverviewButton()
        {
            ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode = false;
            
            if(ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton != null)
                ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.IsTrackup = false;

            ThirdPersonButtonScript.IsThirdPerson = false;

            // Manual overview mode is set on the camera only during a run, and only when a
            // track-up button exists.
            if (ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton != null && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
                ConfigurationFilesLoader.CameraController_Instance.SetManualOverviewMode();

            IsOveriew = true;
        }
        #endregion
    }

}
