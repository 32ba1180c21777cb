/*
 * Button that switches the camera into third-person view, usable only in track-up mode. Update
 * ties the click collider to track-up mode, and LateUpdate shows the icon and its on or off state
 * from the static IsThirdPerson flag, which it also clears when track-up mode ends. The flag is
 * shared with the track-up button, which clears it when it takes over.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class ThirdPersonButtonScript : SnapShotButtonScript
    {
        public static bool IsThirdPerson = false;

        private bool prevIsRunStarted;

        void Start()
        {
            SetupSnapShotButton();
            EnableButtonIcon(false);
        }

        void Update()
        {
            // boxCollider is inherited; clicks reach this button only while track-up mode is on.
            boxCollider.enabled = ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode;
            UpdateButton();
        }

        void LateUpdate()
        {
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                EnableButtonIcon(true);

                if (IsThirdPerson)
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
            }

            // Leaving track-up mode drops third-person state, so a later return to track-up starts
            // in plain track-up.
            if (!ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode && IsThirdPerson)
            {
                IsThirdPerson = false;
            }
        }

        void OnClick()
        {
            // Clicks while already in third person do nothing. Overview is exited and its button
            // turned off before entering third person, and the track-up button's flag is cleared
            // so only one of the two shows as on.
            if (!IsThirdPerson)
            {
                ConfigurationFilesLoader.Overview_Instance.ExitOverviewRunView();
                ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OverviewButton.TurnOffOverviewButton();
                IsThirdPerson = true;
                ConfigurationFilesLoader.TrackupView_Instance.EnterThirdPerson();
                ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.IsTrackup = false;
                ConfigurationFilesLoader.TrackupView_Instance.IsUpdateOnlinePhotos = true;

                if (ConfigurationFilesLoader.TrackupView_Instance.IsUpdateOnlinePhotos)
                {
                    CameraControllerScript.isTransition = true;
                }
            }
        }

        /// <summary>
        /// Same switch as OnClick but without requesting online photos or a camera transition, and
        /// without checking IsThirdPerson first.
        /// </summary>
        public void SetThirdPersonCamera()
        {
            ConfigurationFilesLoader.Overview_Instance.ExitOverviewRunView();
            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OverviewButton.TurnOffOverviewButton();
            IsThirdPerson = true;
            ConfigurationFilesLoader.TrackupView_Instance.EnterThirdPerson();
            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.IsTrackup = false;
        }
    }
}
