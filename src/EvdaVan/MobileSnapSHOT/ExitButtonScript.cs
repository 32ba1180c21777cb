/*
 * Opens the exit confirmation. Each frame it fetches the "exit" toolbar entry for UpdateButton. A
 * click shows the ExitConfirmPanel children and brings the panel forward.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class ExitButtonScript : SnapShotButtonScript
    {
        void Start()
        {
            SetupSnapShotButton();
        }

        void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("exit");

            UpdateButton();
        }

        void OnClick()
        {
            NGUITools.SetActiveChildren(ConfigurationFilesLoader.SnapShotStaticPanel_Instance.ExitConfirmPanel, true);
            // Bringing the panel forward keeps the confirmation drawn above the other panels.
            NGUITools.BringForward(ConfigurationFilesLoader.SnapShotStaticPanel_Instance.ExitConfirmPanel);
        }
    }
}
