/*
 * Shows the GPS toolbar button, with a black label when toggled and a white one otherwise. A click
 * asks the TCP interaction to toggle GPS, unless demo mode is on.
 */
using UnityEngine;


namespace EvdaVan.MobileSnapSHOT
{
    public class GPSButtonScript : SnapShotButtonScript 
    {
        #region Unity Fucntions

        private void Start()
        {
            
            SetupSnapShotButton();


            float size = buttonSize * 0.5f - 4;

        }
        
        private void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("teci");
            UpdateButton();

            if (toolbarButton.toggled)
                ButtonLabel.color = Color.black;
            else
                ButtonLabel.color = Color.white;

            
        }
        #endregion

        #region public functions
        private void OnClick()
        {

            if (ConfigurationFilesLoader.IsDemoMode)
                return;

            // IsGPSActive is passed by reference, so the TCP call can change the shared flag
            // directly.
            ConfigurationFilesLoader.TcpInteraction_Instance.ToggleGpsCommand(ref ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive);
            
         

        }

       
        #endregion






    }

}
