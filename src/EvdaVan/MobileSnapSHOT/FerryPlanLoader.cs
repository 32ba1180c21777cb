/*
 * Loads ferry plans from an XML stream held by the TCP file requester, builds one FerryPlan per
 * Plan element with its center and outline points, and drives a ferry mode display on top of the
 * fly plan view. LoadFerryPlanFiles must run first: it fills the plan list, stacks the 2D list
 * labels, picks the current plan, applies the mode once and starts the UpdateFerryMode coroutine.
 * That coroutine reacts to each change of isFerryMode by showing ferry layers and hiding the
 * matching fly plan visuals through FlyPlanLoader, or the reverse. Each frame in ferry mode,
 * Update rescales the 3D pins when the camera distance changes or IsUpdatePins is set. Selecting a
 * plan recenters the fly plan object on it and shows a load confirmation panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Simillar to FlyPlanLoader but used specifically for loading ferry plans
    /// </summary>
    public class FerryPlanLoader : MonoBehaviour
    {
        /// <summary>
        /// Cached in Start; its strips, ticks, boxes, lines, numbers and end points are hidden
        /// while ferry mode is on.
        /// </summary>
        private FlyPlanLoader _flyPlanLoader;
        private CameraControllerScript _cameraController;
        /// <summary>
        /// Filled by LoadFerryPlanFiles; each plan's fpIndex equals its position in this list.
        /// </summary>
        private List<FerryPlan> plans;
        // variables for ferryMode
        private float prevCameraDistance;
        /// <summary>
        /// Last mode the coroutine acted on, so visibility changes run once per toggle rather than
        /// every frame.
        /// </summary>
        private bool prevIsFerryMode;
        private bool isFerryMode; // reflects the value changed from customscale button
        /// <summary>
        /// Set when the requester has no ferry plan stream; Update then does nothing.
        /// </summary>
        public bool IsFerryPlanNULL;
        public Vector3 Label3DOffset; // moves 3d pins with respect to camera
        public Vector3 Pin3DOffset;   // offsets 3d pins with respect to their distance from center of plan
        public float Pin3DBGOffset;
        public Vector3 Pin3DRotOffset;   // offsets 3d pin rotation with respect to their distance from center of plan
        public GameObject FerryLoadPanel;
        public GameObject FerryMinimizePanel; // this is for the minimize button under the ferry labels list
        /// <summary>
        /// True while the list is swapped out for the minimize panel.
        /// </summary>
        private bool _isFerryListMinimized;
        /// <summary>
        /// Guards the one-time scaling of the minimize panel in ToggleMinimizeFerryList.
        /// </summary>
        private bool _isFerryListMinimizedSet;
        public GameObject parentFerryList;
        public GameObject parent2DLabels;
        public GameObject parent3DLabels;
        public GameObject parent3DPins;
        public GameObject parentBorders;
        public GameObject parentPolygons;
        public GameObject parentCocentricCircles;
        public GameObject parentCrosshairLines;
        public GameObject Ferry2DLabelPrefab;
        public GameObject Ferry3DLabelPrefab;
        public GameObject Ferry3DPinPrefab;
        [SerializeField] private FerryPlan currentPlan; // permanently set from xml metadata
        public FerryPlan SelectedPlan; //user selected plan is where the camera is targetted
        public Vector3 SelectedLabelOffset; // offsets the camera object to the selected plan
        public Vector3 SelectedPinOffset;
        public float Label2DHeight = 80.0f;
        public float Labels3DScale = 1.0f;
        /// <summary>
        /// Multiplied by the camera distance in Update3D to give Labels3DScale.
        /// </summary>
        public float Labels3DScaler = 1.0f;
        public float Pin3DScale = 1.0f;
        /// <summary>
        /// Multiplied by the camera distance in Update3D to give Pin3DScale.
        /// </summary>
        public float Pin3DScaler = 1.0f;
        public float Labels3DDistanceMin = 1.0f;
        public float ExtraTextSpace = 2;
        public float BorderWidth = 0.5f;
        public float BorderHighlightWidth = 0.75f;
        public float CrosshairWidth = 0.5f;
        public float CrosshairScale = 10000.0f;
        public float CrosshairOffset = 0.1f;
        public float CircleRadius = 2000.0f;
        public float CircleRotation = 90.0f;
        /// <summary>
        /// Extra factor applied to the pin scale and pin offset of SelectedPlan only.
        /// </summary>
        public float SelectedPinScale = 5.0f;
        public float PlanPositionOffset = 0.1f; // stops the z-fighting between 3d labels, 3d pins and the selected plan
        public Vector3 Label2DScale = Vector3.one;
        /// <summary>
        /// Starts as the zero vector, so the coroutine's first ferry mode frame applies the default
        /// Label2DScale of one.
        /// </summary>
        private Vector3 prevLabel2DScale;
        public float Label2DAlpha = 1.0f;
        /// <summary>
        /// One-shot request to rescale pins; Update clears it after use.
        /// </summary>
        public bool IsUpdatePins;

        public List<FerryPlan> Plans
        {
            get { return plans; }
            set { plans = value; }
        }

        public bool IsFerryMode
        {
            get { return isFerryMode; }
            set { isFerryMode = value; }
        }

        public FerryPlan CurrentPlan
        {
            get { return currentPlan; }
        }

        public void LoadFerryPlanFiles()
        {
            // The list is replaced on every call, so after a null or empty stream Plans is empty
            // rather than null.
            plans = new List<FerryPlan>();
            if (object.ReferenceEquals(ConfigurationFilesLoader.TcpFileRequester_Instance.FerryPlansMemoryStream, null))
            {
                IsFerryPlanNULL = true;
                return;
            }
            // Rewinds the shared stream, since ReadToEnd reads only from the current position.
            ConfigurationFilesLoader.TcpFileRequester_Instance.FerryPlansMemoryStream.Seek(0, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.FerryPlansMemoryStream);
            string xmlStream = reader.ReadToEnd();
            if (string.IsNullOrEmpty(xmlStream))
            {
                Debug.Log("FerryPlans MemoryStream is Empty!");
                return;
            }
            // Malformed XML makes Parse throw; nothing here catches it.
            XElement fpRoot = XElement.Parse(xmlStream);
            foreach (XElement subPlan in fpRoot.Descendants("Plan"))
            {
                FerryPlan fp = new FerryPlan();

                // The count before adding gives a zero-based index matching the plan's list
                // position.
                fp.fpIndex = plans.Count;
                fp.projectName = subPlan.Element("ProjectName").Value;
                fp.fpName = subPlan.Element("FpName").Value;
                // A missing child element or non-numeric text throws here and stops the whole
                // load.
                fp.projectNumber = int.Parse(subPlan.Element("ProjectNr").Value);
                fp.fpNumber = int.Parse(subPlan.Element("FpNr").Value);
                // The center text is split on spaces; y is then forced to the strip height so
                // every plan lies on the fly plan strips' plane.
                fp.center = Position.NormlizedToVector3(subPlan.Element("CenterMmXY").Value, " ", System.StringSplitOptions.RemoveEmptyEntries);
                fp.center.y = FlyPlanStrip.Height;
                fp.isCurrent = bool.Parse(subPlan.Element("isCurrent").Value);

                IEnumerable<XElement> subPositions;

                // Which point elements are read depends on the global Position.type.
                if (Position.type == Position.Types.LatitudeLongitude)
                {
                    subPositions = subPlan.Descendants("PointLatLong");
                }
                else if (Position.type == Position.Types.MidMeridian)
                {
                    subPositions = subPlan.Descendants("PointMmXY");
                }
                else
                {

                    // For any other position type this leaves the outer loop, so this plan and
                    // every later Plan element are not added.
                    break;
                }
                foreach (XElement subPosition in subPositions)
                {
                    Vector3 vect = Position.NormlizedToVector3(subPosition.Value, " ", System.StringSplitOptions.RemoveEmptyEntries);
                    vect.y = FlyPlanStrip.Height;
                    fp.positions.Add(vect);
                }

                plans.Add(fp);
            }
            // The 2D list panel's clip offset gives the starting height for stacking labels.
            float panelY = parent2DLabels.GetComponent<UIPanel>().clipOffset.y;
            for (int i = 0; i < plans.Count; i++)
            {
                plans[i].initializeDisplay();
                int labelHeight = plans[i].fp2DLabel.GetUILabelComponent().height;
                float lerpFp = (panelY * 0.5f);
                // Labels stack downward: with panelY 100 and label height 30, labels 0, 1 and 2
                // sit at 50, 20 and -10.
                plans[i].Set2DLabel(lerpFp - (labelHeight * i));
                // If several plans are marked current, the last one wins.
                if (plans[i].isCurrent)
                {
                    currentPlan = plans[i];
                }
            }
            // Applies the present mode at once; later changes are picked up by the coroutine.
            RenderFerryMode();
            StartCoroutine(UpdateFerryMode());
        }

        public void SendOpenFerryPlanCommand()
        {
        }

        private void Start()
        {
            _flyPlanLoader = ConfigurationFilesLoader.FlyPlanLoader_Instance;
            _cameraController = ConfigurationFilesLoader.CameraController_Instance;
            // Hides the load panel's children, the list and the minimize panel until ferry mode
            // shows them.
            SetFerryPanels();
        }

        private void Update()
        {
            // No ferry updates in demo mode, without a stream, or once a run has started.
            if (ConfigurationFilesLoader.IsDemoMode)
            {
                return;
            }
            if (ConfigurationFilesLoader.FerryPlanLoader_Instance.IsFerryPlanNULL || ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                return;
            }
            if (isFerryMode)
            {
                // Keeps the ferry list within its panel bounds each frame.
                NGUIPanelHelper.CheckPanelBounds(parentFerryList.transform);
                float cameraDistance = _cameraController.GetCameraDistance();

                // A camera distance change takes priority; IsUpdatePins is handled, and cleared,
                // only on a frame where the distance is unchanged.
                if (currentPlan != null && prevCameraDistance != cameraDistance)
                {
                    currentPlan.UpdateFerryPlan(); // required

                    Update3D();
                }
                else if (IsUpdatePins)
                {
                    Update3D();
                    IsUpdatePins = false;
                }
                else if (currentPlan == null)
                {
                    SetCurrentFerryPlan();
                }
                // update the distance so that its detectable on next frame
                prevCameraDistance = cameraDistance;

            }
        }

        /// <summary>
        /// Runs for the life of the component, checking once per frame.
        /// </summary>
        private IEnumerator UpdateFerryMode()
        {
            while (true)
            {
                if (prevIsFerryMode != isFerryMode)
                {
                    RenderFerryMode();
                    // turn off fly plan strips
                    _flyPlanLoader.EnableStrips(!isFerryMode);
                    // Planned photo ticks are toggled only while the fly plan loader's
                    // IsResetTicks is set.
                    if (ConfigurationFilesLoader.FlyPlanLoader_Instance.IsResetTicks)
                    {
                        _flyPlanLoader.EnablePlannedPhotoTicks(!isFerryMode);
                    }
                    _flyPlanLoader.EnableUpdatedPhotoBoxes(!isFerryMode);
                    _flyPlanLoader.EnableLidarLines(!isFerryMode);
                    _flyPlanLoader.EnableStripNumbers(!isFerryMode);
                    _flyPlanLoader.EnableStarEndPoints(!isFerryMode);
                    prevIsFerryMode = isFerryMode;
                }
                // Scale changes made while ferry mode is off are applied on the first frame after
                // it turns on.
                if(isFerryMode && prevLabel2DScale != Label2DScale) {
                    Update2DLabels();
                    prevLabel2DScale = Label2DScale;
                }
                yield return null;
            }
        }

        private void Update2DLabels()
        {
            for (int i = 0; i < plans.Count; i++)
            {
                // scale plans by height of user screen to normalize labels
                plans[i].Update2DLabel(this.Label2DScale);
            }
        }

        private void Update3D()
        {
            // Example: distance 500 and Pin3DScaler 0.01 give Pin3DScale 5; the selected plan with
            // SelectedPinScale 5 then gets scale 25 and Pin3DOffset times 25.
            Labels3DScale = _cameraController.GetCameraDistance() * Labels3DScaler;
            Pin3DScale = _cameraController.GetCameraDistance() * Pin3DScaler;
            for (int i = 0; i < plans.Count; i++)
            {
                Vector3 labelOffset = this.Label3DOffset;
                float scaler = 1.0f;
                if (plans[i].Equals(SelectedPlan))
                {
                    labelOffset += this.SelectedLabelOffset;
                    scaler = SelectedPinScale;
                }
                plans[i].Update3DPin(this.Pin3DScale * scaler, this.Pin3DOffset * (this.Pin3DScale * scaler));
            }
        }

        private void RenderFerryMode()
        {
            // Shows or hides every ferry layer together from the one mode flag.
            Enable2DLabels(isFerryMode);
            Enable3DLabels(isFerryMode);
            Enable3DPins(isFerryMode);
            EnablePolygons(isFerryMode);
            EnableBorders(isFerryMode);
            EnableCrosshair(isFerryMode);
            EnableCocentricCircles(isFerryMode);
        }

        private void Enable2DLabels(bool enable)
        {
            // Alpha is reapplied on each render, before activation.
            parentFerryList.GetComponent<UIPanel>().alpha = Label2DAlpha;
            NGUITools.SetActive(parentFerryList, enable);
            // Hiding the list also hides the minimize and load panels; showing it reopens neither.
            if (!enable)
            {
                NGUITools.SetActive(FerryMinimizePanel, enable);
                EnableFerryLoadPanel(enable);
            }
        }

        private void Enable3DLabels(bool enable)
        {
            this.parent3DLabels.transform.SetActiveChildren(enable);
        }

        private void Enable3DPins(bool enable)
        {
            this.parent3DPins.transform.SetActiveChildren(enable);
        }

        private void EnablePolygons(bool enable)
        {
            this.parentPolygons.transform.SetActiveChildren(enable);
        }

        private void EnableBorders(bool enable)
        {
            this.parentBorders.transform.SetActiveChildren(enable);
        }

        private void EnableCrosshair(bool enable)
        {
            this.parentCrosshairLines.transform.SetActiveChildren(enable);
        }

        private void EnableCocentricCircles(bool enable)
        {
            this.parentCocentricCircles.transform.SetActiveChildren(enable);
        }

        public void EnableFerryLoadPanel(bool enable)
        {
            // No load prompt is shown for a selected plan whose display name matches the current
            // plan's, whatever enable is.
            if (this.SelectedPlan.displayName.Equals(this.currentPlan.displayName))
            {
                NGUITools.SetActiveChildren(FerryLoadPanel, false);
                return;
            }
            if (enable)
            {
                this.SetFerryLoadName();
            }
            NGUITools.SetActiveChildren(FerryLoadPanel, enable);
        }

        public Vector3 GetFerryPlanCenter(string name)
        {
            // The first plan whose display name matches wins; Vector3.zero is returned when none
            // does, which can't be told apart from a plan centered at the origin.
            for (int i = 0; i < plans.Count; i++)
            {
                if (plans[i].displayName.Equals(name))
                {
                    return plans[i].center;
                }
            }
            return Vector3.zero;
        }

        public Vector3 GetCrosshairOffset()
        {
            // Lifts the current plan's center by CrosshairOffset; currentPlan must already be set.
            return new Vector3(currentPlan.center.x, currentPlan.center.y + this.CrosshairOffset, currentPlan.center.z);
        }

        private void SetFerryPanels()
        {
            NGUITools.SetActiveChildren(FerryLoadPanel, false);
            NGUITools.SetActive(parentFerryList, false);
            NGUITools.SetActive(FerryMinimizePanel, false);
        }

        private void SetFerryLoadName()
        {
            // With a selected plan named North, the label reads Load "North"?
            FerryLoadPanel.FindChildUILabel("Ferry Plan Label").text = "Load \"" + SelectedPlan.displayName + "\"?";
            NGUITools.BringForward(FerryLoadPanel);
        }

        public void SetCurrentFerryPlan()
        {
            // The last plan marked current wins; if none is marked, both fields keep their old
            // values.
            for (int i = 0; i < plans.Count; i++)
            {
                if (plans[i].isCurrent)
                {
                    currentPlan = plans[i];
                    SelectedPlan = currentPlan;
                }
            }
        }

        /// <summary>
        /// sets which plan the camera is currently looking at and displays the confirmation
        /// to load ferry plan
        /// </summary>
        public void SetSelectedFerryPlan(FerryPlan fp, Color color)
        {
            // The color is set and the label filled before the panel's children are shown.
            SelectedPlan = fp;
            SelectedPlan.Set3DLabelColor(color);
            SetFerryLoadName();
            ZoomToFerryPlan();
            NGUITools.SetActiveChildren(FerryLoadPanel, true);
        }
        /// <summary>
        /// rather than just stop the camera in front of the ferry plan,
        /// recenters the ferry plan, sets the new camera offset, and retains the distance and rotation
        /// </summary>
        private void ZoomToFerryPlan()
        {
            // The offset is cleared before the distance is read, so the saved distance excludes
            // the old offset.
            _cameraController.SetCameraOffset(Vector3.zero);
            float distance = _cameraController.GetCameraDistance();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.SetFlightPlanObjectPosition(SelectedPlan.center);
            _cameraController.SetCameraDistance(distance); // stop from getting set to zero when centering to flight plan
            // Pulls the camera back along z by a fifth of the distance, so a distance of 1000
            // gives an offset of -200.
            _cameraController.SetCameraOffset(new Vector3(0, 0, -(distance * 0.2f)));
        }

        public void ToggleMinimizeFerryList()
        {
            // Only the first call copies the list's scale onto the minimize panel and multiplies
            // its anchor pixel offset by the list's x scale.
            if (!_isFerryListMinimizedSet)
            {
                FerryMinimizePanel.SetLocalScale(parentFerryList.transform.localScale);
                FerryMinimizePanel.GetUIAnchorComponent().pixelOffset *= parentFerryList.transform.localScale.x;
                _isFerryListMinimizedSet = true;
            }
            _isFerryListMinimized = !_isFerryListMinimized;
            // After the flip, false means restoring the list, so the argument order of
            // MinimizePanel is swapped between the two branches.
            if (!_isFerryListMinimized)
            {
                NGUIPanelHelper.MinimizePanel(FerryMinimizePanel, parentFerryList);
            }
            else
            {
                NGUIPanelHelper.MinimizePanel(parentFerryList, FerryMinimizePanel);
            }
        }
    }
}
