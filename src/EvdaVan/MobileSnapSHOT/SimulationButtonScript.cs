/*
 * Lights the simulator toolbar button while simulation is active, and toggles simulation on click
 * outside demo mode.
 */
using UnityEngine;


namespace EvdaVan.MobileSnapSHOT
{
    public class SimulationButtonScript : SnapShotButtonScript 
    {
        #region Unity Fucntion

        private void Start()
        {
            SetupSnapShotButton();
        }

        private void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("simulator");
            UpdateButton();


        }

        private void LateUpdate()
        {
            // This runs in LateUpdate, after Update has refreshed the button, so the lit state
            // reflects this frame's flag.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsSimulationActive)
                TurnOnButton();
            else
                TurnOffOButton();
        }
        #endregion

        #region private events
        private void OnClick()
        {
            if (ConfigurationFilesLoader.IsDemoMode)
            {

                return;
            }

                ConfigurationFilesLoader.SnapShotInteraction_Instance.IsSimulationActive = !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsSimulationActive;

                // The start command is sent only when simulation is turned on. Turning it off just
                // clears the shared flag and sends nothing.
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsSimulationActive) {

                    ConfigurationFilesLoader.TcpInteraction_Instance.StartSimulationCommand();
                   
                }
            
        }

        #endregion

    }

}
