/*
 * Handles an OK or Cancel button in a dialog; Type is set per button. Cancel hides Parent's
 * children. OK acts by substring of Parent's name: "Message" closes the dialog, "Ferry Plan" sends
 * openFlightPlanCommand for the selected plan, and "Exit" stops the game.
 */
using System;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class DialogButtonScript : MonoBehaviour
    {
        public enum dialog_button_types { OK, CANCEL };

        public dialog_button_types Type;
        public GameObject Parent;

        void Update()
        {

        }

        void OnClick()
        {
            HandleDialogButton();
        }

        void HandleDialogButton()
        {
            switch (Type)
            {
                case dialog_button_types.OK:
                    HandleOKButton();
                    break;
                case dialog_button_types.CANCEL:
                    HandleCancelButton();
                    break;
            }
        }

        /// <summary>
        /// FindObjectsOfType returns only active objects, so this destroys every active GameObject,
        /// including this button.
        /// </summary>
        public void DeleteAll()
        {
            GameObject[] AllObjects = MonoBehaviour.FindObjectsOfType<GameObject>();
            foreach (GameObject go in AllObjects)
            {
                MonoBehaviour.Destroy(go);
            }
        }

        void HandleOKButton()
        {
            // The first match wins, so a name containing both "Message" and "Exit" is treated as a
            // message. A name matching none of these does nothing.
            if(Parent.name.Contains("Message"))
            {
                 HandleCancelButton();
            }
            else if(Parent.name.Contains("Ferry Plan"))
            {
                FerryPlanOK();
            }
            else if(Parent.name.Contains("Exit"))
            {
                UnityHelper.StopGame();
            }
        }

        void HandleCancelButton()
        {
            NGUITools.SetActiveChildren(Parent, false);
        }

        void FerryPlanOK()
        {
            // Sends the selected plan's project name and number and plan name and number, in that
            // order. The dialog is not closed here.
            ConfigurationFilesLoader.TcpInteraction_Instance.openFlightPlanCommand(ConfigurationFilesLoader.FerryPlanLoader_Instance.SelectedPlan.projectName, ConfigurationFilesLoader.FerryPlanLoader_Instance.SelectedPlan.projectNumber, ConfigurationFilesLoader.FerryPlanLoader_Instance.SelectedPlan.fpName, ConfigurationFilesLoader.FerryPlanLoader_Instance.SelectedPlan.fpNumber);
        }

        public void EnableFlightPlan_OK(bool enable)
        {
            // With the collider off, NGUI clicks never reach this button.
            GetComponent<BoxCollider>().enabled = enable;
        }
    }
}
