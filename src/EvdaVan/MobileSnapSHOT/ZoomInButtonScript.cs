/*
 * Zoom-in button: Update decides whether its toolbar entry is enabled from the camera mode, and
 * OnClick asks the camera controller to zoom by the interaction's zoom distance.
 */
using UnityEngine;
using EvdaVan.MobileSnapSHOT;

namespace EvdaVan.MobileSnapSHOT
{
    public class ZoomInButtonScript : SnapShotButtonScript
    {
        public float ZoomScaler = 1f;

        void Start()
        {
            SetupSnapShotButton();
        }

        void Update()
        {
            // Track-up disables the entry and track-up overview enables it; otherwise the "reduce"
            // entry is fetched afresh. An enabled overview component then forces it enabled.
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
                toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("reduce");
            }

            if (ConfigurationFilesLoader.Overview_Instance.enabled)
            {
                toolbarButton.enabled = true;
            }

            UpdateButton();
        }

        void OnClick()
        {
            // Positive for zoom-in: distance 10 with scaler 1 gives Zoom(10), or Zoom(-10) with
            // inverse zoom.
            float zoomDistance = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetZoomDistance() * ZoomScaler;
            
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsInverseZoom)
            {
                zoomDistance *= -1f;
            }

            ConfigurationFilesLoader.CameraController_Instance.Zoom(zoomDistance);
        }
    }
}
