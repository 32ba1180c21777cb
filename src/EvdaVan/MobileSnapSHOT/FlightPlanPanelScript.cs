/*
 * Builds the two NGUI lists of the load-flight-plan dialog. On Start it fetches the project list
 * over the TCP file requester. Each tab-separated record becomes a name-to-number entry and a list
 * item under the project panel. LoadFlightPlanList then clears the flight plan panel, fetches the
 * chosen project's plans using that project's number, and fills a second map and list the same
 * way. ProjectNumber and FlightPlanNumber look up the current names in those maps. They only work
 * after a project has been loaded and FlightPlanName has been set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EvdaVan.MobileSnapSHOT
{
    public class FlightPlanPanelScript : Singleton<FlightPlanPanelScript>
    {
        #region Variables

        public GameObject ListItemPrefab;
        public GameObject ProjectListClippedPanel;
        public GameObject FlightPlanListClippedPanel;

        /// <summary>
        /// Static maps keyed by trimmed display name and shared by every instance. Add throws on a
        /// duplicate trimmed name, so a repeated record stops the load part-way.
        /// </summary>
        private static Dictionary<string, int> projectDictionary;
        private static Dictionary<string, int> flightplanDictionary;

        //NGUI Project pair
        private string projectName;
        private string flightPlanName;

        #endregion

        #region Singleton Members
        protected FlightPlanPanelScript()
        {
        }
        #endregion

        #region Properties

        public string ProjectName
        {
            get { return projectName; }
        }

        public int ProjectNumber
        {
            // Throws if no project has been loaded yet (null key) or if the name is not in the
            // map.
            get { return projectDictionary[projectName]; }
        }

        public string FlightPlanName
        {
            get { return flightPlanName; }
            set { flightPlanName = value; }
        }

        public int FlightPlanNumber
        {
            // FlightPlanName is only ever set from outside. The lookup throws unless it matches a
            // trimmed key of the most recently loaded flight plan list.
            get { return flightplanDictionary[flightPlanName]; }
        }
        #endregion

        #region Unity Builtins

        // Use this for initialization
        void Start()
        {
            LoadProjectList();
        }

        // Update is called once per frame
        void Update()
        {
            // Destroy only removes objects at the end of the frame, so the reposition done while
            // clearing the list still sees the old items. This per-frame call lays the grid out
            // again once they are gone.
            FlightPlanListClippedPanel.GetComponent<UIGrid>().Reposition();
        }
        #endregion

        #region PlanePanel Methods

        private void LoadProjectList()
        {
            projectDictionary = new Dictionary<string, int>();
            // Each record must be "name<TAB>number". A record with no tab throws at tabParse[1],
            // and a non-numeric second field makes int.Parse throw.
            var projectlist = ConfigurationFilesLoader.TcpFileRequester_Instance.getProjectList();
            foreach (var record in projectlist)
            {
                var tabParse = record.Split('\t');
                // Example: "Alpha \t 12 " is stored as key "Alpha" with value 12, while the label
                // below shows the untrimmed "Alpha ".
                projectDictionary.Add(tabParse[0].ToString().Trim(), int.Parse(tabParse[1].ToString().Trim()));

                GameObject go = Instantiate(ListItemPrefab,
                                            Vector3.zero,
                                            Quaternion.identity) as GameObject;

                // Parenting puts the item under the clipped panel's grid. Scale is reset
                // afterwards, and z -1 keeps the item in front of the panel.
                go.transform.parent = ProjectListClippedPanel.transform;
                go.name = "Project List Item";
                go.transform.localPosition = new Vector3(0, 0, -1.0f);
                go.transform.localScale = Vector3.one;
                go.transform.FindChild("Label").GetComponent<UILabel>().text = tabParse[0];
                go.transform.FindChild("Label").localScale = new Vector3(0.5f, 0.5f, 1.0f);
            }
        }

        public void ResetLoadFlightPlan()
        {
            // Scroll reset: the panel is moved up 145 and its clip centre down 145. The two
            // cancel, so the visible window stays in place and the list shows from the top; clip
            // width and height (z, w) are kept.
            ProjectListClippedPanel.transform.localPosition = new Vector3(
                                                            0.0f,
                                                            145.0f,
                                                            0.0f);

            ProjectListClippedPanel.GetComponent<UIPanel>().clipRange = new Vector4(
                                                            0,
                                                            -145.0f,
                ProjectListClippedPanel.GetComponent<UIPanel>().clipRange.z,
                ProjectListClippedPanel.GetComponent<UIPanel>().clipRange.w);

            ProjectListClippedPanel.GetComponent<UIGrid>().Reposition();

            // Brings this dialog to the origin, pushes the main menu 2000 units off to the side,
            // and disables OK until a flight plan is picked.
            transform.position = new Vector3(0.0f, 0.0f, 0.0f);

            //Hide the main menu
            GameObject.Find("Main Menu Panel").transform.position = new Vector3(2000.0f, 0.0f, 0.0f);

            //Disable the OK button
            GameObject.Find("OK Button Load Flight Plan").GetComponent<DialogButtonScript>().EnableFlightPlan_OK(false);
        }

        /// <summary>
        /// The flight plan map is replaced and the old items are destroyed before the project
        /// lookup. An unknown name therefore throws with the list already cleared, and projectName
        /// keeps its previous value because it is only set at the end.
        /// </summary>
        public void LoadFlightPlanList(string name)
        {
            flightplanDictionary = new Dictionary<string, int>();

            //Destroy current list
            foreach (Transform child in FlightPlanListClippedPanel.transform)
            {
                Destroy(child.gameObject);
            }

            FlightPlanListClippedPanel.GetComponent<UIGrid>().Reposition();

            // Fetches the flight plans for one project, passing both its name and the number
            // stored for it.
            var flightplanlist = ConfigurationFilesLoader.TcpFileRequester_Instance.getFlightPlanList(
                    name,
                    projectDictionary[name]);

            foreach (var record in flightplanlist)
            {
                var tabParse = record.Split('\t');
                flightplanDictionary.Add(tabParse[0].ToString().Trim(), int.Parse(tabParse[1].ToString().Trim()));

                GameObject go = Instantiate(ListItemPrefab,
                                            Vector3.zero,
                                            Quaternion.identity) as GameObject;

                go.transform.parent = FlightPlanListClippedPanel.transform;
                go.name = "Flight Plan List Item";
                go.transform.localPosition = new Vector3(0, 0, -1.0f);
                go.transform.localScale = Vector3.one;
                go.transform.FindChild("Label").GetComponent<UILabel>().text =
                    tabParse[0];
                go.transform.FindChild("Label").localScale = new Vector3(0.5f, 0.5f, 1.0f);
            }

            // Same scroll reset as ResetLoadFlightPlan, applied to the flight plan panel after it
            // is filled.
            FlightPlanListClippedPanel.transform.localPosition = new Vector3(
                                                            0.0f,
                                                            145.0f,
                                                            0.0f);

            FlightPlanListClippedPanel.GetComponent<UIPanel>().clipRange = new Vector4(
                                                            0,
                                                            -145.0f,
                FlightPlanListClippedPanel.GetComponent<UIPanel>().clipRange.z,
                FlightPlanListClippedPanel.GetComponent<UIPanel>().clipRange.w);

            FlightPlanListClippedPanel.GetComponent<UIGrid>().Reposition();

            // Set last, so ProjectName and ProjectNumber name the project whose flight plans are
            // currently listed.
            projectName = name;
        }

        private void SetSelectedItem(char pressedKey)
        {
            for (int index = 0; index < transform.childCount; index++)
            {
                if (transform.GetChild(index).name.Equals("Flight Plan List Item"))
                {
                    char key = transform.GetChild(index)
                        .transform
                        .FindChild("Label")
                        .GetComponent<UILabel>()
                        .text[0];

                    if (pressedKey == key)
                    {
                    }
                }
            }
        }
        #endregion
    }
}
