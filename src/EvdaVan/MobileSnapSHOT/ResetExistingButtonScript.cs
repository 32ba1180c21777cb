/*
 * Mirrors the shared reset-existing flag on the fotoindex toolbar button. A click flips that flag
 * and resets taken photos in the flight plan loader.
 */
using UnityEngine;


namespace EvdaVan.MobileSnapSHOT
{
    public class ResetExistingButtonScript : SnapShotButtonScript 
    {
        #region Unity Fucntion

        private void Start()
        {
            SetupSnapShotButton();
        }

        private void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("fotoindex");

            // A hidden button is always drawn untoggled. The state is set before UpdateButton so
            // the button draws this frame's value.
            if (toolbarButton.shown)
                toolbarButton.toggled = ConfigurationFilesLoader.SnapShotInteraction_Instance.IsResetExisting;
            else
                toolbarButton.toggled = false;

            UpdateButton();


        }
        #endregion

        #region private events

        private void OnClick()
        {
            ConfigurationFilesLoader.SnapShotInteraction_Instance.IsResetExisting = !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsResetExisting;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.ResetTakenPhotos();
        }

        #endregion

    }

}
