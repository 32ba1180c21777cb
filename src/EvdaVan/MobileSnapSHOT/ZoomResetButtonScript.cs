/*
 * Button that toggles the camera between a centered overview of the flight plan and the view it
 * had before, using the "restore" toolbar entry with the same enable rules as the zoom buttons.
 */
using UnityEngine;
using EvdaVan.MobileSnapSHOT;

namespace EvdaVan.MobileSnapSHOT
{
    public class ZoomResetButtonScript : SnapShotButtonScript
    {

        /// <summary>
        /// False at start, so the first click centers and the next one restores.
        /// </summary>
        private bool isResetCenter;

        /// <summary>
        /// Camera target and distance saved by the centering click and reapplied by the restoring
        /// one; they hold no saved view before the first click.
        /// </summary>
        private Vector3 targetPosition;
        private float targetDistance;

        void Start()
        {
            SetupSnapShotButton();
        }

        void Update()
        {
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                toolbarButton.enabled = false;
            }
            else if (ConfigurationFilesLoader.Overview_Instance.IsTrackupOverviewMode)
            {
                toolbarButton.enabled = true;
            }
            else
            {
                toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("restore");
            }

            if (ConfigurationFilesLoader.Overview_Instance.enabled)
            {
                toolbarButton.enabled = true;
            }

            UpdateButton();
        }

        void OnClick()
        {
            isResetCenter = !isResetCenter;
            if (isResetCenter)
            {
                targetPosition = ConfigurationFilesLoader.CameraController_Instance.GetCameraTarget().position;
                targetDistance = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance();

                ConfigurationFilesLoader.CameraController_Instance.SetCameraCenterArea();

                ConfigurationFilesLoader.Overview_Instance.SetFlightPlanObjectOverviewCamera();
            }
            else
            {
                // The overview camera is set first and the saved distance and target applied
                // afterwards, so the restored view is the one that was saved.
                ConfigurationFilesLoader.Overview_Instance.SetFlightPlanObjectOverviewCamera();
                ConfigurationFilesLoader.CameraController_Instance.SetCameraDistance(targetDistance);
                ConfigurationFilesLoader.CameraController_Instance.SetCameraTargetPosition(targetPosition);
            }

            // Both paths rescale the flight plan for the new camera view.
            ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
        }

    }
}
