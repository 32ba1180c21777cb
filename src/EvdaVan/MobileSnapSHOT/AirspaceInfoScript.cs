/*
 * Builds and positions the map markers for one airspace: a center icon, an ICAO text label and a
 * label with the upper and lower height limits in hundreds of feet. SetAirspaceInfo has to run
 * first. It stores the airspace, flattens its center to the strip height and creates all three
 * objects as children of this component, writing them back into the airspace's fields. The Update
 * methods then reapply scale, position and rotation from the shared airspace loader settings. The
 * limits label is placed by the length of the ICAO label's text, so it depends on that label
 * having been made.
 */
using UnityEngine;
namespace EvdaVan.MobileSnapSHOT {
public class AirspaceInfoScript : MonoBehaviour
    {
        #region Editor Variables
        public GameObject LabelPrefab;
        public GameObject Center2DPrefab;
        #endregion
        #region Public Variables
        public Airspace AirspaceObject;
        #endregion

        /// <summary>
        /// Center x and z at FlyPlanStrip.Height. All three markers are created here, and both
        /// labels are later offset from it.
        /// </summary>
        private Vector3 flatCenter;

        private float icao_lowuplimitScale;

        /// <summary>
        /// Becomes false only when MakeICAOLabel leaves the label text empty. After that,
        /// UpdateICAOLabel keeps the label hidden on every call.
        /// </summary>
        private bool isLabelVisible = true;
        public void SetAirspaceInfo(Airspace ao)
        {
            this.AirspaceObject = ao;
            // Has to be set before the Make calls, because each of them instantiates its object at
            // flatCenter.
            this.flatCenter = new Vector3(this.AirspaceObject.center.x, FlyPlanStrip.Height, this.AirspaceObject.center.z);
            MakeCenter2D();
            MakeICAOLabel();
            MakeLowerUpperLimitLabel();
        }

        private void MakeCenter2D()
        {
            AirspaceObject.center2D = Instantiate(Center2DPrefab, flatCenter, Quaternion.identity) as GameObject;
            AirspaceObject.center2D.transform.parent = this.transform;
            AirspaceObject.center2D.name = "Airspace Center 2D Icon";

        }

        private void MakeICAOLabel()
        {
            AirspaceObject.icaoLabel = Instantiate(LabelPrefab, flatCenter, Quaternion.identity) as GameObject;
            AirspaceObject.icaoLabel.transform.parent = this.transform;
            AirspaceObject.icaoLabel.name = "ICAO Label";
            string airspaceLabelStr = string.Empty;
            // Restricted airspaces get empty label text even when they have an ICAO code. The
            // empty text then hides the label through isLabelVisible.
            if (!AirspaceObject.category.Equals(Airspace.AirspaceCategories.Restricted))
            {
                airspaceLabelStr = this.AirspaceObject.ICAO;
            }

            AirspaceObject.icaoLabel.GetComponent<TextMesh>().text = airspaceLabelStr;
            if (string.IsNullOrEmpty(airspaceLabelStr))
            {
                isLabelVisible = false;
            }
        }

        private void MakeLowerUpperLimitLabel()
        {
            AirspaceObject.lowupperlimitLabel = Instantiate(LabelPrefab, flatCenter, Quaternion.identity) as GameObject;
            AirspaceObject.lowupperlimitLabel.transform.parent = this.transform;
            AirspaceObject.lowupperlimitLabel.name = "Lower Upper Limit Label";
            AirspaceObject.lowupperlimitLabel.GetComponent<TextMesh>().text = GetLowerUpperLimitString();
        }

        public void UpdateCenter2D()
        {
            // The ICAO check runs only while the icon is active. An icon hidden here is never
            // reactivated by this method, though its scale and rotation are still updated on later
            // calls.
            if (AirspaceObject.center2D.activeSelf)
            {
                if (string.IsNullOrEmpty(AirspaceObject.ICAO))
                {
                    AirspaceObject.center2D.SetActive(false);
                    return;
                }
                else
                {
                    AirspaceObject.center2D.SetActive(true);
                }

            }
            AirspaceObject.center2D.transform.localScale = Vector3.one * ConfigurationFilesLoader.AirspaceLoader_Instance.Center2DScaleValue;
            AirspaceObject.center2D.transform.localEulerAngles = ConfigurationFilesLoader.AirspaceLoader_Instance.LabelRotation;

        }

