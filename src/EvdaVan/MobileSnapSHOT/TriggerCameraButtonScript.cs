/*
 * Button that sends a trigger-camera command through the TCP interaction instance when clicked,
 * refreshing its "single" toolbar entry every frame. A private routine drops a blue point marker
 * at the airplane's position, offset along its heading, and keeps each marker in triggerPoints.
 */
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;

namespace EvdaVan.MobileSnapSHOT
{
    public class TriggerCameraButtonScript : SnapShotButtonScript
    {
        /// <summary>
        /// Distance along the airplane's forward direction; the negative default puts the marker
        /// 0.25 units behind it.
        /// </summary>
        public float TriggerDistance = -0.25f;

        public List<VectorPoints> triggerPoints;

        public GameObject Airplane;

        void Start()
        {
            SetupSnapShotButton();
            Airplane = ConfigurationFilesLoader.AirplaneController_Instance.gameObject;
            triggerPoints = new List<VectorPoints>();
        }

        void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("single");
            UpdateButton();
        }

        void OnClick()
        {
            ConfigurationFilesLoader.TcpInteraction_Instance.TriggerCameraCommand();
        }

        /// <summary>
        /// The point keeps the offset x and z but takes the flight plan centre's y, so markers sit
        /// at plan height. Names count up with the list, "Trigger Point 0", "Trigger Point 1" and
        /// so on; each marker is parented under the selected strip's leg, after which its local
        /// scale is reset to one.
        /// </summary>
        private void DrawTriggerCameraPosition()
        {
            Vector3 airpaneForward = Airplane.transform.position + Vector3.Normalize(Airplane.transform.forward) *
                                     TriggerDistance;

            Vector3[] linePoints =
            {
                new Vector3(airpaneForward.x,
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterPos.y,
                    airpaneForward.z)
            };

            var triggerPoint = new VectorPoints("Trigger Point " + triggerPoints.Count, linePoints, ConfigurationFilesLoader.FlyPlanLoader_Instance.BlueMaterial, 1.0f);
            triggerPoint.SetColor(Color.blue);
            triggerPoint.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanUpdatedPhotosParent(
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId));

            triggerPoint.vectorObject.transform.localScale = Vector3.one;
            triggerPoint.Draw3DAuto();
            triggerPoints.Add(triggerPoint);
        }

    }
}
