/*
 * Handles clicks on flight-plan list entries, branching on the parent object's name. Clicking a
 * project disables the OK button and loads that project's flight plans into
 * FlightPlanPanelScript.Instance. Clicking a flight plan enables OK and stores its name. Items
 * named "Run Select Item" also have their label split and parsed.
 */
using UnityEngine;
using System;
namespace EvdaVan.MobileSnapSHOT
{
    public class ListItemScript : MonoBehaviour
    {
        private void OnClick()
        {
            // Project is tested first, so a parent name containing both words takes this branch.
            if (transform.parent.name.Contains("Project"))
            {
                GameObject.Find("OK Button Load Flight Plan").GetComponent<DialogButtonScript>().EnableFlightPlan_OK(false);
                FlightPlanPanelScript.Instance.LoadFlightPlanList(transform.FindChild("Label").GetComponent<UILabel>().text);
            }

            else if (transform.parent.name.Contains("Flight Plan"))
            {
                GameObject.Find("OK Button Load Flight Plan").GetComponent<DialogButtonScript>().EnableFlightPlan_OK(true);
                FlightPlanPanelScript.Instance.FlightPlanName = transform.FindChild("Label").GetComponent<UILabel>().text;
            }
            // This runs on every click, whichever branch ran above.
            HandleListItem();
        }



        private void HandleListItem()
        {
            switch (transform.name)
            {
                case "Run Select Item":
                    HandleRunSelectItem();
                    break;


            }

        }


        private void HandleRunSelectItem()
        {
            string selectedItem = transform.FindChild("Label").GetComponent<UILabel>().text;
            string[] splitData = FlyPlanStrip.GetStripListItemInfo(selectedItem);
            // The split result needs at least three entries, and Int32.Parse throws
            // FormatException on non-numeric fields.
            int sequencer = Int32.Parse(splitData[0]);
            int runSequencer = Int32.Parse(splitData[2]);
        }
    }
}