        public void UpdateICAOLabel()
        {

            if (!isLabelVisible)
            {
                AirspaceObject.icaoLabel.SetActive(false);
                return;
            }

            AirspaceObject.icaoLabel.SetActive(true);
            AirspaceObject.icaoLabel.transform.localScale = Vector3.one * ConfigurationFilesLoader.AirspaceLoader_Instance.LabelScaleValue;
            AirspaceObject.icaoLabel.transform.localPosition = flatCenter + Vector3.forward * ConfigurationFilesLoader.AirspaceLoader_Instance.LabelOffsetValue;
            // Writes the rotation into the shared loader. Every later reader, including
            // UpdateCenter2D and UpdateLowerUpperLimitLabel for any airspace, gets (90, 0, 0).
            ConfigurationFilesLoader.AirspaceLoader_Instance.LabelRotation = new Vector3(90, 0, 0);
            AirspaceObject.icaoLabel.transform.localEulerAngles = ConfigurationFilesLoader.AirspaceLoader_Instance.LabelRotation;
            //update the background scale
            AirspaceObject.icaoLabel.FindChildTransform("Background").SetLocalScaleX(ConfigurationFilesLoader.AirspaceLoader_Instance.LabelScaleValue * 8f);

            //updat the label for track up mode
            if (ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode && ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.runId - 1 >= 0)
            {
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected)
                {
                    AirspaceObject.icaoLabel.transform.SetLocalEulerY(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsCollidersParent(1).GetChild(ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.runId - 1).rotation.eulerAngles.y);
                }
                else
                {
                    // Without a selected start point, the label is turned 180 degrees from the
                    // strip's heading.
                    AirspaceObject.icaoLabel.transform.SetLocalEulerY(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsCollidersParent(1).GetChild(ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.runId - 1).rotation.eulerAngles.y - 180);
                }
            }


        }

        public void UpdateLowerUpperLimitLabel()
        {
            if (!ConfigurationFilesLoader.AirspaceLoader_Instance.IsResetLowerUpper)
            {
                AirspaceObject.lowupperlimitLabel.SetActive(false);
            }
            else
            {
                AirspaceObject.lowupperlimitLabel.SetActive(true);
            }
            AirspaceObject.lowupperlimitLabel.transform.localScale = Vector3.one * ConfigurationFilesLoader.AirspaceLoader_Instance.LabelScaleValue;
            if (string.IsNullOrEmpty(AirspaceObject.ICAO))
            {
                AirspaceObject.lowupperlimitLabel.transform.localPosition = flatCenter + Vector3.forward * ConfigurationFilesLoader.AirspaceLoader_Instance.LabelOffsetValue;
            }
            else
            {
                // Uses the label text, not the ICAO field. For a Restricted airspace with an ICAO
                // code the text is empty, so the rightward offset is zero.
                string icaoStr = AirspaceObject.icaoLabel.GetComponent<TextMesh>().text;
                // Example: with "EHAM", 4 characters and scaler s give 4·s. This is then
                // multiplied by LabelScaleValue to push the limits label right of the ICAO text.
                float calculatedOffset = icaoStr.Length * ConfigurationFilesLoader.AirspaceLoader_Instance.LabelIcaoWidthScaler;
                AirspaceObject.lowupperlimitLabel.transform.localPosition = flatCenter + Vector3.forward * ConfigurationFilesLoader.AirspaceLoader_Instance.LabelOffsetValue + Vector3.right * (calculatedOffset * ConfigurationFilesLoader.AirspaceLoader_Instance.LabelScaleValue);
            }

            AirspaceObject.lowupperlimitLabel.transform.localEulerAngles = ConfigurationFilesLoader.AirspaceLoader_Instance.LabelRotation;

        }

        /// <summary>
        /// Produces "(max/min)" in hundreds of feet, with the upper limit first. Example: maximum
        /// 2450 ft rounds up to 2500, giving 25. A minimum of 0 or below stays 0, so the result is
        /// "(25/0)".
        /// </summary>
        private string GetLowerUpperLimitString()
        {
            int minValue = 0;
            int maxValue = 0;
            if (AirspaceObject.minimumHeightInFeet > 0)
            {
                minValue = (RoundToNeareastValue(AirspaceObject.minimumHeightInFeet, 100)) / 100;
            }

            maxValue = (RoundToNeareastValue(AirspaceObject.maximumHeightInFeet, 100)) / 100;
            return "(" + maxValue.ToString() + "/" + minValue.ToString() + ")";
        }

        // Round to the nearest value.
        private int RoundToNeareastValue(float initvalue, float nearestvalue)
        {
            if (initvalue == 0)
            {
                return 0;
            }
            else
            {
                // Rounds up to the next multiple of nearestvalue. Example: 1001 / 100 = 10.01,
                // ceiling 11, giving 1100. An exact multiple such as 2500 is unchanged.
                return (int)(Mathf.CeilToInt(initvalue / nearestvalue) * nearestvalue);
            }
        }
    }
}
