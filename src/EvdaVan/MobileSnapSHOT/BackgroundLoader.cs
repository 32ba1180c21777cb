/*
 * Reads GIS line data from an XML memory stream into Background records, then draws a ground plane
 * and the lines as two-point VectorLines. LoadBackgrounds fills the lines list. Start then places
 * the ground, draws every line under LineParent, and hides that parent. Each frame, Update enables
 * or disables the ground collider for run selection and applies GroundColor only when it changes.
 * UpdateBackgroundLines, called directly or after a delay, resets line widths based on the active
 * view mode. RemoveAllLines hands the drawn lines to the scene's LineManager.
 */
namespace EvdaVan.MobileSnapSHOT
{
    using System.Xml.Linq;
    using System.Collections.Generic;
    using System.IO;
    using System;
    using UnityEngine;
    using Vectrosity;
    using System.Collections;
    using System.Linq;

    /// <summary>
    /// Holds one background polyline: its points, its colour and whether it is shown in track-up
    /// view.
    /// </summary>
    [Serializable]
    public class Background
    {
        public List<Vector3> positions;
        public Color color;
        public bool showInTrackup;

        public Background()
        {
            this.positions = new List<Vector3>();
        }

        /// <summary>
        /// The given list is stored as is, not copied.
        /// </summary>
        public Background(List<Vector3> positions, Color color)
        {
            this.positions = positions;
            this.color = color;
        }

        public Background(List<Vector3> positions, Color color, bool showInTrackup)
        {
            this.positions = positions;
            this.color = color;
            this.showInTrackup = showInTrackup;
        }

        /// <summary>
        /// Produces a text form such as "Background Vector: color: (r, g, b, a) show in trackup:
        /// False".
        /// </summary>
        public override string ToString()
        {
            string information = "Background Vector: " +
                                 "color: " +
                                 "(" + color.r + ", " + color.g + ", " + color.b + ", " + color.a + ") ";
            information += "show in trackup: " + this.showInTrackup;
            return information;
        }
    }	//class Background

    public class BackgroundLoader : MonoBehaviour
    {
        public GameObject GroundPrefab;
        public GameObject BackgroundLinePrefab;
        public GameObject BackgroundParent;
        public GameObject LineParent;
        public List<GameObject> gameObjects = new List<GameObject>();
        public bool backgroundVisible;
        private VectorLine earthCircle;
        public Vector3 EarthOrigin;

        public float RadiusScaler = 0.001f;
        public float Radius = 6378100; //Avg earth radius
        public float Height;
        public Vector3 origin;
        public int Segments = 60;
        public GameObject groundObject;
        public Vector3 groundObjectPosition;
        public float LineWidth = 1.0f;

        public Color GroundColor;
        private Color appliedGroundColor;

        public List<Vector3> BGPoints;
        public List<Background> lines = new List<Background>();
        public List<VectorLine> bgLines = new List<VectorLine>();

        public void DrawBackgroundLine(Vector3 startPosition, Vector3 endPosition,
                 Color color, string name, float linewidth)
        {
            // Create line.
            Vector3[] debugPoints = { startPosition, endPosition };
            // Every segment is a separate VectorLine built from the FlyPlanLoader line material.
            // The name argument does not affect the VectorLine name.
            VectorLine bgLine =
                new VectorLine("Background Line",
                                debugPoints,
                                ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial,
                                1.0f,
                                LineType.Continuous,
                                Joins.Fill);

            // Set color
            bgLine.vectorObject.GetComponent<Renderer>().material.color = color;

            // Set width
            bgLine.lineWidth = linewidth;

            // Lines are parented under LineParent and tagged, so hiding LineParent hides all of
            // them.
            bgLine.vectorObject.transform.parent = this.LineParent.transform;
            bgLine.vectorObject.tag = "BackgroundLine";

            bgLine.Draw3D();

            // The line is marked static only after Draw3D has built it.
            bgLine.vectorObject.isStatic = true;
            bgLines.Add(bgLine);
        }	//DrawBackgroundLine

        private void DrawEarthOutline()
        {
            // The point array holds Segments * 2 entries. MakeCircle fills it around the
            // flight-plan centre with a radius of Radius * RadiusScaler, which with the defaults
            // is 6378100 * 0.001 = 6378.1 units.
            Vector3[] circlePoints = new Vector3[Segments * 2];
            earthCircle = new VectorLine("Earth Circle", circlePoints, null, LineWidth);
            earthCircle.SetColor(Color.black);
            earthCircle.vectorObject.transform.parent = BackgroundParent.transform;

            EarthOrigin = ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterPos;
            earthCircle.MakeCircle(EarthOrigin, Vector3.up, this.Radius * RadiusScaler);
            earthCircle.Draw3D();
        }	//DrawEarthOutline

