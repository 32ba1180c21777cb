/*
 * Shows the preselect toolbar button and, outside demo mode, sends the preselect runs command when
 * clicked.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class PreselectButtonScript : SnapShotButtonScript 
    {
        #region Unity Fucntion

        private void Start()
        {
            SetupSnapShotButton();
        }

        private void Update()
        {

            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("preselect");
            UpdateButton();

		
        }

        private void LateUpdate()
        {

            if (ConfigurationFilesLoader.IsDemoMode)
            {
                EnableButtonIcon(false);
                boxCollider.enabled = false;
                return;
            }


            // The lit state follows the toolbar button's toggled flag; visibility and clickability
            // follow its shown flag. In demo mode both icon and collider are switched off instead.
            if (toolbarButton.toggled)
                TurnOnButton();
            else
                TurnOffOButton();

           
            EnableButtonIcon(toolbarButton.shown);
            boxCollider.enabled = toolbarButton.shown;




        }
        #endregion

        #region public functions
        private void OnClick()
        {

            // if demo base dont make command

            if (!ConfigurationFilesLoader.IsDemoMode)
                ConfigurationFilesLoader.TcpInteraction_Instance.PreselectRunsCommand(); 
        }

        #endregion




    }

}
