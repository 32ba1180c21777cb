/*
 * Recenters the camera on the flight-plan area. The button is hidden in track-up mode. A click
 * targets FlightPlanCenterObject, sets the overview camera, clears airplane centering and starts a
 * delayed redraw.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class CenterAreaButtonScript : SnapShotButtonScript
    {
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
            }
        }

        void OnClick()
        {
            ConfigurationFilesLoader.CameraController_Instance.SetCameraCenterArea();
            ConfigurationFilesLoader.Overview_Instance.SetFlightPlanObjectOverviewCamera();
            ConfigurationFilesLoader.CameraController_Instance.SetCameraTarget(ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform);

            // Clearing the flag makes the airplane button's LateUpdate show it as off from the
            // next frame.
            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.CenterAirplaneButton.IsCenterAirplane = false;

            // The coroutine runs on this button's MonoBehaviour, so it stops if this object is
            // deactivated or destroyed.
            StartCoroutine(ConfigurationFilesLoader.ObjectScaler_Instance.DelayLoadForceRedraw(1));
        }
    }
}
