/*
 * Holds eight four-slot GameObject arrays, one for each camera on/off state in plain, selected and
 * move form, plus refly on and off. Every slot starts null.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    class SubFlightPlanPrefabs
    {
        // Local Variables
        GameObject[] CamOnGameObjects = new GameObject[4];

        GameObject[] CamOffGameObjects = new GameObject[4];

        GameObject[] CamOnSelectedGameObjects = new GameObject[4];

        GameObject[] CamOffSelectedGameObjects = new GameObject[4];

        GameObject[] CamOnMoveGameObjects = new GameObject[4];

        GameObject[] CamOffMoveGameObjects = new GameObject[4];

        /// <summary>
        /// The refly arrays have no selected or move forms.
        /// </summary>
        GameObject[] ReflyOnGameObjects = new GameObject[4];
        GameObject[] ReflyOffGameObjects = new GameObject[4];



        public SubFlightPlanPrefabs()
        {

        }

        public void setupPrefabs()
        {
            // Returns early when the current camera is a perspective camera.
            if (ConfigurationFilesLoader.CameraController_Instance.CurrentCamera.orthographic == false)
                return;

        }
    }
}