        private void DrawGround()
        {
            Vector3 origin = ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterPos;
            // The ground sits 10 units below the strip height and is scaled 50000 by 50000.
            // Placement is the same with or without a parent; parenting happens only when
            // BackgroundParent is set.
            groundObject = Instantiate(this.GroundPrefab);
            groundObject.GetComponent<Renderer>().material.color = Color.white;
            if (BackgroundParent != null)
            {
                groundObject.transform.position = new Vector3(
                                origin.x,
                                FlyPlanStrip.Height - 10.0f,
                                origin.z);
                groundObject.transform.parent = BackgroundParent.transform;
                groundObject.transform.localScale = new Vector3(50000,
                                                                1,
                                                                50000);
            }
            else
            {
                groundObject.transform.position =
                    new Vector3(origin.x,
                        FlyPlanStrip.Height - 10.0f,
                        origin.z);
                groundObject.transform.localScale =
                    new Vector3(50000, 1, 50000);
            }
            // The final world position is recorded after placement.
            groundObjectPosition = groundObject.transform.position;
        }	//DrawGround

        public void SetGroundColor(Color color)
        {
            groundObject.GetComponent<Renderer>().material.color = color;
        }	//SetGroundColor

        public void showBackground(bool visible)
        {
            backgroundVisible = visible;
            for (int i = 0; i < gameObjects.Count; i++)
            {
                gameObjects[i].SetActive(visible);
            }
        }	//showBackground

        private void DrawBackgroundPolyLine(List<Vector3> positions,
                                            Color color, string name, float linewidth)
        {
            // Nothing is drawn unless GlobalVariables.usePrimitiveGameObject is set.
            if (!GlobalVariables.usePrimitiveGameObject)
            {
                return;
            }

            // A polyline with n points gives n-1 segments. A single point draws nothing.
            for (int i = 0; i < positions.Count - 1; i++)
            {
                DrawBackgroundLine(positions[i], positions[i + 1], color, name, linewidth);
            }
        }	//DrawBackgroundPolyLine

