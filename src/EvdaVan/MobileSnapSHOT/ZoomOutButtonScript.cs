/*
 * Zoom-out counterpart of the zoom-in button, using the "enlarge" toolbar entry and the same
 * enable rules in Update, with the zoom sign reversed in OnClick.
 */
using UnityEngine;
using EvdaVan.MobileSnapSHOT;

namespace EvdaVan.MobileSnapSHOT
{
    public class ZoomOutButtonScript : SnapShotButtonScript
    {
        public float ZoomScaler = 1f;

        void Start()
        {
            SetupSnapShotButton();
        }

        void Update()
        {
            // Track-up disables the entry, track-up overview enables it, and otherwise the entry
            // is fetched afresh; an enabled overview component then forces it enabled.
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
                toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("enlarge");
            }

            if (ConfigurationFilesLoader.Overview_Instance.enabled)
            {
                toolbarButton.enabled = true;
            }

            UpdateButton();
        }

        void OnClick()
        {
            float zoomDistance = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetZoomDistance() *
                                 ZoomScaler;
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsInverseZoom)
            {
                zoomDistance *= -1f;
            }
            // Negated before the call, so distance 10 with scaler 1 gives Zoom(-10), and inverse
            // zoom gives Zoom(10).
            ConfigurationFilesLoader.CameraController_Instance.Zoom(-zoomDistance);
        }

    }
}
