/*
 * Toggles whether the camera follows the airplane. The button is hidden in track-up mode;
 * otherwise it is lit while IsCenterAirplane is set. CenterAreaButtonScript also clears the flag.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Center airplane only
    /// </summary>
    public class CenterAirplaneButtonScript : SnapShotButtonScript
    {
        public bool IsCenterAirplane;

        void Start()
        {
            SetupSnapShotButton();
        }

        void Update()
        {
            UpdateButton();
        }

        void LateUpdate()
        {
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                EnableButtonIcon(false);
            }
            else
            {
                EnableButtonIcon(true);

                if (IsCenterAirplane)
                    TurnOnButton();
                else
                    TurnOffOButton();
            }
        }

        void OnClick()
        {
            IsCenterAirplane = !IsCenterAirplane;

            // Without active GPS, only the flag flips and the camera is left unchanged.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive)
            {
                if (IsCenterAirplane)
                {
                    // Parenting the camera to the airplane's transform makes it move with the
                    // airplane.
                    ConfigurationFilesLoader.CameraController_Instance.SetCameraParent(ConfigurationFilesLoader.AirplaneController_Instance.gameObject.transform);
                }
                else
                {
                    ConfigurationFilesLoader.Overview_Instance.SetAirplaneOverviewCamera();
                }
            }
        }
    }
}
