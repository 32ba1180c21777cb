/*
 * Holds the config, colour and custom SnapSHOT panels plus the tab panel, and forwards show and
 * hide requests to them as alpha or position tweens.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class SnapShotPanelManagerScript : MonoBehaviour
    {
        public SnapShotDisplayPanelScript SnapShotConfigPanel;
        public SnapShotDisplayPanelScript SnapShotColorPanel;
        public CustomSnapShotPanelScript CustomSnapShotPanel;
        public GameObject SnapShotTabPanel;

        // Use this for initialization
        void Start()
        {
            // Both display panels start with their children inactive.
            NGUITools.SetActiveChildren(SnapShotConfigPanel.gameObject, false);
            NGUITools.SetActiveChildren(SnapShotColorPanel.gameObject, false);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void HideSnapSHOTTabPanel()
        {
            SnapShotTabPanel.PlayTweenReverse(tween_types.POSITION);
        }

        public void ResetSnapSHOTConfigPanel()
        {
            SnapShotConfigPanel.ResetAlphaTween(true);
        }

        public void HideSnapSHOTConfigPanel()
        {
            SnapShotConfigPanel.HideAlphaTween(false);
        }

        public void ResetSnapSHOTColorPanel()
        {
            SnapShotColorPanel.ResetAlphaTween(true);
        }

        public void HideSnapSHOTColorPanel()
        {
            SnapShotColorPanel.HideAlphaTween(false);
        }

        public void CloseAllPanels()
        {
            // Each panel is hidden only once its IsResetn flag is set, ResetnTimer seconds after
            // it was shown, and only when the camera controller reports no panel under the touch;
            // so the tap that opens a panel does not close it at once.
            if (SnapShotConfigPanel.IsResetn && !ConfigurationFilesLoader.CameraController_Instance.OnPanel)
                HideSnapSHOTConfigPanel();

            if (SnapShotColorPanel.IsResetn && !ConfigurationFilesLoader.CameraController_Instance.OnPanel)
                HideSnapSHOTColorPanel();
        }
    }
}
