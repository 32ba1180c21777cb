/*
 * Holds one ferry plan's data and builds and updates its on-screen representation.
 * initializeDisplay must run first. It takes the shared FerryPlanLoader, assigns the plan a
 * drawing layer from a static counter, closes the outline and raises the vertices by that layer.
 * It then creates the border and plane lines, a 2D list label, and a 3D pin with its label. Only
 * the current plan also gets a crosshair and five concentric circles, which UpdateFerryPlan later
 * rebuilds. The other public methods restyle, show, hide, scale or move these objects using values
 * read from the loader.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT
{
    [System.Serializable]
    public class FerryPlan
    {
        /// <summary>
        /// Stored one-based for display, while fpIndex reads and writes it zero-based, so fpIndex 0
        /// is shown as 1.
        /// </summary>
        private int fpDisplayNumber;
        public int fpIndex
        {
            get { return fpDisplayNumber - 1; }
            set { fpDisplayNumber = value + 1; }
        }

        public string projectName;
        public int projectNumber;
        public string fpName;
        public int fpNumber;
        public string displayName;
        public bool isCurrent;

        public Vector3 center;
        public List<Vector3> positions = new List<Vector3>();
        private List<Vector3> positionOffsets = new List<Vector3>();
        private List<Vector3> topPositionOffsets = new List<Vector3>();

        private FerryPlanLoader _ferryPlanLoader;

        public VectorLine borderPoints;

        public VectorLine crossLine1;
        public VectorLine crossLine2;

        /// <summary>
        /// Number of points given to each concentric circle line.
        /// </summary>
        private int segments = 60;
        public List<VectorLine> concentricCircles;

        public VectorLine plane;

        public GameObject fp2DLabel;

        public GameObject fp3DLabel;
        public GameObject fp3DPin;
        private GameObject fp3DPinBase;
        private GameObject fp3DPinNumber;
        private GameObject fp3DPinBackground;
        private TweenScale fp3DPinTweenScale;
        private TextMesh fp3DTextMesh;
        private Color fp3DLabelColor;

        private FerryLabelScript fpLabelScript;
        public FerryLabelScript FerryScript
        {
            get { return fpLabelScript; }
        }

        private FerryLabel3DScript fpLabel3DScript;
        public FerryLabel3DScript Ferry3DScript
        {
            get { return fpLabel3DScript; }
        }

        //For drawing overlapping views into separate layers
        private int layer;
        /// <summary>
        /// Shared by all plans: each initializeDisplay call takes its value and then increments it,
        /// so plans get layers 0, 1, 2 in the order they are initialized.
        /// </summary>
        private static int currentLayer;

        private BBox boundingBox;
        public BBox BoundingBox
        {
            get { return boundingBox; }
        }

        /// <summary>
        /// Filled from the bounding box at the end of initializeDisplay, and zero before that.
        /// </summary>
        public float PlanSize;

        public GameObject FerryPin;


        public override string ToString()
        {
            string logMsg = "Ferry Plan: ";
            logMsg = logMsg + this.projectName + ": " + this.projectNumber + ":" +
                this.fpName + ":" + this.fpNumber + ": isCurrent? " + this.isCurrent + " center: " +
                this.center.toStringExt();

            return logMsg;
        }

        private List<Vector3> GetOffsetPositions()
        {
            List<Vector3> offsetPositions = positions;

            for (int i = 0; i < positions.Count; i++)
            {
                offsetPositions[i] *= (layer * _ferryPlanLoader.PlanPositionOffset);
            }

            return offsetPositions;
        }

        /// <summary>
        /// Grows the box to cover every plan vertex. initializeDisplay calls it before the closing
        /// copy of the first vertex is appended; that copy would not change the box anyway.
        /// </summary>
        private void initBoundingBox()
        {
            for (int i = 0; i < positions.Count; i++)
            {
                boundingBox.CheckMinMax(positions[i]);
            }
        }

        /// <summary>
        /// Draws the outline through the layer-raised copies of the vertices, so
        /// SetPlanOffsetPositions must have run first. Welded joins connect the segments at the
        /// corners, and the line is drawn once here.
        /// </summary>
        private void initializeBorderPoints()
        {
            borderPoints = VectorLine.SetLine3D(Color.black, positionOffsets.ToArray());
            borderPoints.vectorObject.SetParent(_ferryPlanLoader.parentBorders);
            borderPoints.joins = Joins.Weld;
            borderPoints.lineWidth = _ferryPlanLoader.BorderWidth;
            borderPoints.Draw3D();
        }

        /// <summary>
        /// Uses the same raised vertices as the border, but is only parented, named after fpName
        /// and given unit scale. It is not drawn here; EnablePlane later shows or hides its object.
        /// </summary>
        private void initializePlane()
        {
            plane = VectorLine.SetLine3D(Color.black, positionOffsets.ToArray());
            plane.vectorObject.SetParent(_ferryPlanLoader.parentPolygons);
            plane.vectorObject.name = "Ferry Plan \"" + fpName + "\"";
            plane.vectorObject.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Builds two cyan segments through the center, raised by CrosshairOffset, one along x and
        /// one along z. Each reaches CrosshairScale on both sides, so a scale of 2 gives segments 4
        /// units long.
        /// </summary>
        private void initializeCrosshair()
        {
            Vector3 target3D = new Vector3(center.x, center.y + _ferryPlanLoader.CrosshairOffset, center.z);
            crossLine1 = VectorLine.SetLine3D(Color.cyan, target3D + Vector3.right * _ferryPlanLoader.CrosshairScale,
                target3D - Vector3.right * _ferryPlanLoader.CrosshairScale);

            crossLine2 = VectorLine.SetLine3D(Color.cyan, target3D + Vector3.forward * _ferryPlanLoader.CrosshairScale,
                target3D - Vector3.forward * _ferryPlanLoader.CrosshairScale);

            crossLine1.vectorObject.SetParent(_ferryPlanLoader.parentCrosshairLines);
            crossLine2.vectorObject.SetParent(_ferryPlanLoader.parentCrosshairLines);
        }

        /// <summary>
        /// Moves the shared circles parent to the loader's current plan center. It then makes five
        /// circles of segments points each around this plan's raised center, with radii of
        /// CircleRadius times 1 to 5: a radius of 3 gives 3, 6, 9, 12 and 15.
        /// </summary>
        private void initalizeConcentricCircles()
        {
            _ferryPlanLoader.parentCocentricCircles.SetPosition(_ferryPlanLoader.CurrentPlan.center);
            concentricCircles = new List<VectorLine>();
            Vector3 target3D = new Vector3(center.x, center.y + _ferryPlanLoader.CrosshairOffset, center.z);
            for (int i = 0; i < 5; i++)
            {
                VectorLine circle = new VectorLine("Cocentric Circle", new Vector3[segments], Color.cyan, null, _ferryPlanLoader.CrosshairWidth);
                circle.vectorObject.SetParent(_ferryPlanLoader.parentCocentricCircles);
                circle.vectorObject.ResetLocalPosition();
                circle.MakeCircle(target3D, _ferryPlanLoader.CircleRadius * (i + 1));
                circle.lineWidth = _ferryPlanLoader.CrosshairWidth;
                circle.Draw3D();
                
                concentricCircles.Add(circle);
            }
        }

        /// <summary>
        /// Builds displayName from the display number, a period and the plan name, so fpIndex 2
        /// with the name "Dock" gives "3. Dock". initialize3DPin reads displayName, so this must
        /// run first.
        /// </summary>
        private void intialize2DLabel()
        {
            fp2DLabel = (GameObject)MonoBehaviour.Instantiate(
                _ferryPlanLoader.Ferry2DLabelPrefab, Vector3.zero, Quaternion.identity);
            fp2DLabel.SetParent(_ferryPlanLoader.parent2DLabels);

            displayName = fpDisplayNumber + ". " + fpName;
            fp2DLabel.SetUILabelText(displayName);
            fpLabelScript = fp2DLabel.GetComponent<FerryLabelScript>();
        }

        /// <summary>
        /// Instantiates the pin under the 3D pins parent at the plan center and finds its parts by
        /// fixed child names, so the pin prefab must contain children with those four names.
        /// </summary>
        private void initialize3DPin()
        {
            fp3DPin = (GameObject)MonoBehaviour.Instantiate(
                _ferryPlanLoader.Ferry3DPinPrefab, Vector3.zero, Quaternion.identity);
            fp3DPin.SetParent(_ferryPlanLoader.parent3DPins);
            fp3DPin.transform.ResetTransform();
            fp3DPin.SetPosition(center);

            fp3DPinBase = fp3DPin.FindChildTransform("Ferry Pin Base").gameObject;
            fp3DPinNumber = fp3DPin.FindChildTransform("Ferry Pin Number").gameObject;
            fp3DLabel = fp3DPin.FindChildTransform("Ferry 3D Label").gameObject;
            fp3DPinNumber.GetComponent<TextMesh>().text = fpDisplayNumber.ToString();


            fp3DPinBackground = fp3DPin.FindChildTransform("Background").gameObject;
            
            // Set3DPinColor needs fp3DPinBase and fp3DPinBackground, so it must come after both
            // are found; a current plan turns red instead of grey.
            Set3DPinColor(Color.grey, 1);
            // The background widens with the label text: half a unit per character, times its
            // current x scale, plus Pin3DBGOffset. "3. Dock" (7 characters) at scale 1 with an
            // offset of 0.2 becomes 3.7.
            fp3DPinBackground.SetLocalScaleX((displayName.Length * 0.5f * fp3DPinBackground.transform.localScale.x) +
                _ferryPlanLoader.Pin3DBGOffset);

            fp3DTextMesh = fp3DLabel.GetComponent<TextMesh>();
            fp3DTextMesh.text = displayName;
            fp3DLabelColor = Color.white;

            fpLabel3DScript = fp3DLabel.GetComponent<FerryLabel3DScript>();
            fp3DPinTweenScale = fp3DPin.GetComponent<TweenScale>();
        }

        

        /// <summary>
        /// Resets the entry's transform and places it at ypos. It then stretches the background and
        /// divider line to the width of the parent UIPanel, with the background height taken from
        /// the label's height. The current plan's entry is then recoloured.
        /// </summary>
        public void Set2DLabel(float ypos)
        {
            fp2DLabel.transform.ResetTransform();
            fp2DLabel.transform.SetLocalPositionY(ypos);
            float parent2DLabelWidth = _ferryPlanLoader.parent2DLabels.GetComponent<UIPanel>().width;

            UISprite fp2DLabelBackground = fp2DLabel.FindChildUISprite("Background");
            fp2DLabelBackground.SetDimensions((int)parent2DLabelWidth, fp2DLabel.GetUILabelComponent().height); //Set the dimension based on the parent panel

            UISprite fp2DLabelLine = fp2DLabel.FindChildUISprite("Line");
            fp2DLabelLine.width = (int)parent2DLabelWidth; //Set the dimensions based on the parent panel

            if (isCurrent)
                fpLabelScript.SetCurrentColor();
        }

        public void Set3DLabelColor(Color color)
        {
            fp3DTextMesh.color = color;
        }

        /// <summary>
        /// Restarts the scale tween from the pin's present scale to (scale, scale, 1), so repeated
        /// calls animate from wherever the last one stopped. Position and rotation change at once
        /// while the scale animates.
        /// </summary>
        private void Set3DPin(float scale, Vector3 position)
        {
            fp3DPinTweenScale.from = fp3DPin.transform.localScale;
            fp3DPinTweenScale.to = new Vector3(scale, scale, 1);
            fp3DPinTweenScale.ResetToBeginning();
            fp3DPinTweenScale.PlayForward();

            fp3DPin.SetPosition(position);
            fp3DPin.SetRotation(Quaternion.Euler(_ferryPlanLoader.Pin3DRotOffset));
        }

        /// <summary>
        /// A current plan ignores the requested color and is always red. Alpha is applied after the
        /// color because assigning material.color also sets alpha from that color.
        /// </summary>
        private void Set3DPinColor(Color color, float alpha)
        {
            if (isCurrent)
            {
                color = Color.red;
            }
            fp3DPinBase.GetComponent<Renderer>().material.color = color;
            fp3DPinBackground.GetComponent<Renderer>().material.color = color;
            fp3DPinBase.GetComponent<Renderer>().material.SetAlpha(alpha);
            fp3DPinBackground.GetComponent<Renderer>().material.SetAlpha(alpha);
        }

        /// <summary>
        /// Selected and normal pins get the same color; they differ only in whether the 3D label
        /// and its background are shown.
        /// </summary>
        public void SetSelected3DPin()
        {
            Set3DPinColor(Color.grey, 1);
            Enable3DPinLabel(true);
        }

        public void SetNormal3DPin()
        {
            Set3DPinColor(Color.grey, 1);
            Enable3DPinLabel(false);
        }

        /// <summary>
        /// Label and background are switched together, so they appear and disappear as a pair.
        /// </summary>
        private void Enable3DPinLabel(bool enable)
        {
            fp3DLabel.SetActive(enable);
            fp3DPinBackground.SetActive(enable);
        }

        public void SetBorderWidth(float width)
        {
            borderPoints.lineWidth = width;
        }

        public void SetBorderColor(Color color)
        {
            borderPoints.SetColor(color);
        }

        /// <summary>
        /// Valid only for the current plan, since crossLine1, crossLine2 and concentricCircles are
        /// created only when isCurrent was true in initializeDisplay. The crosshair is rebuilt
        /// around the loader's GetCrosshairOffset point rather than this plan's center. Each circle
        /// is remade around the raised center with an up normal, tilted by CircleRotation about its
        /// local x axis, given the current width and redrawn.
        /// </summary>
        public void UpdateFerryPlan()
        {
            crossLine1.points3 = new Vector3[] { _ferryPlanLoader.GetCrosshairOffset() + Vector3.right * _ferryPlanLoader.CrosshairScale,
                _ferryPlanLoader.GetCrosshairOffset() - Vector3.right * _ferryPlanLoader.CrosshairScale};

            crossLine2.points3 = new Vector3[] { _ferryPlanLoader.GetCrosshairOffset() + Vector3.forward * _ferryPlanLoader.CrosshairScale,
                _ferryPlanLoader.GetCrosshairOffset() - Vector3.forward * _ferryPlanLoader.CrosshairScale};

            crossLine1.lineWidth = _ferryPlanLoader.CrosshairWidth;
            crossLine2.lineWidth = _ferryPlanLoader.CrosshairWidth;

            Vector3 target3D = new Vector3(center.x, center.y + _ferryPlanLoader.CrosshairOffset, center.z);
            for (int i = 0; i < concentricCircles.Count; i++)
            {                
                concentricCircles[i].MakeCircle(target3D, Vector3.up, _ferryPlanLoader.CircleRadius * (i + 1));
                concentricCircles[i].vectorObject.transform.SetLocalEulerX(_ferryPlanLoader.CircleRotation);
                concentricCircles[i].lineWidth = _ferryPlanLoader.CrosshairWidth;
                concentricCircles[i].Draw3D();
            }             
        }
        
        public void Update2DLabel(Vector3 scale)
        {
            fp2DLabel.SetLocalScale(scale);
        }

        /// <summary>
        /// Places the pin at the plan center plus offset, not at an absolute position.
        /// </summary>
        public void Update3DPin(float scale, Vector3 offset)
        {
            Set3DPin(scale, center + offset);
        }

        /// <summary>
        /// Rebuilds positionOffsets from an empty list, so repeated calls do not pile up raised
        /// vertices.
        /// </summary>
        private void SetPlanOffsetPositions()
        {
            positionOffsets = new List<Vector3>();
            for (int i = 0; i < positions.Count; i++)
            {
                // Each vertex is raised by PlanPositionOffset times the plan's layer. With an offset of
                // 0.01, layer 3 rises 0.03. Coincident edges then do not z-fight.
                positionOffsets.Add(new Vector3(positions[i].x,
                    positions[i].y + _ferryPlanLoader.PlanPositionOffset * layer,
                    positions[i].z));
            }
        }

        public void EnableBorder(bool enable)
        {
            borderPoints.active = enable;
        }

        public void EnablePlane(bool enable)
        {
            plane.vectorObject.SetActive(enable);
        }

        /// <summary>
        /// Must be called once per plan before any other display method, because it sets the loader
        /// reference the others read.
        /// </summary>
        public void initializeDisplay()
        {
            _ferryPlanLoader = ConfigurationFilesLoader.FerryPlanLoader_Instance;
            layer = currentLayer++;
            boundingBox = new BBox();
            initBoundingBox();
            // Closes the outline by repeating the first vertex so the border line returns to its
            // start; an empty positions list throws here.
            positions.Add(positions[0]);
            SetPlanOffsetPositions();

            initializeBorderPoints();
            initializePlane();
            intialize2DLabel();
            initialize3DPin();            
            if (isCurrent)
            {
                
                initializeCrosshair();
                initalizeConcentricCircles();
            }

            // Derived from the box built over the original, unraised vertices.
            PlanSize = boundingBox.GetWidthDepthSize();
        }

    }
}