        /// <summary>
        /// Draw the background lines, each in its own color.
        /// </summary>
        public void DrawLines(float linewidth)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                // Lines with no points are skipped.
                if (lines[i].positions.Count > 0)
                {
                    DrawBackgroundPolyLine(lines[i].positions,
                                           lines[i].color, "Background line " + i, linewidth);
                }
            }
        }	//DrawLines

        /// <summary>
        /// Load GIS data from the xml received by the TCP file request.
        /// </summary>
        private void LoadBackgroundFile()
        {
            // Background files were rendered level with the ground which was occluding
            // airspaces. Move down by some amount.
            this.Height = FlyPlanStrip.Height - .15f;
            if (object.ReferenceEquals(ConfigurationFilesLoader.TcpFileRequester_Instance.GISMemoryStream, null))
            {
                return;
            }

            ConfigurationFilesLoader.TcpFileRequester_Instance.GISMemoryStream.Seek(0, 0);

            StreamReader reader = new StreamReader(
                ConfigurationFilesLoader.TcpFileRequester_Instance.GISMemoryStream);
            string text = reader.ReadToEnd();
            // The raw text is stored for DemoManagerScript before the empty check.
            DemoManagerScript.DemoGIS = text;
            if (string.IsNullOrEmpty(text))
            {
                Debug.Log("GIS MemoryStream is Empty!");
                return;
            }

            XElement xmlElement = XElement.Parse(text);

            var elements = xmlElement.Descendants("Line");
            Color32 color = new Color32();
            IEnumerable<XElement> descendants;
            List<Vector3> pointsMidToNor;
            Vector3 point;
            bool showInTrackup;
            char[] separatingCharacters = { ' ' };
            string[] split;

            foreach (var element in elements)
            {
                pointsMidToNor = new List<Vector3>();
                // Each channel is parsed as an int and cast to byte. Since C# casts are unchecked
                // by default, only the low 8 bits remain, so 300 becomes 44.
                color.r = (byte)int.Parse(element.Element("ColorR").Value);
                color.g = (byte)int.Parse(element.Element("ColorG").Value);
                color.b = (byte)int.Parse(element.Element("ColorB").Value);
                color.a = 255;
                // The ShowInTrackup value is read through xmlHelper with "false" passed as the
                // fallback.
                showInTrackup = bool.Parse(xmlHelper.getElementValue(element, "ShowInTrackup", "false"));
                this.Height = FlyPlanStrip.Height - .15f;
                // For a position type other than the two handled here, the break ends the whole
                // loop, so no further lines are read.
                if (Position.type == Position.Types.LatitudeLongitude)
                {
                    descendants = element.Descendants("PointLatLong");
                }
                else if (Position.type == Position.Types.MidMeridian)
                {
                    descendants = element.Descendants("mmXY");
                }
                else
                {
                    break;
                }
                foreach (var item in descendants)
                {
                    split = item.Value.Split(separatingCharacters,
                                 StringSplitOptions.RemoveEmptyEntries);
                    point = Position.NormlizedToVector3(
                                 split[0],
                                 split[1]);
                    point.y = Height;
                    pointsMidToNor.Add(point);
                }
                // Color32 is a struct and is converted to Color on this call. Each Background
                // therefore keeps its own colour, even though the same color variable is reused on
                // every iteration.
                lines.Add(new Background(pointsMidToNor, color, showInTrackup));
            }	//foreach
        }	//LoadBackgroundFile

        public void LoadBackgrounds()
        {
            LoadBackgroundFile();
        }	//LoadBackgrounds

        /// <summary>
        /// Everything is drawn at Start, so it relies on LoadBackgrounds having filled lines before
        /// then. LineParent is hidden right after drawing.
        /// </summary>
        private void Start()
        {
            DrawGround();
            DrawLines(LineWidth);

            LineParent.SetActive(false);
        }	//Start

        private void Update()
        {
            // While a run is being selected, the ground's collider is disabled. It is enabled
            // again on the first frame after selection ends.
            if (RunSelectButtonScript.Instance.IsRunSelection)
            {
                groundObject.GetComponent<MeshCollider>().enabled = false;
            }
            else
            {
                groundObject.GetComponent<MeshCollider>().enabled = true;
            }

            // Recolours only when GroundColor changes, to avoid touching the material every frame (and
            // to keep the colour that the ground button or the colour picker set).
            if (GroundColor != appliedGroundColor)
            {
                appliedGroundColor = GroundColor;
                SetGroundColor(GroundColor);
            }
        }	//Update

        public void UpdateBackgroundLines()
        {
            foreach (VectorLine line in bgLines)
            {
                // The width follows the view mode: track-up uses PhotoLineWidthScale * 2, third
                // person uses TPLineWidthScale * 2, and any other mode uses the airspace line
                // width. The field LineWidth is overwritten by this choice.
                if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
                {
                    LineWidth = ConfigurationFilesLoader.TrackupView_Instance.PhotoLineWidthScale * 2.0f;
                }
                else if (ThirdPersonButtonScript.IsThirdPerson)
                {
                    LineWidth = ConfigurationFilesLoader.TrackupView_Instance.TPLineWidthScale * 2.0f;
                }
                else
                {
                    LineWidth = ConfigurationFilesLoader.AirspaceLoader_Instance.LineWidth;
                }
                // The width is clamped to 0.1..0.9. For example, a PhotoLineWidthScale of 0.6
                // gives 1.2, which becomes 0.9.
                line.lineWidth = Mathf.Clamp(LineWidth, 0.1f, 0.9f);
                line.Draw3D();
            }
        }	//UpdateBackgroundLines

        public void DelayUpdateBackgroundLines(float delay)
        {
            // Nothing is scheduled while LineParent is inactive. Start deactivates it, so calls
            // made before it is shown have no effect.
            if (!LineParent.activeSelf)
            {
                return;
            }
            StartCoroutine(DelayRoutine(() =>
            {
                UpdateBackgroundLines();
            }, delay));
        }	//DelayUpdateBackgroundLines

        private IEnumerator DelayRoutine(Action routine, float delay)
        {
            // WaitForSeconds uses scaled time, so the delay stretches or stops with
            // Time.timeScale.
            yield return new WaitForSeconds(delay);
            routine();
        }	//DelayRoutine

        public void RemoveAllLines()
        {
            // The LineManager is looked up by object name on each call. Both the segment lines and
            // the earth circle are handed to it.
            LineManager lineManager = GameObject.Find("LineManager").GetComponent<LineManager>();
            foreach (VectorLine line in bgLines)
            {
                lineManager.RemoveLine(line);
            }
            lineManager.RemoveLine(earthCircle);
        }	//RemoveAllLines

    }	//class BackgroundLoader
}	//namespace EvdaVan.MobileSnapSHOT
