/*
 * Shows the mark toolbar button and toggles photo flagging when it is clicked.
 */
using UnityEngine;


namespace EvdaVan.MobileSnapSHOT
{
    public class PhotoFlaggingButtonScript : SnapShotButtonScript 
    {
        #region Unity Fucntion

        private void Start()
        {
            SetupSnapShotButton();
        }

        private void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("mark");
            UpdateButton();

          
        }
        #endregion

        #region private events

        private void OnClick()
        {
            // In demo mode the flag is flipped locally and mirrored on the toolbar button.
            // Otherwise the flag goes by reference to the TCP call, which can update it.
            if (ConfigurationFilesLoader.IsDemoMode)
            {
                ConfigurationFilesLoader.SnapShotInteraction_Instance.IsFlag = !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsFlag;
                toolbarButton.toggled = ConfigurationFilesLoader.SnapShotInteraction_Instance.IsFlag;
            }
            else
                ConfigurationFilesLoader.TcpInteraction_Instance.SetPhotoFlagging(ref ConfigurationFilesLoader.SnapShotInteraction_Instance.IsFlag);
        }

        #endregion

    }

}
