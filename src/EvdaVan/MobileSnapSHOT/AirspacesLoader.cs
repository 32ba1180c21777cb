/*
 * Reads airspace definitions from an XML memory stream, builds one Airspace record per entry, and
 * then keeps their drawn lines and labels in step with the camera. LoadAirspaces fills the
 * airspaces list and point counts. Start then draws the lines, creates the labels and launches the
 * coroutines that refresh widths, colours and label scale whenever the camera distance or a tuning
 * value changes. LateUpdate saves each tuning value at the end of the frame, so the label
 * coroutine can compare against the previous frame. When there are too many points or airspaces,
 * chunk mode limits the per-change refresh to the airspaces in onAirspaces, which AddOnAirspace
 * and RemoveOnAirspace maintain by name.
 */
namespace EvdaVan.MobileSnapSHOT
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using System.Xml.Linq;
    using System;
    using System.Globalization;
    using Vectrosity;
    using System.Linq;
    using UnityEngine.UI;

    /// <summary>
    /// Airspace loader that load all airspaces in the initial Airspace XML data.
    /// </summary>
    public class AirspacesLoader : MonoBehaviour
    {
        public float LineWidth = 1.0f;
          public float RedAirspaceLineWidth = 2.0f;

        /// <summary>
        /// If camera is below this distance (in meters camera space), then the label
        /// should be reset so that the top and bottom labels appear the same.
        /// </summary>
        public float LowerUpperResetDistance = 10;

        public float LabelIcaoWidthScaler = 20f;
        public float Scale3D = 0.0001f;
        public float Scale3DMin = 0.0001f;
        public GameObject parent2DGameObject;
        public GameObject Info2DParent;
        public GameObject Line2DParent;
        public GameObject parent3DGameObject;
        private float prevScale3D;
        private float prevCamDist;
        public GameObject AirspaceInfoPrefab;
        public List<Airspace> airspaces = new List<Airspace>();
        public List<Airspace> onAirspaces = new List<Airspace>();
        public float airspaceRange = 20f;
        public bool backgroundVisible = true;
        public bool Is3D;
        public float Center2DScaleValue;
        public float Center2DScaler;
        private float prevCenter2DScaler;
        public float Center2DScalerMIN;
        public float Center2DScalerMAX;
        public bool IsResetLowerUpper;
        public float LabelScaleValue;
        public float LabelScaler;
        private float prevLabelScaler;
        public float LabelScalerMIN;
        public float LabelScalerMAX;
        public float LabelOffsetValue;
        public float LabelOffset;
        private float prevLabelOffset;
        public float LabelOffsetMIN;
        public float LabelOffsetMAX;
        public Vector3 LabelRotation;
        private Vector3 prevLabelRotation;
        public UIToggle Reset2DToggle;
        private bool prev2DToggle;
        public UIToggle Reset3DToggle;
        private bool prev3DToggle;
        public UISlider Scale3DSlider;
        public int Refreshes = 2;
        private bool firstUpdate = true;
        private string oldData = string.Empty;
        private int prevOnAirspaceCount;

        /// <summary>
        /// The total points count in the array of airspaces.
        /// </summary>
        public int TotalAirspacesPointCount;

        /// <summary>
        /// When the airspaces point count reaches 64000 or there are more than 30 airspaces, this flag is set.
        /// </summary>
        public bool IsChunkAirspace = false;
        private int currentIndex;
        private const int AirspacePointMAX = 64000;
        private const int AirspaceCountMAX = 30;

        private VectorLine AirspaceLine;
        public int updateCountByUdpThread;
        public int updateCountByGui;
        public bool IsForceUpdateAirspaces;
        private int updateTime;

        /// <summary>
        /// Convert the category and subcategory in the Airspace XML data to the airspace category and subcategory.
        /// - Controlled
        ///     - Class B
        ///     - Class C
        ///     - Class D
        ///     - Radar Zone
        ///     - Terminal Control Area
        ///     - Control Area
        /// - Restricted
        ///     - Restricted
        ///     - Military Alert
        ///     - Prohibited
        ///     - Alert
        ///     - Warning
        ///     - Unknown
        /// </summary>
        public void assignAirspaceCategoryAndSubcategory(string category, string subcategory, Airspace airspace)
        {
            // string.Compare is case-sensitive here. A category or subcategory that matches none
            // of the listed strings leaves the airspace's existing value unchanged.
            if (string.Compare(category, "Controlled") == 0)
            {
                airspace.category = Airspace.AirspaceCategories.Controlled;
            }
            else if (string.Compare(category, "Restricted") == 0)
            {
                airspace.category = Airspace.AirspaceCategories.Restricted;
            }

            // The subcategory is chosen from the set that belongs to the category just assigned.
            // For example, "Alert" only takes effect when the category is Restricted.
            if (airspace.category == Airspace.AirspaceCategories.Controlled)
            {
                if (string.Compare(subcategory, "Class B") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.ClassB;
                }
                else if (string.Compare(subcategory, "Class C") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.ClassC;
                }
                else if (string.Compare(subcategory, "Class D") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.ClassD;
                }
                else if (string.Compare(subcategory, "Radar Zone") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.RadarZone;
                }
                else if (string.Compare(subcategory, "Terminal Control Area") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.TerminalControlArea;
                }
                else if (string.Compare(subcategory, "Control Area") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.ControlArea;
                }
            }
            else if (airspace.category == Airspace.AirspaceCategories.Restricted)
            {
                if (string.Compare(subcategory, "Restricted") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.Restricted;
                }
                else if (string.Compare(subcategory, "Military Alert") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.MilitaryAlert;
                }
                else if (string.Compare(subcategory, "Prohibited") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.Prohibited;
                }
                else if (string.Compare(subcategory, "Alert") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.Alert;
                }
                else if (string.Compare(subcategory, "Warning") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.Warning;
                }
                else if (string.Compare(subcategory, "Unknown") == 0)
                {
                    airspace.subCategory = Airspace.subCategories.Unknown;
                }
            }
        }

        /// <summary>
        /// 1. Load airspace data from a XML stream (memory stream).
        /// 2. Parse Airspace XML data (config_files/Airspace) and add each airspace into a list.
        /// </summary>
        private void LoadAirspaceFile()
        {
            // Clear out any old points.
            TotalAirspacesPointCount = 0;

            // With no stream available, the method leaves the airspaces list as it is and stops.
            if (object.ReferenceEquals(ConfigurationFilesLoader.TcpFileRequester_Instance.AirspaceMemoryStream, null))
            {
                return;
            }
            
            // Rewinds the stream so the whole document is read, even if the stream was read
            // before.
            ConfigurationFilesLoader.TcpFileRequester_Instance.AirspaceMemoryStream.Seek(0, 0);

            Vector3 pointsMidToNor;
            char[] separatingCharacters = { ' ' };
            string[] parsedResult;
            string val = string.Empty;
            StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.AirspaceMemoryStream);
            string text = reader.ReadToEnd();
            // The raw text is stored for DemoManagerScript before the empty check, so an empty
            // document is stored as well.
            DemoManagerScript.DemoAirspaces = text;
            if (string.IsNullOrEmpty(text))
            {
                Debug.Log("Airspace MemoryStream is Empty!");
                return;
            }

            XElement xmlElement = XElement.Parse(text);
            var elements = xmlElement.Descendants("Airspace");
            foreach (var element in elements)
            {
                Airspace airspace = new Airspace();
                airspace.positions = new List<Vector3>();

                // Template
                airspace.template_nr = long.Parse(element.Element("template_nr").Value);
                airspace.back_nr = long.Parse(element.Element("back_nr").Value);
                airspace.template_name = element.Element("template_name").Value;

                // Airspace ICAO
                airspace.ICAO = element.Element("AirspaceICAO").Value;

                // Assign Category and Subcategory
                assignAirspaceCategoryAndSubcategory(
                    element.Element("Category").Value,
                    element.Element("SubCategory").Value, airspace);

                // Color
                airspace.color.r = (float)double.Parse(element.Element("ColorR").Value, CultureInfo.InvariantCulture);
                airspace.color.g = (float)double.Parse(element.Element("ColorG").Value, CultureInfo.InvariantCulture);
                airspace.color.b = (float)double.Parse(element.Element("ColorB").Value, CultureInfo.InvariantCulture);
                // When markerShown is blank, the marker is shown only for an ICAO that starts with
                // 'K'. For example, "KABC" gives true, while "CABC" or an empty ICAO gives false.
                val = element.Element("markerShown").Value;
                if (val != null && val != string.Empty)
                {
                    airspace.markerShown = bool.Parse(val);
                }
                else
                {
                    if (airspace.ICAO != string.Empty)
                    {
                        if (airspace.ICAO.Length > 0 && airspace.ICAO[0] == 'K')
                        {
                            airspace.markerShown = true;
                        }
                        else
                        {
                            airspace.markerShown = false;
                        }
                    }
                    else
                    {
                        airspace.markerShown = false;
                    }
                }

                // Lower limit
                airspace.minimumHeightInFeet = (float)double.Parse(element.Element("LLimit_ft").Value, CultureInfo.InvariantCulture);

                // Upper limit
                airspace.maximumHeightInFeet = (float)double.Parse(element.Element("ULimit_ft").Value, CultureInfo.InvariantCulture);

                // Convert normalized x, y (0.0 to 1.0) to Unity x, y coordinate and add it in the position array.
                IEnumerable<XElement> descendants = null;
                // The global position type decides which centre elements and point element names
                // are read. For any other type, the break ends the whole loop, so no further
                // airspaces are loaded.
                if (Position.type == Position.Types.LatitudeLongitude)
                {
                    // Store center of the airspace.
                    airspace.center = LatitudeLongitudePosition.NormlizedToUnity(
                        (float)double.Parse(element.Element("Center_Lat").Value, CultureInfo.InvariantCulture),
                        (float)double.Parse(element.Element("Center_Long").Value, CultureInfo.InvariantCulture));
                    descendants = element.Descendants("PointLatLong");
                }
                else if (Position.type == Position.Types.MidMeridian)
                {
                    // Store center of the airspace.
                    airspace.center = MidMeridianPosition.NormlizedToUnity(
                        int.Parse(element.Element("Center_X").Value),
                        int.Parse(element.Element("Center_Y").Value));

                    descendants = element.Descendants("mmXY");
                }
                else { break; }

                // The centre height is the midpoint of the limits in feet. For example, a 1000 ft
                // lower limit and a 5000 ft upper limit give y = 3000.
                airspace.center.y = (airspace.minimumHeightInFeet + airspace.maximumHeightInFeet) / 2;
                foreach (XElement descendant in descendants)
                {
                    // Each point element holds two space-separated values. Extra spaces are
                    // dropped by RemoveEmptyEntries, and only the first two tokens are used.
                    parsedResult = descendant.Value.Split(separatingCharacters,
                                 StringSplitOptions.RemoveEmptyEntries);
                    pointsMidToNor = Position.NormlizedToVector3(parsedResult[0],
                                 parsedResult[1]);
                    // Every outline point is placed at the flight-plan strip height, whatever the
                    // airspace limits are.
                    pointsMidToNor.y = FlyPlanStrip.Height;
                    airspace.positions.Add(pointsMidToNor);
                }
                
                airspace.displayAirspace();

                airspaces.Add(airspace);

                // Each airspace gets a contiguous range inside one combined point count. For
                // example, airspaces with 10 points and then 5 points get 0..9 and 10..14. An
                // airspace with no points ends up with EndIndex one below StartIndex.
                airspace.StartIndex = TotalAirspacesPointCount;
                TotalAirspacesPointCount += airspace.positions.Count;
                airspace.EndIndex = TotalAirspacesPointCount - 1;

            }   // Airspace

            // Chunk mode starts at 64000 total points or more than 30 airspaces. It later hides
            // the labels, adds colliders and restricts refreshes to onAirspaces.
            if (TotalAirspacesPointCount >= AirspacePointMAX || airspaces.Count > AirspaceCountMAX)
            {
                IsChunkAirspace = true;
            }
        }	//LoadAirspaceFile

        public void LoadAirspaces()
        {
            LoadAirspaceFile();
        }	//LoadAirspaces

        /// <summary>
        /// Every step below walks the airspaces list, so nothing is drawn unless loading filled
        /// that list before Start.
        /// </summary>
        private void Start()
        {
            // These values replace the inspector defaults for both widths.
            LineWidth = 0.35f;
            RedAirspaceLineWidth = 0.5f;

            // Destroy only takes effect at the end of the frame, so the colliders stay in place
            // until then.
            TurnOffMeshColliders();

            this.parent3DGameObject.transform.position =
                new Vector3(0, FlyPlanStrip.Height, 0);

            DrawVectorAirspaces();

            AddAirspaceLabels();

            StartCoroutine(UpdateAirspacesCoroutine());
            StartCoroutine(UpdateAirspaceLabelsCoroutine());

            // One full width and colour pass runs right away, so airspaces are correct before any
            // coroutine has reacted to a camera change.
            for (int i = 0; i < airspaces.Count; i++)
            {
                Airspace airspace = airspaces[i];

                airspace.UpdateAirspaceLineWidth();

                if (airspace.displayColor != airspace.prevColor)
                {
                    airspace.UpdateAirspaceColor();
                    airspace.prevColor = airspace.displayColor;
                }
            }
            StartCoroutine(waitForNextUpdate());
        }

        /// <summary>
        /// Runs after Update and after coroutines resumed with yield return null. The values saved
        /// here are the ones the label coroutine compares against on the next frame.
        /// </summary>
        private void LateUpdate()
        {
            prevScale3D = this.Scale3D;
            prevCamDist = ConfigurationFilesLoader.CameraController_Instance.VectorLineCamera.orthographicSize;
            prevCenter2DScaler = this.Center2DScaler;
            prevLabelOffset = this.LabelOffset;
            prevLabelScaler = this.LabelScaler;
            prevLabelRotation = this.LabelRotation;
        }	//LateUpdate

        /// <summary>
        /// Data is a comma-separated list of 1-based airspace numbers, in ascending order. Only
        /// those airspaces are marked as intersected. Identical data to the last call is ignored.
        /// </summary>
        public void processUpdatePacket(string header, string data)
        {
            try
            {
                // airspaces are the same as last update
                if (this.oldData == data)
                {
                    return;
                }

                char[] delimeterChars = { ',' };
                string[] indices = data.Split(delimeterChars,
                                              StringSplitOptions.RemoveEmptyEntries);

                int i;
                int L = 0;
                // Trace with 5 airspaces and data "2,4". Airspace 0 is set false and 1 is set
                // true. Then 2 is set false and 3 is set true. The tail loop sets 4 false. At most
                // airspaces.Count entries are read.
                for (int k = 0;
                     k < indices.Length && k < ConfigurationFilesLoader.AirspaceLoader_Instance.airspaces.Count;
                     k++)
                {
                    i = int.Parse(indices[k]) - 1;
                    for (; L < i && L < airspaces.Count; L++)
                    {
                        airspaces[L].intersected = false;
                    }
                    // A number that is zero, larger than the list or out of order throws. The
                    // exception is only logged, and oldData and the update counter stay unchanged.
                    airspaces[i].intersected = true;
                    L = i + 1;
                }
                for (; L < airspaces.Count; L++)
                {
                    airspaces[L].intersected = false;
                }

                // The counter wraps to 1 instead of overflowing past int.MaxValue.
                if (updateCountByUdpThread < int.MaxValue)
                {
                    updateCountByUdpThread++;
                }
                else
                {
                    updateCountByUdpThread = 1;
                }

                this.oldData = data;
                // This flag makes UpdateAirspacesCoroutine refresh on its next pass, even if the
                // camera has not moved.
                ConfigurationFilesLoader.AirspaceLoader_Instance.IsForceUpdateAirspaces = true;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Debug.LogError(e.StackTrace);
            }
        }

        /// <summary>
        /// Matches on the name of the airspace's line object. Only the first match has its label
        /// shown and is appended to onAirspaces.
        /// </summary>
        public void AddOnAirspace(string name)
        {
            for (int I = 0; I < airspaces.Count; I++)
            {
                Airspace airspace = airspaces[I];
                if (airspace.AirspacePoints.vectorObject.name.Equals(name))
                {
                    airspace.InfoObject.SetActive(true);
                    onAirspaces.Add(airspace);
                    return;
                }
            }
        }

        /// <summary>
        /// Removes only the first matching entry, then hides its label.
        /// </summary>
        public void RemoveOnAirspace(string name)
        {
            for (int I = 0; I < onAirspaces.Count; I++)
            {
                Airspace airspace = onAirspaces[I];
                if (airspace.AirspacePoints.vectorObject.name.Equals(name))
                {
                    if (airspace != null)
                    {
                        airspace.InfoObject.SetActive(false);
                        onAirspaces.RemoveAt(I);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Hack to work around bug - turn off colliders on airspaces so that if
        /// 2D view is showing airspaces then they won't hide 3D airspaces.
        /// Do it after air spaces are created.
        /// </summary>
        private void TurnOffMeshColliders()
        {
            // Three tags are handled the same way: every object found with the tag loses its
            // MeshCollider.
            GameObject[] objs;
            objs = GameObject.FindGameObjectsWithTag("TwoSidedMesh");
            foreach (GameObject obj2 in objs)
            {
                Destroy(obj2.GetComponent<MeshCollider>());
            }

            objs = GameObject.FindGameObjectsWithTag("TwoSidedTriangle");
            foreach (GameObject obj2 in objs)
            {
                Destroy(obj2.GetComponent<MeshCollider>());
            }

            objs = GameObject.FindGameObjectsWithTag("Corner");
            foreach (GameObject obj2 in objs)
            {
                Destroy(obj2.GetComponent<MeshCollider>());
            }
        }	//TurnOffMeshColliders

        private void AddAirspaceLabels()
        {
            for (int i = 0; i < airspaces.Count; i++)
            {
                Airspace airspace = airspaces[i];

                // Each airspace gets its own label instance, parented under Info2DParent and
                // filled from the airspace through its AirspaceInfoScript.
                airspace.InfoObject = Instantiate(AirspaceInfoPrefab,
                    Vector3.zero, Quaternion.identity) as GameObject;
                airspace.InfoObject.transform.parent = this.Info2DParent.transform;

                airspace.InfoScript = airspace.InfoObject.GetComponent(typeof(AirspaceInfoScript)) as AirspaceInfoScript;
                airspace.InfoScript.SetAirspaceInfo(airspace);

                // In chunk mode, labels start hidden. AddOnAirspace shows them one at a time.
                if (this.IsChunkAirspace)
                {
                    airspace.InfoObject.SetActive(false);
                }
            }
        }	//AddAirspaceLabels

        /// <summary>
        /// While GPS is active, the loop turns ObjectScaleScript.isScaling off for 2 seconds, on
        /// for 240 real-time seconds, and then off again. Otherwise it checks again every frame.
        /// </summary>
        private IEnumerator waitForNextUpdate()
        {
            for (;;)
            {
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive)
                {
                    ObjectScaleScript.isScaling = false;
                    yield return new WaitForSeconds(2.0f);

                    ObjectScaleScript.isScaling = true;
                    yield return new WaitForSecondsRealtime(240.0f);

                    ObjectScaleScript.isScaling = false;
                }
                yield return null;
            }
        }

        // Do this at a slow rate based on camera distance since it's a non-threaded process.
        public IEnumerator UpdateAirspacesCoroutine()
        {
            // Starting at 0 makes the first real camera distance count as a change, so a refresh
            // happens on the first pass.
            float prevCameraDistance = 0;
            for (;;)
            {
                float camDistance = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance();
                // The flag is read and cleared in one place, so a request made during a refresh is
                // kept for the next pass.
                bool forceUpdate = IsForceUpdateAirspaces;
                IsForceUpdateAirspaces = false;
                // In chunk mode, no refresh runs while isScaling is true. The pending change is
                // then picked up later, because prevCameraDistance and prevOnAirspaceCount are not
                // updated until a refresh starts.
                if (IsChunkAirspace &&
                   !ObjectScaleScript.isScaling)
                {
                    if (prevOnAirspaceCount != this.onAirspaces.Count ||
                       prevCameraDistance != camDistance ||
                       forceUpdate)
                    {
                        // onAirspaces is split in two halves that start one frame apart. For
                        // example, 5 entries give a first half of 0..2 and a second half of 2..5.
                        int prevSize = onAirspaces.Count;
                        int half = prevSize / 2;

                        int min1 = 0;
                        int max1 = half;

                        int min2 = half;
                        int max2 = prevSize;

                        StartCoroutine(UpdateAirspaceCourtine1(min1, max1));
                        yield return null;
                        StartCoroutine(UpdateAirspaceCourtine2(min2, max2));

                        prevOnAirspaceCount = onAirspaces.Count;
                        prevCameraDistance = camDistance;
                    }
                }
                else if (prevCameraDistance != camDistance ||
                        forceUpdate)
                {
                    // Outside chunk mode, every airspace is refreshed, one per frame. A full pass
                    // over N airspaces therefore takes N frames.
                    for (int i = 0; i < airspaces.Count; i++)
                    {
                        Airspace airspace = airspaces[i];

                        airspace.UpdateAirspaceLineWidth();

                        if (airspace.displayColor != airspace.prevColor)
                        {
                            airspace.UpdateAirspaceColor();
                            airspace.prevColor = airspace.displayColor;
                        }
                        yield return new WaitForEndOfFrame();
                    }
                    prevCameraDistance = camDistance;
                }

                yield return null;
            }
        }

        private IEnumerator UpdateAirspaceCourtine1(int min, int max)
        {
            // Each helper waits one frame before working, so the list can change between the split
            // and the loop.
            yield return null;
            for (int i = min; i < max; i++)
            {
                Airspace airspace = onAirspaces[i];

                airspace.UpdateAirspaceLineWidth();

                if (airspace.displayColor != airspace.prevColor)
                {
                    airspace.UpdateAirspaceColor();
                    airspace.prevColor = airspace.displayColor;
                }
            }
        }

        private IEnumerator UpdateAirspaceCourtine2(int min, int max)
        {
            yield return null;
            for (int i = min; i < max; i++)
            {
                // This bound check stops early if onAirspaces shrank after the split was computed.
                if (i < 0 || i >= onAirspaces.Count)
                {
                    break;
                }

                Airspace airspace = onAirspaces[i];

                airspace.UpdateAirspaceLineWidth();

                if (airspace.displayColor != airspace.prevColor)
                {
                    airspace.UpdateAirspaceColor();
                    airspace.prevColor = airspace.displayColor;
                }
            }
        }

        /// <summary>
        /// Performs the same width and colour refresh as the coroutines, but over all airspaces in
        /// a single call.
        /// </summary>
        private void UpdateAirspace()
        {
            for (int i = 0; i < airspaces.Count; i++)
            {
                Airspace airspace = airspaces[i];

                airspace.UpdateAirspaceLineWidth();

                if (airspace.displayColor != airspace.prevColor)
                {
                    airspace.UpdateAirspaceColor();
                    airspace.prevColor = airspace.displayColor;
                }
            }
        }	//UpdateAirspace

        // Do this at a slow rate based on camera distance since it's a non-threaded process
        private IEnumerator UpdateAirspaceLabelsCoroutine()
        {
            float prevCameraDistance = 0;
            for (;;)
            {
                float camDistance = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance();
                // Labels are recomputed only when the camera distance or one of the label tuning
                // values differs from its previous value.
                if (prevCameraDistance != camDistance ||
                  this.prevCenter2DScaler != this.Center2DScaler ||
                  this.prevLabelOffset != this.LabelOffset ||
                  this.prevLabelScaler != this.LabelScaler ||
                  this.prevLabelRotation != this.LabelRotation)
                {
                    // Make the Info flip when camera moves between the 0 lower/upper
                    // altitide text.
                    if (camDistance < LowerUpperResetDistance)
                    {
                        IsResetLowerUpper = true;
                    }
                    else
                    {
                        IsResetLowerUpper = false;
                    }

                    // Each value scales linearly with camera distance and is then clamped. For
                    // example, a distance of 100 with a LabelScaler of 0.02, MIN 0.5 and MAX 3
                    // gives 2.
                    this.Center2DScaleValue =
                      Mathf.Clamp(camDistance * this.Center2DScaler, this.Center2DScalerMIN, this.Center2DScalerMAX);

                    this.LabelScaleValue =
                      Mathf.Clamp(camDistance * this.LabelScaler, this.LabelScalerMIN, this.LabelScalerMAX);

                    this.LabelOffsetValue =
                      Mathf.Clamp(camDistance * this.LabelOffset, this.LabelOffsetMIN, this.LabelOffsetMAX);

                    for (int i = 0; i < airspaces.Count; i++)
                    {
                        Airspace airspace = airspaces[i];

                        airspace.InfoScript.UpdateICAOLabel();
                        airspace.InfoScript.UpdateLowerUpperLimitLabel();

                        airspace.InfoScript.UpdateCenter2D();
                    }

                    // The distance is read again here instead of reusing camDistance.
                    prevCameraDistance = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance();
                }
                yield return null;
            }

        }	//UpdateAirspaceLabelsCoroutine

        private void DrawVectorAirspaces()
        {
            for (int i = 0; i < airspaces.Count; i++)
            {
                Airspace airspace = airspaces[i];
                airspace.DrawVectorAirspace();

                // Colliders are added only in chunk mode.
                if (IsChunkAirspace)
                {
                    airspace.SetAirspaceCollider();
                }
            }
        }	//DrawVectorAirspaces

        /// <summary>
        /// Toggle the 2D display of every airspace based on the
        /// "Reset 2D Airspaces" UI toggle value.
        /// </summary>
        public void ToggleAirspace2DDisplay()
        {
            for (int i = 0; i < airspaces.Count; i++)
            {
                airspaces[i].ToggleAirspace2DDisplay(this.Reset2DToggle.value);
            }
        }	//ToggleAirspace2DDisplay

        /// <summary>
        /// Update 3D airspace scale based on given value(UI) from the Settings menu.
        /// Airspace heights can be adjusted from the UI with a range
        /// </summary>
        public void Set3DAirspaceScale()
        {
            // The slider value is taken from its label text and parsed with float.Parse. Values
            // below Scale3DMin are raised to Scale3DMin.
            float val = float.Parse(this.Scale3DSlider.GetComponent<MenuSliderScript>().ValueLabel.text);
            if (val < Scale3DMin)
            {
                Scale3D = Scale3DMin;
            }
            else
            {
                Scale3D = val;
            }
        }	//Set3DAirspaceScale

        public void TurnOffAirspaces()
        {
            // The active states of both parents are saved before both are hidden.
            this.prev2DToggle = this.parent2DGameObject.activeSelf;
            this.prev3DToggle = this.parent3DGameObject.activeSelf;

            parent2DGameObject.SetActive(false);
            parent3DGameObject.SetActive(false);
        }	//TurnOffAirspaces

        public void RestoreAirspaces()
        {
            // Only the 2D parent is reactivated, and only when at least one airspace was loaded.
            if (airspaces.Count > 0)
            {
                parent2DGameObject.SetActive(true);
            }
        }	//RestoreAirspaces

    }	//class AirspacesLoader

}	//namespace EvdaVan.MobileSnapSHOT
