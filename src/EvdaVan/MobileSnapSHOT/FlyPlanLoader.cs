/*
 * Loads a flight plan and its photo lists from memory streams held by
 * ConfigurationFilesLoader.TcpFileRequester_Instance, builds FlyPlanStrip and
 * FlightPlanPhotoPosition objects, and passes them to three SubFlightPlan objects, one per leg id
 * 1 to 3, which draw them. LoadFlyPlanFiles reads strips first, since the average strip height
 * they set becomes the y of every photo read after them. Files the server updates later go in two
 * steps: a Retrieve method fetches when the server and client counters differ and sets an Updated
 * flag, then a Load method parses the data while holding a BeingAccessed flag claimed under a
 * lock. UDP trigger packets append photos live and record gaps in their counter for missed-photo
 * requests.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine.SceneManagement;
using System.IO;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// A Unity component whose state is mostly public fields that other scripts read and write.
    /// Many methods here reach the loader through ConfigurationFilesLoader.FlyPlanLoader_Instance
    /// rather than through this, so their effect lands on whichever loader that property holds.
    /// Unity calls Awake, Start, Update and LateUpdate; everything else is driven by other scripts
    /// and by the request flags declared below.
    /// </summary>
    public class FlyPlanLoader : MonoBehaviour
    {
        /// <summary>
        /// Static, so shared by every loader. LoadFlyPlanFiles fills boolRecord and camMidasRecord
        /// from their own files, and boolRecord.photoTicksShow and boolRecord.chaining steer what
        /// Update draws.
        /// </summary>
        public static boolean_record boolRecord = new boolean_record();
        public static cam_MIDAS_record camMidasRecord = new cam_MIDAS_record();
        /// <summary>
        /// is_PSU_job is read from the flight plan XML in LoadFlyplanXmlFile, with False used when
        /// the element is not given.
        /// </summary>
        public static global_boolean_record globBoolRecord = new global_boolean_record();
        /// <summary>
        /// Set to true by loadSubflightPlan once its line loop has run at least once; nothing in
        /// this class clears it again.
        /// </summary>
        public static bool adjustLineFinish = false;

        /********************
	 * Sequence Planner
	 ********************/
        public int plannedPhotoMAX = 2000;
        /// <summary>
        /// delayPhotoTicks sets this back to true one second after Start, just before it toggles
        /// the photo position display.
        /// </summary>
        public bool IsResetTicks = true;

        /// <summary>
        /// Leg id 1, 2 and 3 map to SubFlightPlan1, SubFlightPlan2 and SubFlightPlan3 in every
        /// dispatch below; other leg ids get null back or are ignored.
        /// </summary>
        public SubFlightPlan SubFlightPlan1;
        public SubFlightPlan SubFlightPlan2;
        public SubFlightPlan SubFlightPlan3;

        /// <summary>
        /// Parent of temporary photo objects; DisableTempPhotos deactivates it and ResetTempPhotos
        /// destroys all its children.
        /// </summary>
        public GameObject TempPhotoParent;
        public GameObject EndPointPrefab;

        /// <summary>
        /// FlightPlanSize and the three fields after it are written by computeCenterPosition.
        /// FlightPlanSize is the squared length of the bounding box diagonal, not the length
        /// itself.
        /// </summary>
        public float FlightPlanSize;
        public float FlightPlanWidth;
        public float FlightPlanLength;
        /// <summary>
        /// Set to the larger of FlightPlanWidth and FlightPlanLength by computeCenterPosition.
        /// </summary>
        public float DefaultCameraHeight;
        /// <summary>
        /// Holds the markers of photoTakenPositions and is what leg id 0 returns from
        /// GetSubFlightPlanUpdatedPhotosParent; Update hides it while the camera is in trackup
        /// view.
        /// </summary>
        public GameObject parentTakenPhotosGameObject;
        /// <summary>
        /// Parent of the update X markers; RemoveTrackupPhotosXs destroys all of its children and
        /// empties photoUpdatedXPositions.
        /// </summary>
        public GameObject parentUpdatedPhotoXsGameObject;

        /// <summary>
        /// Keyed by FlyPlanStrip.dictionaryKey as built in LoadFlyplanXmlFile. It is filled there
        /// but not cleared there, so a reload overwrites matching keys and keeps all others.
        /// </summary>
        public Dictionary<string, FlyPlanStrip> stripDictionary = new Dictionary<string, FlyPlanStrip>();
        /// <summary>
        /// Holds strips in the order the Run elements appear in the XML. The four-argument
        /// GetStripByID scans it forward from an index the caller keeps, so loadSubflightPlan
        /// depends on this order.
        /// </summary>
        public List<FlyPlanStrip> strips = new List<FlyPlanStrip>();

        /// <summary>
        /// UpdateChainingLinePoints draws the chaining line along this strip and stores the
        /// selected strip here when it is null.
        /// </summary>
        [SerializeField]
        public NextRunInChain nextRunInChain = new NextRunInChain();

        /// <summary>
        /// hasMslData is set when any additional-info line with a valid MSL value matches a planned
        /// photo in LoadFlyplanPhotoPositionsAdditionalInfo.
        /// </summary>
        [SerializeField]
        public SelectedRun selectedRun = new SelectedRun();

        /// <summary>
        /// Size of the window of update photos that are drawn: Update keeps UpdateIndexMin at least
        /// UpdateIndexMax - (UpdatePhotoMAX + 1), and RemoveOverflowPhotos destroys marker objects
        /// beyond this count.
        /// </summary>
        public int UpdatePhotoMAX = 10000;
        /// <summary>
        /// Inclusive start of the update-photo window; processUdpPacket resets it to 0 and the
        /// clamp in Update raises it again. UpdateIndexMax is the exclusive end, set to
        /// photoUpdatePositions.Count every frame.
        /// </summary>
        public int UpdateIndexMin;
        public int UpdateIndexMax;
        /// <summary>
        /// Planned photos in file order. The list index is what
        /// LoadFlyplanPhotoPositionsAdditionalInfo addresses, and DrawPhotoTest reads strip first
        /// and last photo indices against this list.
        /// </summary>
        public List<FlightPlanPhotoPosition> photoPositions = new List<FlightPlanPhotoPosition>();
        /// <summary>
        /// Photos taken in earlier sessions; DrawTakenPhotos gives each an inactive point marker
        /// when the list is loaded.
        /// </summary>
        public List<FlightPlanPhotoPosition> photoTakenPositions = new List<FlightPlanPhotoPosition>();
        public List<FlightPlanPhotoPosition> photoFlaggedPositions = new List<FlightPlanPhotoPosition>();
        /// <summary>
        /// Photos from the session file, from live trigger packets and from missed-photo replies.
        /// Each entry's updateStatus, Old, LastRun or Current, decides how it is shown.
        /// </summary>
        public List<FlightPlanPhotoPosition> photoUpdatePositions = new List<FlightPlanPhotoPosition>();
        public List<FlightPlanPhotoPosition> photoTempPositions = new List<FlightPlanPhotoPosition>();
        public List<FlightPlanPhotoPosition> photoUpdatedXPositions = new List<FlightPlanPhotoPosition>();
        /// <summary>
        /// Strips whose XML marks them as single_foto_strip; LoadFlyplanXmlFile appends to it
        /// without clearing it first.
        /// </summary>
        public List<FlyPlanStrip> singleShotStrips = new List<FlyPlanStrip>();

        // Lidar lines
        public List<VectorLine> lidarLines = new List<VectorLine>();
        /// <summary>
        /// Update draws a lidar line for the last entry when IsAddRunAttempt is set, so an attempt
        /// must be added here before that flag is raised.
        /// </summary>
        public List<RunAttempt> runAttempts = new List<RunAttempt>();

        /// <summary>
        /// Filled only in MidMeridian mode, with the start and last points of each run as parsed
        /// integers.
        /// </summary>
        public List<MMStrip> mmStrips = new List<MMStrip>();

        /// <summary>
        /// Photos added during the current run by UpdateOnRunPhotos. The same objects are also
        /// entries of photoUpdatePositions, so a status change made through either list shows in
        /// both.
        /// </summary>
        private List<FlightPlanPhotoPosition> runPhotos = new List<FlightPlanPhotoPosition>();

        public metarec metaRecord = new metarec();
        public confnav_record confNavRecord = new confnav_record();
        public MobileServer_record MobileServer = new MobileServer_record();
        public confcam_record confCamRecord = new confcam_record();
        public triggering_record triggeringRecord = new triggering_record();
        /// <summary>
        /// Loaded at startup by LoadFlyPlanFiles and again by RetriveColorSettingFile whenever the
        /// server counter has moved.
        /// </summary>
        public ColorSettings colorSettings = new ColorSettings();
        /// <summary>
        /// One-based positions in photoUpdatePositions of the first and last photo of the last run,
        /// or -1 when the server file is empty; updateStatusOfPhotoUpdateList subtracts 1 from each
        /// before indexing.
        /// </summary>
        public int LastRunPhotoStartIndex = -1;
        public int LastRunPhotoEndIndex = -1;

        public List<FlyPlanStrip> BlueLegs = new List<FlyPlanStrip>();
        public List<FlyPlanStrip> RedLegs = new List<FlyPlanStrip>();
        public List<FlyPlanStrip> BlackLegs = new List<FlyPlanStrip>();

        //FlightPlanObject
        [SerializeField] private float fpSize;

        /// <summary>
        /// Restarted at the top of Update and stopped at its end, so it measures one frame's Update
        /// body.
        /// </summary>
        private System.Diagnostics.Stopwatch watch;
        private Vector3 _flightPlanCenterPos;
        private GameObject _flightPlanCenterObject;
        /// <summary>
        /// Target position that UpdateFlightPlanObject eases the center object toward; written by
        /// SetFlightPlanObjectPosition, SetFlightPlanObjectOffset and ResetFlightPlanObject.
        /// </summary>
        private Vector3 _flightPlanObjectToPos;
        /// <summary>
        /// Corner with the smallest x and largest z of all strip endpoints; FlightPlanBottomRight
        /// has the largest x and smallest z. Both use FlyPlanStrip.Height as their y.
        /// </summary>
        public Vector3 FlightPlanTopLeft;
        public Vector3 FlightPlanBottomRight;

        /// <summary>
        /// Multiplied by Time.deltaTime to give the Lerp fraction. Vector3.Lerp clamps the fraction
        /// to 1, so at 100 any frame longer than 0.01 s puts the object straight onto its target.
        /// </summary>
        public float FPODamping = 100f;

        public GameObject StripNumberPrefab;

        // SafeZone
        public float FlightStripSmooth = 20f;

        public bool ResetAltitude = true;

        // Chaining
        public GameObject Preselect_SeqNumberPrefab;

        public GameObject SingleshotPrefab;
        public GameObject SafeZonePrefab;
        public GameObject Taken2Prefab;
        /// <summary>
        /// Created in Start with two zero points; SetPreselectStrips hides it and
        /// EnableStripSeqNumbers shows or hides it together with the sequence numbers.
        /// </summary>
        public VectorLine PreselectLine;
        /// <summary>
        /// Scales the strip direction on x and z to inset both ends of the chaining line; see
        /// UpdateChainingLinePoints for a worked case.
        /// </summary>
        public float PreselectLineScaler;
        /// <summary>
        /// Created in Start by DrawChainingLine. Update reads its active flag whenever chaining is
        /// on, so it has to exist before the first Update.
        /// </summary>
        private VectorLine ChainingLine;
        public float ChainingTextureScale = 1f;
        /// <summary>
        /// Consumed by LateUpdate, which clears it and redraws the chaining line only if a run has
        /// started.
        /// </summary>
        public bool IsUpdateChainingLine;
        /// <summary>
        /// Set by processUdpPacket after a new trigger; Update consumes it with one call to
        /// UpdateOnRunPhotos.
        /// </summary>
        public bool IsUpdatePhotos;
        /// <summary>
        /// Update clears this only after drawing a lidar line, which it does only while photo ticks
        /// are hidden; until then the request stays pending.
        /// </summary>
        public bool IsAddRunAttempt;
        public Material LineMaterial;
        public Material OutLineMaterial;
        public Material DashedMaterial;

        public Material WhiteMaterial;
        public Material RedMaterial;

        public Material BlueMaterial;
        public Material GreenMaterial;
        public Material PinkBoxMaterial;
        public Material DotMaterial;

        public GameObject EndPointBlue_Prefab;
        public GameObject EndPointRed_Prefab;
        public GameObject EndPointBlack_Prefab;

        public Material EndPointBlueMaterial;
        public Material EndPointRedMaterial;
        public Material EndPointBlackMaterial;
        public Material EndPointOnMaterial;
        public Material EndPointOnRedMaterial;
        public Material EndPointOnBlackMaterial;
        public Material BlueLine;
        public Material RedLine;
        public Material BlackLine;
        public Material CyanLine;
        public Material OrangeLine;
        public Material GreyLine;
        public Material GreenLine;

        public GameObject VectorLinePrefab;
        public GameObject ParentObjectPrefab;
        public int PrevLineSelected;
        public GameObject AdjustLineButtonPrefab;

        public Vector3 StartEndOffset = Vector3.zero;
        public float PhotoHeightOffset = 0.001f;
        public Vector3 LegTopOffset = new Vector3(0f, 0f, 0f);
        public Vector3 LegMidOffset = new Vector3(0f, -0.01f, 0f);
        public Vector3 LegBottomOffset = new Vector3(0f, -0.02f, 0f);
        public Vector3 StripShadowOffset = new Vector3(0f, -0.03f, 0f);
        /// <summary>
        /// LateUpdate compares this and PhotoLineWidth with the last values it applied and redraws
        /// strips or planned photos on any change.
        /// </summary>
        public float StripLineWidth = 1f;
        public float PhotoLineWidth = 1f;
        public bool IsPhotoTest = true;
        public float PhotoTestCount = 1f;
        private float prevPhotoTestCount;

        private LineManager lineManager;
        /// <summary>
        /// While true, Update calls SetPreselectStrips every frame; nothing in this class clears
        /// it.
        /// </summary>
        public bool IsProcessPreselect;

        /// <summary>
        /// Set to true in Start and to false by waitStartStuff five seconds after that coroutine
        /// starts.
        /// </summary>
        private bool isStartupScale = true;

        // Strips variables
        public float FPSize { get { return fpSize; } }

        public Vector3 FlightPlanCenterPos
        {
            get
            {
                return _flightPlanCenterPos;
            }
        }

        public GameObject FlightPlanCenterObject
        {
            get
            {
                return _flightPlanCenterObject;
            }
        }

        /// <summary>
        /// Finds the scene object named Flight Plan Object and moves it to the computed center.
        /// computeCenterPosition needs strips, so LoadFlyPlanFiles calls this last. GameObject.Find
        /// returns null when no such active object exists, and the next line would then throw.
        /// </summary>
        public void InitCenterObject()
        {
            _flightPlanCenterObject = GameObject.Find("Flight Plan Object");
            _flightPlanCenterObject.transform.position = computeCenterPosition();
        }

        /// <summary>
        /// computes a average center position based on strips' starting and ending points
        /// </summary>
        /// <returns></returns>
        public Vector3 computeCenterPosition()
        {
            // Sums the start and end point of every strip and divides by their count, so the
            // center is the mean of the endpoints, which can differ from the middle of the
            // bounding box. For example, strips (2,1)-(12,1) and (2,5)-(12,5) in x,z give a mean
            // of (7,3), bounds x 2 to 12 and z 1 to 5, width 10, length 4, FlightPlanSize 116 and
            // DefaultCameraHeight 10.
            Vector3 flight_plan_central_position = new Vector3(0, 0, 0);

            int number_of_position = 0;

            // The bounds start at 0 and are reseeded from the current strip's start point whenever
            // minX is exactly 0, which is the case on the first strip.
            float minX = 0.0F;
            float maxX = 0.0F;
            float minZ = 0.0F;
            float maxZ = 0.0F;

            for (int j = 0; j < strips.Count; j++)
            {
                if (minX == 0.0F)
                {
                    minX = strips[j].startPosition.x;
                    maxX = strips[j].startPosition.x;
                    minZ = strips[j].startPosition.z;
                    maxZ = strips[j].startPosition.z;
                }

                // Each axis tests below-min first and above-max second; once seeded, a value can
                // move at most one of the two, so the else is enough.
                if (strips[j].startPosition.x < minX)
                {
                    minX = strips[j].startPosition.x;
                }
                else if (strips[j].startPosition.x > maxX)
                {
                    maxX = strips[j].startPosition.x;
                }

                if (strips[j].startPosition.z < minZ)
                {
                    minZ = strips[j].startPosition.z;
                }
                else if (strips[j].startPosition.z > maxZ)
                {
                    maxZ = strips[j].startPosition.z;
                }

                // End points widen the same bounds as start points, so the direction in which a
                // strip is flown does not change the box.
                if (strips[j].endPosition.x < minX)
                {
                    minX = strips[j].endPosition.x;
                }
                else if (strips[j].endPosition.x > maxX)
                {
                    maxX = strips[j].endPosition.x;
                }

                if (strips[j].endPosition.z < minZ)
                {
                    minZ = strips[j].endPosition.z;
                }
                else if (strips[j].endPosition.z > maxZ)
                {
                    maxZ = strips[j].endPosition.z;
                }

                flight_plan_central_position += strips[j].startPosition;
                number_of_position++;
                flight_plan_central_position += strips[j].endPosition;
                number_of_position++;
            }

            // With no strips the count stays 0, the division is skipped and the center comes out
            // as (0, Height, 0) with all bounds 0.
            if (number_of_position != 0)
            {
                flight_plan_central_position /= number_of_position;
            }

            // The y of both corners and of the center is the shared average strip height, so the
            // box lies flat.
            FlightPlanTopLeft = new Vector3(minX, FlyPlanStrip.Height, maxZ);
            FlightPlanBottomRight = new Vector3(maxX, FlyPlanStrip.Height, minZ);
            FlightPlanSize = (FlightPlanTopLeft - FlightPlanBottomRight).sqrMagnitude;
            _flightPlanCenterPos = new Vector3(flight_plan_central_position.x, FlyPlanStrip.Height, flight_plan_central_position.z);
            FlightPlanWidth = Mathf.Abs(maxX - minX);
            FlightPlanLength = Mathf.Abs(maxZ - minZ);

            // Takes the larger of the two horizontal extents as the default camera height.
            DefaultCameraHeight = FlightPlanWidth;
            if (FlightPlanLength > FlightPlanWidth)
            {
                DefaultCameraHeight = FlightPlanLength;
            }

            return _flightPlanCenterPos;
        }

        // Demo & Normal Mode
        private void LoadFlyplanPhotoPositionsAdditionalInfo()
        {
            // Each line is index,validMsl,msl. A missing stream leaves the MSL fields of
            // photoPositions as they were; an empty one only logs.
            if (object.ReferenceEquals(
                ConfigurationFilesLoader.TcpFileRequester_Instance.
                    PhotoPositionAdditionalInfoMemoryStream, null))
            {
                return;
            }

            // The stream is rewound before reading; the StreamReader is not disposed, so the
            // memory stream itself stays open for later use.
            ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoPositionAdditionalInfoMemoryStream.Seek(0,
                SeekOrigin.Begin);
            StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.
                PhotoPositionAdditionalInfoMemoryStream);
            string fileContents = reader.ReadToEnd();

            DemoManagerScript.DemoPhotos = fileContents;

            if (string.IsNullOrEmpty(fileContents))
            {
                Debug.Log("Flight Plan Photo Positions Additional Info MemoryStream is Empty!");
                return;
            }

            // Splitting on all three line-ending forms with RemoveEmptyEntries drops blank lines,
            // so every line reaching the loop is non-empty.
            string[] LinesOfdata = fileContents.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            char[] seperator = { ',' };

            {
                for (int i = 0; i < LinesOfdata.Length; i++)
                {
                    if (LinesOfdata[i].Length > 0)
                    {
                        string[] data = LinesOfdata[i].Split(seperator, StringSplitOptions.RemoveEmptyEntries);

                        // int.Parse and bool.Parse throw on a malformed line, which ends this
                        // method; entries already updated keep their values and the exception
                        // reaches the catch in LoadFlyPlanFiles.
                        int index = int.Parse(data[0]);
                        bool valid_msl = bool.Parse(data[1]);
                        // Parsed as double with the invariant culture, so a dot is the decimal
                        // separator whatever the device locale, then narrowed to float.
                        float msl = (float)double.Parse(data[2], CultureInfo.InvariantCulture);

                        // The first field is a position in photoPositions, not a photo id; index 0
                        // and indices past the end are skipped. For example, 5,True,123.4 sets
                        // photoPositions[5] to msl 123.4 with validMsl true and marks the selected
                        // run as having MSL data.
                        if (index > 0 && index < photoPositions.Count)
                        {
                            photoPositions[index].validMsl = valid_msl;
                            photoPositions[index].msl = msl;
                            if (valid_msl)
                            {
                                // Set on the instance held by ConfigurationFilesLoader, and only
                                // ever to true in this method.
                                ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.hasMslData = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses id,first,second into a planned-photo object: the two coordinate strings go to
        /// Position.NormlizedToVector3 and are also kept as a MidMeridianPosition. With fewer than
        /// three fields only y is set and everything else keeps its defaults.
        /// </summary>
        public FlightPlanPhotoPosition readFlyPlanPhotoPositions(string inputString)
        {
            FlightPlanPhotoPosition flyplanPhotoPosition = new FlightPlanPhotoPosition();
            char[] seperator = { ',' };

            string[] strings = inputString.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            if (strings.Length >= 3)
            {
                flyplanPhotoPosition.id = int.Parse(strings[0]);
                flyplanPhotoPosition.idServerAssigned = flyplanPhotoPosition.id;
                flyplanPhotoPosition.position = Position.NormlizedToVector3(strings[1], strings[2]);
                flyplanPhotoPosition.mm_position = MidMeridianPosition.ParseStrings(strings[1], strings[2]);
            }
            // y is the average strip height, so LoadFlyplanXmlFile must already have run for
            // photos to sit on the strips.
            flyplanPhotoPosition.position.y = FlyPlanStrip.Height;

            return flyplanPhotoPosition;
        }

        /// <summary>
        /// Rebuilds photoPositions from the planned-photo stream, one id,coordinate,coordinate line
        /// per photo, then applies the MSL file on top. The list is replaced first, so a missing or
        /// empty stream leaves it empty.
        /// </summary>
        private void LoadFlyplanPhotoPositions()
        {
            photoPositions = new List<FlightPlanPhotoPosition>();
            if (object.ReferenceEquals(
                ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoPositionMemoryStream, null))
            {
                return;
            }

            ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoPositionMemoryStream.Seek(0, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoPositionMemoryStream);
            string fileContents = reader.ReadToEnd();

            // Keeps the raw text for demo mode.
            DemoManagerScript.DemoPhotos = fileContents;

            if (string.IsNullOrEmpty(fileContents))
            {
                Debug.Log("Flight Plan Photo Positions MemoryStream is Empty!");
                return;
            }

            string[] LinesOfdata = fileContents.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);

            // Too many planned photos to handle: show the warning scene.
            if (LinesOfdata.Length >= 100000)
            {
                // LoadScene does not interrupt this method; parsing continues below and the scene
                // change happens afterwards.
                SceneManager.LoadScene("Warning Scene");
            }

            for (int i = 0; i < LinesOfdata.Length; i++)
            {
                if (LinesOfdata[i].Length > 0)
                {
                    FlightPlanPhotoPosition flyplanPhotoPosition = readFlyPlanPhotoPositions(LinesOfdata[i]);

                    flyplanPhotoPosition.position.y = FlyPlanStrip.Height;
                    flyplanPhotoPosition.type = FlightPlanPhotoPosition.Type.Index;
                    flyplanPhotoPosition.flagged = false;

                    // Whether an entry is kept is decided by FlightPlanPhotoPosition.Equals
                    // against Vector3.zero; a dropped line shifts every later photo down one list
                    // index.
                    if (!flyplanPhotoPosition.Equals(Vector3.zero))
                    {
                        photoPositions.Add(flyplanPhotoPosition);
                    }
                }
            }

            // Has to follow the loop, because the MSL lines address photoPositions by list index.
            LoadFlyplanPhotoPositionsAdditionalInfo();
        }

        /// <summary>
        /// Rebuilds photoTakenPositions from the taken-photo stream, marking each entry Taken and
        /// unflagged, publishes the list to GlobalVariables and creates its markers.
        /// </summary>
        private void LoadFlyplanPhotoTakenPositions()
        {
            photoTakenPositions = new List<FlightPlanPhotoPosition>();
            if (object.ReferenceEquals(
                ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoTakenMemoryStream, null))
            {
                return;
            }

            ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoTakenMemoryStream.Seek(0, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoTakenMemoryStream);
            string fileContents = reader.ReadToEnd();

            if (string.IsNullOrEmpty(fileContents))
            {
                Debug.Log("Flight Plan Take Photos MemoryStream is Empty!");
                return;
            }

            // StringSplitOptions.None keeps the empty pieces left by line breaks; the Length check
            // in the loop skips them.
            string[] LinesOfdata = fileContents.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);

            for (int i = 0; i < LinesOfdata.Length; i++)
            {
                if (LinesOfdata[i].Length > 0)
                {
                    FlightPlanPhotoPosition flyplanPhotoPosition = readFlyPlanPhotoPositions(LinesOfdata[i]);

                    flyplanPhotoPosition.position.y = FlyPlanStrip.Height;
                    flyplanPhotoPosition.type = FlightPlanPhotoPosition.Type.Taken;
                    flyplanPhotoPosition.flagged = false;
                    photoTakenPositions.Add(flyplanPhotoPosition);
                }
            }

            // GlobalVariables receives a reference to this list, so later changes to its entries
            // show there too; a reload assigns a new list here and publishes that one.
            GlobalVariables.photoTakenPositions = photoTakenPositions;
            // Markers are created inactive; EnableTakenPhotoBoxes shows them.
            DrawTakenPhotos();
        }

        /// <summary>
        /// Reads start,end from the first line of the last-run stream. A missing stream leaves both
        /// values as they were; an empty one sets both to -1. A first line with fewer than two
        /// fields throws, which both callers catch.
        /// </summary>
        private void LoadLastRunPhotoIndices()
        {
            if (object.ReferenceEquals(
                ConfigurationFilesLoader.TcpFileRequester_Instance.LastRunPhotoIndicesMemoryStream, null))
            {
                return;
            }

            ConfigurationFilesLoader.TcpFileRequester_Instance.LastRunPhotoIndicesMemoryStream.Seek(0, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.LastRunPhotoIndicesMemoryStream);
            string fileContents = reader.ReadToEnd();

            if (string.IsNullOrEmpty(fileContents))
            {
                Debug.Log("Last Run Photo Indices MemoryStream is Empty!");
                LastRunPhotoStartIndex = -1;
                LastRunPhotoEndIndex = -1;
                return;
            }

            string[] LinesOfdata = fileContents.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);

            // Only the first line is used; any later lines are ignored.
            if (LinesOfdata[0].Length > 0)
            {
                string[] data = LinesOfdata[0].Split(new string[] { "," }, StringSplitOptions.None);
                LastRunPhotoStartIndex = int.Parse(data[0]);
                LastRunPhotoEndIndex = int.Parse(data[1]);

                Debug.Log("LoadLastRunPhotoIndices(): LastRunPhotoStartIndex: " + LastRunPhotoStartIndex
                    + " LastRunPhotoEndIndex: " + LastRunPhotoEndIndex);
            }
        }

        /// <summary>
        /// Rebuilds photoUpdatePositions from this session's taken photos, each line
        /// id,coordinate,coordinate,flagged. Every entry starts as LastRun and
        /// updateStatusOfPhotoUpdateList then reclassifies them, which needs LastRunPhotoStartIndex
        /// and LastRunPhotoEndIndex loaded beforehand.
        /// </summary>
        private void LoadFlyplanPhotoUpdatePositions()
        {
            photoUpdatePositions = new List<FlightPlanPhotoPosition>();
            if (object.ReferenceEquals(
                ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoTakenInThisSessionMemoryStream, null))
            {
                return;
            }

            ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoTakenInThisSessionMemoryStream.Seek(0, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.
                PhotoTakenInThisSessionMemoryStream);
            string fileContents = reader.ReadToEnd();

            if (string.IsNullOrEmpty(fileContents))
            {
                Debug.Log("Flight Plan Take Photos In This Session MemoryStream is Empty!");
                return;
            }

            string[] LinesOfdata = fileContents.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);

            for (int i = 0; i < LinesOfdata.Length; i++)
            {
                if (LinesOfdata[i].Length > 0)
                {
                    // Splitting also on Environment.NewLine removes any line break the first split
                    // left inside a line; the fourth field must parse as a bool or the whole load
                    // stops.
                    string[] data = LinesOfdata[i].Split(new string[] { ",", Environment.NewLine }, StringSplitOptions.None);

                    FlightPlanPhotoPosition flyplanPhotoPosition = new FlightPlanPhotoPosition();
                    flyplanPhotoPosition.id = int.Parse(data[0]);
                    flyplanPhotoPosition.idServerAssigned = flyplanPhotoPosition.id;
                    flyplanPhotoPosition.position = Position.NormlizedToVector3(data[1], data[2]);

                    flyplanPhotoPosition.position.y = FlyPlanStrip.Height;
                    flyplanPhotoPosition.type = FlightPlanPhotoPosition.Type.Update;
                    flyplanPhotoPosition.flagged = bool.Parse(data[3]);
                    flyplanPhotoPosition.updateStatus = FlightPlanPhotoPosition.UpdateStatus.LastRun;

                    photoUpdatePositions.Add(flyplanPhotoPosition);
                }
            }
            updateStatusOfPhotoUpdateList();

            GlobalVariables.photoUpdatePositions = photoUpdatePositions;
        }

        /// <summary>
        /// Rebuilds photoFlaggedPositions from the flagged-photo stream, with every entry typed
        /// Taken and flagged. Unlike the taken list, no markers are created here.
        /// </summary>
        private void LoadFlyplanPhotoFlaggedPositions()
        {
            photoFlaggedPositions = new List<FlightPlanPhotoPosition>();
            if (object.ReferenceEquals(
                ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoFlaggedMemoryStream, null))
            {
                return;
            }

            ConfigurationFilesLoader.TcpFileRequester_Instance.PhotoFlaggedMemoryStream.Seek(0, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.
                PhotoFlaggedMemoryStream);
            string fileContents = reader.ReadToEnd();

            if (string.IsNullOrEmpty(fileContents))
            {
                Debug.Log("Flight Plan Flagged Photos MemoryStream is Empty!");
                return;
            }

            string[] LinesOfdata = fileContents.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);

            for (int i = 0; i < LinesOfdata.Length; i++)
            {
                if (LinesOfdata[i].Length > 0)
                {
                    FlightPlanPhotoPosition flyplanPhotoPosition = readFlyPlanPhotoPositions(LinesOfdata[i]);

                    flyplanPhotoPosition.position.y = FlyPlanStrip.Height;
                    flyplanPhotoPosition.type = FlightPlanPhotoPosition.Type.Taken;
                    flyplanPhotoPosition.flagged = true;
                    photoFlaggedPositions.Add(flyplanPhotoPosition);
                }
            }

            GlobalVariables.photoFlaggedPositions = photoFlaggedPositions;
        }

        /// <summary>
        /// Rebuilds strips from the flight plan XML, one FlyPlanStrip per Run element, then sets
        /// FlyPlanStrip.Height to the mean altitude and puts every strip endpoint at that height.
        /// Coordinates come from latitude/longitude or mid-meridian elements according to
        /// Position.type. A missing required element throws out of the loop: strips added so far
        /// remain, but Height is not recomputed.
        /// </summary>
        private void LoadFlyplanXmlFile()
        {
            strips = new List<FlyPlanStrip>();

            if (object.ReferenceEquals(
                ConfigurationFilesLoader.TcpFileRequester_Instance.FlightPlanMemoryStream, null))
            {
                return;
            }

            LatitudeLongitudePosition lat_long;
            lat_long = new LatitudeLongitudePosition();

            MidMeridianPosition mm_pos;
            mm_pos = new MidMeridianPosition();

            bool isXmlFileOld = false;  // assume it is a new server XML, ie url printxml servlet v9 or higher

            XmlDocument xmlFile = new XmlDocument();
            ConfigurationFilesLoader.TcpFileRequester_Instance.FlightPlanMemoryStream.Seek(0, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.FlightPlanMemoryStream);
            string fileContents = reader.ReadToEnd();

            // Keeps the raw XML for demo mode, even when it is empty.
            DemoManagerScript.DemoStrips = fileContents;

            if (string.IsNullOrEmpty(fileContents))
            {
                Debug.Log("Flight Plan MemoryStream is Empty!");
                return;
            }

            // XElement.Parse throws on malformed text; LoadFlyPlanFiles catches it and strips
            // stays empty.
            XElement xmlFileXElement = XElement.Parse(fileContents);

            globBoolRecord.is_PSU_job = bool.Parse(xmlFileXElement.getElement("glob_bool.PSU_job", "False", isXmlFileOld));
            Debug.Log("FlyPlanLoader.LoadFlyplanXmlFile(): globBoolRecord.is_PSU_job: " + globBoolRecord.is_PSU_job);
            if (!isXmlFileOld)
            {
                Debug.Log("Cannot determine if this flight plan is a PSU flight plan due to an old server build "
                    + "does not provide data regarding PSU flight plan.  This flight plan will thus assumed to be a non-PSU flight plan.");
            }

            // Sum of all strip altitudes, divided by the strip count after the loop.
            float height = 0f;

            // tags: "Run"
            foreach (
                XElement el in xmlFileXElement.Descendants("Run"))
            {
                XElement tmpEl;
                FlyPlanStrip flyPlanStrip = new FlyPlanStrip();

                // XElement.Element returns null for a missing child, so each required field here
                // throws on .Value when absent, and int.Parse throws on non-integer text.
                tmpEl = el.Element("run_id");
                flyPlanStrip.id = int.Parse(tmpEl.Value);

                tmpEl = el.Element("user_id");
                flyPlanStrip.userId = int.Parse(tmpEl.Value);

                tmpEl = el.Element("sec_id");
                flyPlanStrip.sectionId = int.Parse(tmpEl.Value);

                tmpEl = el.Element("leg_id");
                flyPlanStrip.legId = int.Parse(tmpEl.Value);

                tmpEl = el.Element("DisplayedText");
                flyPlanStrip.displayString = tmpEl.Value;

                // In LatitudeLongitude mode each coordinate is parsed as an invariant-culture
                // double and narrowed to float before conversion to scene space; in MidMeridian
                // mode the coordinates are integers. With any other Position.type both positions
                // keep their defaults.
                if (Position.type == Position.Types.LatitudeLongitude)
                {
                    lat_long.latitude = (float)double.Parse(el.Element("start.Latitude").Value, CultureInfo.InvariantCulture);
                    lat_long.longitude = (float)double.Parse(el.Element("start.Longitude").Value, CultureInfo.InvariantCulture);
                    flyPlanStrip.startPosition = LatitudeLongitudePosition.NormlizedToUnity(lat_long);

                    lat_long.latitude = (float)double.Parse(el.Element("last.Latitude").Value, CultureInfo.InvariantCulture);
                    lat_long.longitude = (float)double.Parse(el.Element("last.Longitude").Value, CultureInfo.InvariantCulture);
                    flyPlanStrip.endPosition = LatitudeLongitudePosition.NormlizedToUnity(lat_long);
                }
                else if (Position.type == Position.Types.MidMeridian)
                {
                    mm_pos.x = int.Parse(el.Element("start.mmX").Value);
                    mm_pos.y = int.Parse(el.Element("start.mmY").Value);
                    flyPlanStrip.startPosition = MidMeridianPosition.NormlizedToUnity(mm_pos);

                    mm_pos.x = int.Parse(el.Element("last.mmX").Value);
                    mm_pos.y = int.Parse(el.Element("last.mmY").Value);
                    flyPlanStrip.endPosition = MidMeridianPosition.NormlizedToUnity(mm_pos);

                    // The same four elements are parsed again for mmStrips. mmStrips, like
                    // singleShotStrips and stripDictionary, is not cleared at the top of this
                    // method, so each call appends to it.
                    mmStrips.Add(new MMStrip(
                        new MidMeridianPosition(int.Parse(el.Element("start.mmX").Value), int.Parse(el.Element("start.mmY").Value)),
                        new MidMeridianPosition(int.Parse(el.Element("last.mmX").Value), int.Parse(el.Element("last.mmY").Value))));
                }

                tmpEl = el.Element("alt1");
                flyPlanStrip.altitude = (float)double.Parse(tmpEl.Value, CultureInfo.InvariantCulture);

                // The strip's own altitude is its y only until the loop after all runs, which
                // replaces it with the average height.
                flyPlanStrip.startPosition.y = flyPlanStrip.altitude;
                flyPlanStrip.endPosition.y = flyPlanStrip.startPosition.y;

                tmpEl = el.Element("firstfoto");
                flyPlanStrip.firstPhotoIndex = int.Parse(tmpEl.Value);

                tmpEl = el.Element("lastfoto");
                flyPlanStrip.lastPhotoIndex = int.Parse(tmpEl.Value);

                flyPlanStrip.isSinglePhotoStrip = bool.Parse(el.getElement("single_foto_strip", "False"));
                // required is true unless not_required reads True; a missing element counts as
                // False.
                flyPlanStrip.required = !bool.Parse(el.getElement("not_required", "False"));

                flyPlanStrip.alreadyAccepted = bool.Parse(el.getElement("already_accepted", "False"));
                flyPlanStrip.rejectedSingleStrip = bool.Parse(el.getElement("rejected_single", "False"));
                flyPlanStrip.alreadyFlown = bool.Parse(el.getElement("already_flown", "False"));

                // spex.stripwidth is required; spex.pbase is optional and pbase_meter keeps its
                // default when it is absent.
                tmpEl = el.Element("spex.stripwidth");
                flyPlanStrip.specification = new RunSpecification();
                flyPlanStrip.specification.stripWidth = (float)double.Parse(tmpEl.Value, CultureInfo.InvariantCulture);

                tmpEl = el.Element("spex.pbase");
                if (null != tmpEl)
                {
                    flyPlanStrip.specification.pbase_meter = (float)double.Parse(tmpEl.Value, CultureInfo.InvariantCulture);
                }

                if (Position.type == Position.Types.MidMeridian)
                {
                    // Both pbase and strip width are converted to scene units only in MidMeridian
                    // mode; in every other mode both become 0.
                    flyPlanStrip.specification.pbase_unity = MidMeridianPosition.NormlizedToUnity(flyPlanStrip.specification.pbase_meter);
                }
                else
                {
                    flyPlanStrip.specification.pbase_unity = 0f;
                }

                if (Position.type == Position.Types.MidMeridian)
                {
                    flyPlanStrip.specification.stripWidth = MidMeridianPosition.NormlizedToUnity(flyPlanStrip.specification.stripWidth);
                }
                else
                {
                    flyPlanStrip.specification.stripWidth = 0f;
                }

                // Computed now, while y still holds this run's own altitude and stripWidth has its
                // final converted value.
                flyPlanStrip.stripCorners = flyPlanStrip.getFourCornersOfStrip();

                // The displayed photo range starts as the planned range; loadSubflightPlan may
                // later replace it from the run sequence file.
                flyPlanStrip.displayedFirstPhotoIndex = flyPlanStrip.firstPhotoIndex;
                flyPlanStrip.displayedLastPhotoIndex = flyPlanStrip.lastPhotoIndex;

                System.Collections.Generic.IEnumerable<XElement> tmpEls = null;

                // Trackup background points come from tbInWgs or tbInMM elements according to the
                // position mode; each element holds two coordinates separated by spaces.
                if (Position.type == Position.Types.LatitudeLongitude)
                {
                    tmpEls = el.Descendants("tbInWgs");
                }
                else if (Position.type == Position.Types.MidMeridian)
                {
                    tmpEls = el.Descendants("tbInMM");
                }

                if (null != tmpEls)
                {
                    // tbPointX set
                    foreach (XElement tbPointXEl in tmpEls)
                    {
                        var tbPointS = tbPointXEl.Value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        var trackupBackgroundPoint = Position.NormlizedToVector3(tbPointS[0], tbPointS[1]);

                        trackupBackgroundPoint.y = flyPlanStrip.altitude;
                        flyPlanStrip.trackupBackgroundPoints.Add(trackupBackgroundPoint);
                    }

                    // The three colour elements are read only when at least one point was found,
                    // and are then required; each is parsed as a double and cast to byte, with
                    // alpha fixed at 255.
                    if (flyPlanStrip.trackupBackgroundPoints.Count > 0)
                    {
                        // tbColorR, tbColorG, tbColorB
                        flyPlanStrip.trackupBackgroundColor.r = (byte)(double.Parse(el.Element("tbColorR").Value, CultureInfo.InvariantCulture));
                        flyPlanStrip.trackupBackgroundColor.g = (byte)(double.Parse(el.Element("tbColorG").Value, CultureInfo.InvariantCulture));
                        flyPlanStrip.trackupBackgroundColor.b = (byte)(double.Parse(el.Element("tbColorB").Value, CultureInfo.InvariantCulture));
                        flyPlanStrip.trackupBackgroundColor.a = 255;
                    }
                }

                height += flyPlanStrip.altitude;
                flyPlanStrip.setOverviewColorFormat();

                strips.Add(flyPlanStrip);

                // The key is plain digit concatenation with no separator. For example, run 12,
                // section 3, leg 1, user 4 gives "12314". A repeated key replaces the earlier entry.
                flyPlanStrip.dictionaryKey = ((int)flyPlanStrip.id).ToString() +
                        ((int)flyPlanStrip.sectionId).ToString() + ((int)flyPlanStrip.legId).ToString() +
                        ((int)flyPlanStrip.userId).ToString();

                // The indexer replaces any earlier strip with the same key, so when keys collide
                // only the last such strip can be found through GetStripByKey.
                stripDictionary[flyPlanStrip.dictionaryKey] = flyPlanStrip;

                if (flyPlanStrip.isSinglePhotoStrip)
                {
                    singleShotStrips.Add(flyPlanStrip);
                }
            }

            // Float division; with no Run elements this is 0f / 0, which gives NaN.
            FlyPlanStrip.Height = height / strips.Count;

            // Every strip and its background points are flattened to the common height, the
            // background 0.15 units below the strips.
            foreach (FlyPlanStrip flyPlanStrip in strips)
            {
                flyPlanStrip.startPosition.y = FlyPlanStrip.Height;
                flyPlanStrip.endPosition.y = FlyPlanStrip.Height;

                for (int i = 0; i < flyPlanStrip.trackupBackgroundPoints.Count; i++)
                {
                    var point = flyPlanStrip.trackupBackgroundPoints[i];
                    point.y = FlyPlanStrip.Height - 0.15f;
                    flyPlanStrip.trackupBackgroundPoints[i] = point;
                }
            }
        }

        /// <summary>
        /// Raised from outside when the server announces a new run sequence; RetrieveSubflightPlan
        /// fetches only while it differs from the private client counter, then copies it over.
        /// </summary>
        public int runSequenceFileServerUpdateCount;
        private int runSequenceFileClientUpdateCount;
        /// <summary>
        /// Set after a successful fetch and cleared by loadSubflightPlan; Update calls
        /// loadSubflightPlan while it is true.
        /// </summary>
        public bool runSequenceFileUpdated;
        /// <summary>
        /// Claimed under runSequenceFileLock by whichever of the retrieve and load steps gets there
        /// first; while it is true the other step returns at once.
        /// </summary>
        public bool runSequenceFileBeingAccessed;
        public object runSequenceFileLock = new object();
        /// <summary>
        /// True when any strip in the last loaded run sequence has a positive sequence number; it
        /// drives IsPreselectActive.
        /// </summary>
        public static bool hasRunSequence;

        /// <summary>
        /// retrieve the run sequence file and updated from server, but not load it.
        /// </summary>
        public void RetrieveSubflightPlan()
        {
            // The server counter is read once, so the value stored on success is the one that was
            // compared, even if the server counter moves during the fetch.
            int prevUpdateCount = runSequenceFileServerUpdateCount;

            try
            {
                // Example: server count 3 and client count 2 lead to a fetch; on success the
                // client count becomes 3 and later calls return here until the server count
                // changes again.
                if (runSequenceFileClientUpdateCount == prevUpdateCount)
                {
                    return;
                }

                // Nothing is fetched while a run is in progress; the counters stay unequal, so a
                // later call retries.
                if (GlobalVariables.runInProgress)
                {
                    return;
                }

                // The check outside the lock is a cheap early exit; the repeat inside the lock
                // decides, so only one caller sets the flag.
                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.runSequenceFileBeingAccessed)
                {
                    return;
                }

                lock (ConfigurationFilesLoader.FlyPlanLoader_Instance.runSequenceFileLock)
                {
                    if (ConfigurationFilesLoader.FlyPlanLoader_Instance.runSequenceFileBeingAccessed)
                    {
                        return;
                    }
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.runSequenceFileBeingAccessed = true;
                }

                ConfigurationFilesLoader.TcpFileRequester_Instance.retrieveRunSequenceFile();
                // An empty stream releases the flag but leaves the client counter behind, so the
                // next call fetches again.
                if (ConfigurationFilesLoader.TcpFileRequester_Instance.SubflightPlanMemoryStream.Length == 0)
                {
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.runSequenceFileBeingAccessed = false;
                    return;
                }

                ConfigurationFilesLoader.FlyPlanLoader_Instance.runSequenceFileUpdated = true;
                runSequenceFileClientUpdateCount = prevUpdateCount;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.runSequenceFileBeingAccessed = false;
            }
            catch (Exception ex)
            {
                // On an exception the counter is still synced, so this server version is not
                // fetched again until the server counter changes.
                ConfigurationFilesLoader.FlyPlanLoader_Instance.runSequenceFileBeingAccessed = false;
                runSequenceFileClientUpdateCount = prevUpdateCount;
                Debug.LogError(ex.Message);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// load the run sequence file retrieved from server.
        /// </summary>
        public void loadSubflightPlan()
        {
            // Applies the fetched run sequence to strips already loaded. Each line has sixteen
            // comma-separated fields: run, section and leg id, required, shown, refly, sequence
            // number, leg order, displayed first and last photo index, on-first and on-last flags,
            // then half-skip on and off and suspend on and off indices.
            try
            {
                if (!runSequenceFileUpdated)
                {
                    return;
                }

                if (runSequenceFileBeingAccessed)
                {
                    return;
                }

                lock (runSequenceFileLock)
                {
                    if (runSequenceFileBeingAccessed)
                    {
                        return;
                    }
                    runSequenceFileBeingAccessed = true;
                }

                ConfigurationFilesLoader.TcpFileRequester_Instance.SubflightPlanMemoryStream.Seek(0, SeekOrigin.Begin);
                StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.SubflightPlanMemoryStream);
                string fileContents = reader.ReadToEnd();

                if (string.IsNullOrEmpty(fileContents))
                {
                    Debug.Log("Flight Plan Photo Positions MemoryStream is Empty!");
                    runSequenceFileBeingAccessed = false;
                    runSequenceFileUpdated = false;
                    return;
                }

                // Blank lines are dropped by RemoveEmptyEntries; a line with fewer than sixteen
                // fields throws and the catch abandons the rest of the file.
                string[] LinesOfdata = fileContents.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
                char[] seperator = { ',' };
                // Shared by all lines: each lookup resumes from the last match, so the lines must
                // follow the order of strips.
                int startingIndex = 0;

                FlyPlanLoader.hasRunSequence = false;
                {
                    for (int i = 0; i < LinesOfdata.Length; i++)
                    {
                        if (LinesOfdata[i].Length > 0)
                        {
                            string[] data = LinesOfdata[i].Split(seperator);

                            int id = int.Parse(data[0]);
                            int section_id = int.Parse(data[1]);
                            int leg_id = int.Parse(data[2]);
                            int required = int.Parse(data[3]);
                            int isShown = int.Parse(data[4]);
                            bool refly = bool.Parse(data[5]);
                            int sequenceNumber = int.Parse(data[6]);
                            int legOrder = int.Parse(data[7]);
                            int displayedFirstPhotoIndex = int.Parse(data[8]);
                            int displayedLastPhotoIndex = int.Parse(data[9]);
                            Boolean isOnFirstPhoto = bool.Parse(data[10]);
                            bool isOnLastPhoto = bool.Parse(data[11]);
                            int halfSkipOnIndex = int.Parse(data[12]);
                            int halfSkipOffIndex = int.Parse(data[13]);
                            int suspendPhotoOnIndex = int.Parse(data[14]);
                            int suspendPhotoOffIndex = int.Parse(data[15]);

                            // Example: with strips A, B, C and lines for B then A, B is found at
                            // index 1, then A is searched from index 1 on, not found, logged and
                            // skipped.
                            FlyPlanStrip flyPlanStrip = GetStripByID(id, section_id, leg_id, ref startingIndex);
                            if (flyPlanStrip == null)
                            {
                                continue;
                            }

                            // A required value of 0 means the leg is required and any other value
                            // means it is not; for isShown any non-zero value means shown.
                            flyPlanStrip.legRequired = required == 0;
                            flyPlanStrip.legShown = isShown != 0;
                            flyPlanStrip.legRefly = refly;

                            flyPlanStrip.sequenceNumber = sequenceNumber;
                            flyPlanStrip.legOrder = legOrder;

                            flyPlanStrip.displayedFirstPhotoIndex = displayedFirstPhotoIndex;
                            flyPlanStrip.displayedLastPhotoIndex = displayedLastPhotoIndex;

                            // The photo-on index is the displayed first index when on-first is
                            // true, else the displayed last index when on-last is true, else -1.
                            if (isOnFirstPhoto)
                            {
                                flyPlanStrip.photoOnIndex = displayedFirstPhotoIndex;
                            }
                            else if (isOnLastPhoto)
                            {
                                flyPlanStrip.photoOnIndex = displayedLastPhotoIndex;
                            }
                            else
                            {
                                flyPlanStrip.photoOnIndex = -1;
                            }

                            flyPlanStrip.legsSkipHalfOnIndex = halfSkipOnIndex;
                            flyPlanStrip.legsSkipHalfOffIndex = halfSkipOffIndex;
                            flyPlanStrip.legsSuspendOnIndex = suspendPhotoOnIndex;
                            flyPlanStrip.legsSuspendOffIndex = suspendPhotoOffIndex;

                            flyPlanStrip.setOverviewColorFormat();

                            // Passes this strip's leg order and shown state to the sub flight plan
                            // of its leg; leg ids outside 1 to 3 are ignored.
                            UpdateSubFlightPlansLegOrder(flyPlanStrip.legId, flyPlanStrip.legOrder, flyPlanStrip.show);

                            if (sequenceNumber > 0)
                            {
                                FlyPlanLoader.hasRunSequence = true;
                            }
                        }
                        // Runs once per line, so it ends true whenever the file had at least one
                        // line.
                        adjustLineFinish = true;
                    }
                }

                // If no sub flight plan is shown after the whole file, the first one is shown and
                // enabled.
                if (!SubFlightPlan1.LegShown && !SubFlightPlan2.LegShown && !SubFlightPlan3.LegShown)
                {
                    SubFlightPlan1.LegShown = true;
                    SubFlightPlan1.EnableSubFlightPlan(true);
                }

                // Each sub flight plan receives the full strip and planned-photo lists; which
                // entries it keeps is decided inside SubFlightPlan.
                SubFlightPlan1.AddSubFlightPlanStrips(strips);
                SubFlightPlan2.AddSubFlightPlanStrips(strips);
                SubFlightPlan3.AddSubFlightPlanStrips(strips);

                SubFlightPlan1.AddSubFlightPlanPhotos(photoPositions);
                SubFlightPlan2.AddSubFlightPlanPhotos(photoPositions);
                SubFlightPlan3.AddSubFlightPlanPhotos(photoPositions);

                SetPreselectStrips();

                ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPreselectActive = hasRunSequence;

                // Called only after every strip has its new shown and required state from the
                // file.
                ConfigurationFilesLoader.UdpPacketProcessor_Instance.updatePhotoDisplayFlagBasedOnRuns();

                runSequenceFileUpdated = false;
                runSequenceFileBeingAccessed = false;

                Debug.Log("FlyPlanLoader.loadSubflightPlan (): done loading sub flight plan");
            }
            catch (Exception ex)
            {
                // Clearing Updated on failure means a bad file is not parsed again until
                // RetrieveSubflightPlan fetches a new one.
                runSequenceFileUpdated = false;
                runSequenceFileBeingAccessed = false;
                Debug.LogError(ex.Message);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Same counter, flag and lock scheme as the run sequence fields, for the VOR waypoint text
        /// file.
        /// </summary>
        public int vorWaypointTextsFileServerUpdateCount;
        private int vorWaypointTextsFileClientUpdateCount;
        public bool vorWaypointTextsFileUpdated;
        public bool vorWaypointTextsFileBeingAccessed;
        public object vorWaypointTextsFileLock = new object();

        /// <summary>
        /// Color settings have counters but no busy flag or lock; RetriveColorSettingFile fetches
        /// and applies the file in one call.
        /// </summary>
        public int colorSettingFileServerUpdateCount;
        private int colorSettingFileClientUpdateCount;

        /// <summary>
        /// retrieve the vor waypoint files and updated from server, but not load it.
        /// </summary>
        public void RetriveVorWaypointTexts()
        {
            // Same steps as RetrieveSubflightPlan, applied to the VOR waypoint stream with its own
            // counters, flag and lock.
            int prevUpdateCount = vorWaypointTextsFileServerUpdateCount;

            try
            {
                if (vorWaypointTextsFileClientUpdateCount == prevUpdateCount)
                {
                    return;
                }

                if (GlobalVariables.runInProgress)
                {
                    return;
                }

                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.vorWaypointTextsFileBeingAccessed)
                {
                    return;
                }

                lock (ConfigurationFilesLoader.FlyPlanLoader_Instance.vorWaypointTextsFileLock)
                {
                    if (ConfigurationFilesLoader.FlyPlanLoader_Instance.vorWaypointTextsFileBeingAccessed)
                    {
                        return;
                    }
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.vorWaypointTextsFileBeingAccessed = true;
                }

                ConfigurationFilesLoader.TcpFileRequester_Instance.retrieveVorWaypointFile();
                if (ConfigurationFilesLoader.TcpFileRequester_Instance.VorWaypointTextsMemoryStream.Length == 0)
                {
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.vorWaypointTextsFileBeingAccessed = false;
                    return;
                }

                ConfigurationFilesLoader.FlyPlanLoader_Instance.vorWaypointTextsFileUpdated = true;
                vorWaypointTextsFileClientUpdateCount = prevUpdateCount;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.vorWaypointTextsFileBeingAccessed = false;
            }
            catch (Exception ex)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.vorWaypointTextsFileBeingAccessed = false;
                vorWaypointTextsFileClientUpdateCount = prevUpdateCount;
                Debug.LogError(ex.Message);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// retrieve the color settings and updated from server, but not load it.
        /// </summary>
        public void RetriveColorSettingFile()
        {
            // Fetches and applies the color file in one call when the server counter has moved and
            // no run is in progress.
            int prevUpdateCount = colorSettingFileServerUpdateCount;

            try
            {
                // Compares with the live server field while success stores the earlier snapshot,
                // so if the server counter moves during the call the next call fetches again.
                if (colorSettingFileClientUpdateCount == colorSettingFileServerUpdateCount)
                {
                    return;
                }

                if (GlobalVariables.runInProgress)
                {
                    return;
                }

                // Unlike the VOR and run sequence files, the colors are applied within this call
                // rather than later from Update.
                Debug.Log("FlyPlanLoader: RetriveColorTexts(): retrieve color setting file");
                ConfigurationFilesLoader.TcpFileRequester_Instance.retrieveColorSettingFile();

                Debug.Log("FlyPlanLoader: RetriveColorTexts(): load colors from color setting file");
                colorSettings.LoadColorSettingsFromServer();

                Debug.Log("FlyPlanLoader: RetriveColorTexts(): update the client update count");
                colorSettingFileClientUpdateCount = prevUpdateCount;
            }
            catch (Exception ex)
            {
                colorSettingFileClientUpdateCount = prevUpdateCount;
                Debug.LogError(ex.Message);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// load the vor waypoint file retrieved from server.
        /// </summary>
        public void LoadVorWaypointTexts()
        {
            // Parses the fetched VOR waypoint XML into VorWaypointTexts_Instance and sets its
            // dataChanged flag; Update calls this while vorWaypointTextsFileUpdated is true.
            try
            {
                if (!vorWaypointTextsFileUpdated)
                {
                    return;
                }

                if (vorWaypointTextsFileBeingAccessed)
                {
                    return;
                }

                lock (vorWaypointTextsFileLock)
                {
                    if (vorWaypointTextsFileBeingAccessed)
                    {
                        return;
                    }
                    vorWaypointTextsFileBeingAccessed = true;
                }

                ConfigurationFilesLoader.TcpFileRequester_Instance.VorWaypointTextsMemoryStream.Seek(0, SeekOrigin.Begin);
                StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.VorWaypointTextsMemoryStream);

                string fileContents;
                // GetBuffer returns the whole internal array, which can be longer than Length, so
                // only Length bytes are decoded. ISO-8859-1 maps each byte to one char.
                byte[] b = ConfigurationFilesLoader.TcpFileRequester_Instance.VorWaypointTextsMemoryStream.GetBuffer();
                fileContents = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(b, 0, (int)ConfigurationFilesLoader.TcpFileRequester_Instance.VorWaypointTextsMemoryStream.Length);

                if (string.IsNullOrEmpty(fileContents))
                {
                    vorWaypointTextsFileBeingAccessed = false;
                    vorWaypointTextsFileUpdated = false;
                    return;
                }

                // Every element read below is required; a missing one makes .Value throw, and the
                // catch then clears all the fields.
                XElement xmlFileXElement = XElement.Parse(fileContents);
                char[] c = { ' ' };
                XElement element = xmlFileXElement.Element("waypoint_marker_position");
                string[] arr;
                string str;

                str = element.Value;
                arr = str.Split(c, StringSplitOptions.RemoveEmptyEntries);
                // The marker position is two space-separated coordinates, converted the same way
                // as photo positions.
                ConfigurationFilesLoader.VorWaypointTexts_Instance.position = Position.NormlizedToVector3(arr[0], arr[1]);

                element = xmlFileXElement.Element("show_nearest");
                ConfigurationFilesLoader.VorWaypointTexts_Instance.showNearest = bool.Parse(element.Value);

                element = xmlFileXElement.Element("show_selected");
                ConfigurationFilesLoader.VorWaypointTexts_Instance.showSelected = bool.Parse(element.Value);

                element = xmlFileXElement.Element("waypoint_marker_to_nearest_VOR");
                ConfigurationFilesLoader.VorWaypointTexts_Instance.textToNearestVor = element.Value;

                element = xmlFileXElement.Element("waypoint_marker_to_selected_VOR");
                ConfigurationFilesLoader.VorWaypointTexts_Instance.textToSelectedVor = element.Value;

                element = xmlFileXElement.Element("infobar_msg");
                ConfigurationFilesLoader.VorWaypointTexts_Instance.infobar_msg = element.Value;

                vorWaypointTextsFileUpdated = false;
                vorWaypointTextsFileBeingAccessed = false;
                // dataChanged is set on both success and failure, so the consumer picks up either
                // the new values or the cleared ones.
                ConfigurationFilesLoader.VorWaypointTexts_Instance.dataChanged = true;
            }
            catch (Exception ex)
            {
                // vorWaypointTextsFileUpdated is left true here, so Update calls this method again
                // on its next frame.
                vorWaypointTextsFileBeingAccessed = false;

                ConfigurationFilesLoader.VorWaypointTexts_Instance.position = Vector3.zero;
                ConfigurationFilesLoader.VorWaypointTexts_Instance.showNearest = false;
                ConfigurationFilesLoader.VorWaypointTexts_Instance.showSelected = false;
                ConfigurationFilesLoader.VorWaypointTexts_Instance.textToNearestVor = string.Empty;
                ConfigurationFilesLoader.VorWaypointTexts_Instance.textToSelectedVor = string.Empty;
                ConfigurationFilesLoader.VorWaypointTexts_Instance.infobar_msg = string.Empty;

                ConfigurationFilesLoader.VorWaypointTexts_Instance.dataChanged = true;

                Debug.LogError(ex.Message);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Holds the strip found by the last lookup in CheckAdjustList, or null when that lookup
        /// failed.
        /// </summary>
        public static FlyPlanStrip stripByID;

        /// <summary>
        /// Picks a strip for a world position by scanning every strip twice, once per displayed
        /// endpoint, and keeping the smallest distance found. It returns null when strips is empty
        /// or no distance falls below the starting value.
        /// </summary>
        public FlyPlanStrip getNearestStrip(Vector3 position)
        {
            FlyPlanStrip detectedFlyPlanStrip = null;
            FlyPlanStrip currentFlyPlanStrip = null;
            // Starts at int.MaxValue converted to float, so any ordinary finite distance beats it.
            float shortestDistance = int.MaxValue;
            float distance = 0;

            for (int i = 0; i < strips.Count; i++)
            {
                currentFlyPlanStrip = strips[i];

                for (int j = 0; j < 2; j++)
                {
                    Vector3 tmpPosition;

                    if (j % 2 == 0)
                    {
                        tmpPosition = currentFlyPlanStrip.displayedFirstPhotoPosition;
                    }
                    else
                    {
                        tmpPosition = currentFlyPlanStrip.displayedLastPhotoPosition;
                    }

                    // The query point takes the endpoint's y, so only the horizontal gap counts;
                    // distance becomes the gap to whichever displayed endpoint is nearer.
                    if (Vector3.Distance(new Vector3(currentFlyPlanStrip.displayedFirstPhotoPosition.x,
                            currentFlyPlanStrip.displayedFirstPhotoPosition.y,
                            currentFlyPlanStrip.displayedFirstPhotoPosition.z),
                            new Vector3(position.x, tmpPosition.y, position.z)) >
                        Vector3.Distance(new Vector3(currentFlyPlanStrip.displayedLastPhotoPosition.x,
                            currentFlyPlanStrip.displayedLastPhotoPosition.y,
                            currentFlyPlanStrip.displayedLastPhotoPosition.z),
                            new Vector3(position.x, tmpPosition.y, position.z)))
                    {
                        distance = Vector3.Distance(new Vector3(currentFlyPlanStrip.displayedLastPhotoPosition.x,
                            currentFlyPlanStrip.displayedLastPhotoPosition.y,
                            currentFlyPlanStrip.displayedLastPhotoPosition.z),
                            new Vector3(position.x, tmpPosition.y, position.z));
                    }
                    else
                    {
                        distance = Vector3.Distance(new Vector3(currentFlyPlanStrip.displayedFirstPhotoPosition.x,
                            currentFlyPlanStrip.displayedFirstPhotoPosition.y,
                            currentFlyPlanStrip.displayedFirstPhotoPosition.z),
                            new Vector3(position.x, tmpPosition.y, position.z));
                    }

                    Vector3 newPos = new Vector3(0, 0, 0);

                    // distance is then replaced by the x of the query point in the local space of
                    // each strip collider under all three sub flight plans in turn, so the value
                    // kept is the one from the last collider visited; the endpoint distance
                    // survives only when none of them has children.
                    for (int k = 1; k <= 3; k++)
                    {
                        Transform parentSubFlightPlanStripsCollider = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsCollidersParent(k);
                        for (int a = 0; a < parentSubFlightPlanStripsCollider.childCount; ++a)
                        {
                            GameObject stripCollider = parentSubFlightPlanStripsCollider.GetChildGameObject(a);
                            newPos = stripCollider.transform.InverseTransformPoint(new Vector3(position.x, stripCollider.transform.position.y, position.z));
                            distance = newPos.x;
                        }
                    }

                    float stripFlatMiddleDistance = currentFlyPlanStrip.GetFlatOriginalLength();
                    // Last values seen, kept in public fields for inspection.
                    middleDistanceCopy = stripFlatMiddleDistance;
                    distanceCopy = distance;

                    if (distance < shortestDistance)
                    {
                        detectedFlyPlanStrip = currentFlyPlanStrip;
                        shortestDistance = distance;
                    }
                    else if (distance == shortestDistance
                        && currentFlyPlanStrip.id == detectedFlyPlanStrip.id
                        && currentFlyPlanStrip.sectionId == detectedFlyPlanStrip.id
                        && currentFlyPlanStrip.legOrder > detectedFlyPlanStrip.legOrder)
                    {
                        detectedFlyPlanStrip = currentFlyPlanStrip;
                        shortestDistance = distance;
                    }
                }
            }

            return detectedFlyPlanStrip;
        }

        public float distanceCopy;
        public float middleDistanceCopy;

        /// <summary>
        /// Returns the shown strip under a screen point. For each strip it finds the point on the
        /// strip's line at the click's world x, requires that point to lie within the strip's x and
        /// z span, and measures the z gap to the click. The smallest gap below a camera-dependent
        /// limit wins, and an equal gap goes to the higher legOrder.
        /// </summary>
        public FlyPlanStrip pickStrip(Vector3 screenPos)
        {
            // select Strip function	
            // search currentstrip from the list
            int i;
            FlyPlanStrip pickedStrip = null;
            FlyPlanStrip tmpStrip = null;
            // getLogXInOverview with 30 gives the largest z gap that still counts as a hit.
            float distance = ConfigurationFilesLoader.CameraController_Instance.getLogXInOverview(
                                    screenPos.z, 30f);

            // handle the camera loading screen. if the camera is not ready, return immediately
            if (distance == 0f)
            {
                return null;
            }

            Vector3 screenWorldPos = ConfigurationFilesLoader.CameraController_Instance.CurrentCamera.ScreenToWorldPoint(screenPos);
            Vector3 newS = Vector3.zero;

            float AB_X;
            float AB_Z;
            bool is_detected;
            float compare_disctance;

            // Starts at float.MaxValue, so the first detected strip within the limit is taken
            // until a smaller gap turns up.
            float min_distance = float.MaxValue;

            for (i = 0; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count; i++)
            {
                tmpStrip = ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[i];
                // consider showing strips only
                if (!tmpStrip.show)
                {
                    continue;
                }

                AB_X = tmpStrip.displayedLastPhotoPosition.x - tmpStrip.displayedFirstPhotoPosition.x;
                AB_Z = tmpStrip.displayedLastPhotoPosition.z - tmpStrip.displayedFirstPhotoPosition.z;

                // A strip with no z change lies along x, so the point on its line has the strip's
                // z for any x.
                if (AB_Z == 0)
                {
                    newS.x = screenWorldPos.x;
                    newS.z = tmpStrip.displayedFirstPhotoPosition.z;
                }
                else
                {
                    newS.x = screenWorldPos.x;

                    // Linear interpolation along the strip. Example: a strip from (0,0) to (10,10)
                    // in x,z and a click at x 4, z 5 give newS.z 4 and a gap of 1. When AB_X is 0
                    // but AB_Z is not, the float division gives an infinite or NaN z, the span
                    // test below fails and that strip is not picked.
                    newS.z = (AB_Z) / (AB_X) *
                        (screenWorldPos.x - tmpStrip.displayedFirstPhotoPosition.x) +
                        tmpStrip.displayedFirstPhotoPosition.z;
                }

                // The point must lie between the two endpoints on both axes, whichever direction
                // the strip runs.
                is_detected = ((tmpStrip.displayedFirstPhotoPosition.x <= (newS.x) &&
                                ((newS.x) <= tmpStrip.displayedLastPhotoPosition.x)) ||
                               ((tmpStrip.displayedFirstPhotoPosition.x >= (newS.x)) &&
                                ((newS.x) >= tmpStrip.displayedLastPhotoPosition.x))) &&
                              ((tmpStrip.displayedFirstPhotoPosition.z <= (newS.z) &&
                                ((newS.z) <= tmpStrip.displayedLastPhotoPosition.z)) ||
                               ((tmpStrip.displayedFirstPhotoPosition.z >= (newS.z)) &&
                                ((newS.z) >= tmpStrip.displayedLastPhotoPosition.z)));

                // The gap is measured along z only.
                compare_disctance = Mathf.Abs(newS.z - screenWorldPos.z);

                if (is_detected && (compare_disctance < distance) && (compare_disctance < min_distance))
                {
                    min_distance = compare_disctance;
                    pickedStrip = tmpStrip;
                }
                else if (is_detected && (compare_disctance < distance) && (compare_disctance == min_distance) && tmpStrip.legOrder > pickedStrip.legOrder)
                {
                    min_distance = compare_disctance;
                    pickedStrip = tmpStrip;
                }
            }

            return pickedStrip;
        }

        /// <summary>
        /// Clears sequence numbers only; hasRunSequence and the drawn sequence markers keep their
        /// state.
        /// </summary>
        public void resetRunSequence()
        {
            for (int i = 0; i < strips.Count; i++)
            {
                strips[i].sequenceNumber = 0;
            }
        }

        /// <summary>
        /// Turns off the photo-on index and the sequence end point objects of every strip.
        /// </summary>
        public void ResetSequenceDisplay()
        {
            for (int i = 0; i < strips.Count; i++)
            {
                strips[i].photoOnIndex = -1;
                strips[i].DisableSeqEndPoints();
            }
        }

        private void printPhotoTaken()
        {
            for (int i = 0; i < photoUpdatePositions.Count; ++i)
            {
                Debug.Log("printPhotoTaken: trigger #" + i
                    + ": idServerAssigned: " + photoUpdatePositions[i].idServerAssigned
                    + ": position: " + photoUpdatePositions[i].position.toStringExt());
            }
        }

        public bool verifiedServerSupportMissedTriggerRetrieval = false;
        public bool serverSupportMissedTriggerRetrieval = false;
        /// <summary>
        /// Sends the missing trigger numbers to the server as a range list. For ten or fewer
        /// numbers the reply is parsed as photo lines separated by ';'; for more, no reply is
        /// parsed and further requests stop.
        /// </summary>
        public void requestMissedPhotoTaken()
        {
            int i;
            int photoCount = 0;
            string missedPhotoText = string.Empty;
            bool missingFewPhotos;
            string clientID;
            string missedPhotoRespond = string.Empty;

            int loopCounter = 0;
            try
            {
                // Nothing is missing, so requests stop here.
                if (missedPhotoTriggers.Count == 0)
                {
                    needToRequestMissedPhotoTaken = false;
                    return;
                }
                int start, end;
                start = 0;
                end = 0;

                loopCounter = 0;
                // Collapses sorted trigger numbers into a range list. For example, [5,6,7,9]
                // yields "5-7,9" with photoCount 4.
                for (i = 0; i < missedPhotoTriggers.Count; ++i)
                {
                    // On the last element the range still open is written without a trailing
                    // comma.
                    if (i == missedPhotoTriggers.Count - 1)
                    {
                        if (start == end)
                        {
                            missedPhotoText += missedPhotoTriggers[start];
                        }
                        else
                        {
                            missedPhotoText += (missedPhotoTriggers[start] + "-" + missedPhotoTriggers[end]);
                        }
                    }
                    else
                    {
                        // Consecutive numbers extend the open range and a larger step closes it.
                        // The list must be ascending: for [9,5] neither branch fires and the text
                        // is just 9.
                        if (missedPhotoTriggers[i] == missedPhotoTriggers[i + 1] - 1)
                        {
                            end = i + 1;
                        }
                        else if (missedPhotoTriggers[i] < missedPhotoTriggers[i + 1] - 1)
                        {
                            if (start == end)
                            {
                                missedPhotoText += missedPhotoTriggers[start] + ",";
                            }
                            else
                            {
                                missedPhotoText += (missedPhotoTriggers[start] + "-" + missedPhotoTriggers[end] + ",");
                            }
                            start = i + 1;
                            end = start;
                            // At the 21st gap the loop stops: the text ends with a comma, later
                            // numbers are not sent, and photoCount counts only the entries before
                            // the one where it stopped.
                            ++loopCounter;
                            if (loopCounter > 20)
                            {
                                break;
                            }
                        }
                    }
                    ++photoCount;
                }

                clientID = ConfigurationFilesLoader.BuildRequirement_Instance.clientID;
                if (photoCount <= 10)
                {
                    missingFewPhotos = true;
                }
                else
                {
                    missingFewPhotos = false;
                }
                // A TCP error returns with needToRequestMissedPhotoTaken unchanged, so a later
                // call can try again.
                if (ConfigurationFilesLoader.TcpInteraction_Instance.RequestMissedPhotoTakenCommand(clientID,
                        missingFewPhotos, missedPhotoText, ref missedPhotoRespond) != TcpInteraction.ErrorCode.NoError)
                {
                    return;
                }

                if (!missingFewPhotos)
                {
                    needToRequestMissedPhotoTaken = false;
                    return;
                }

                {
                    char[] lineBreaker = { ';' };
                    processMissedPhotoText(missedPhotoRespond, lineBreaker);
                    // Requests stop once no trigger is missing or the update list has reached the
                    // server's photo count for the last run.
                    if (missedPhotoTriggers.Count == 0 ||
                        photoUpdatePositions.Count >= ConfigurationFilesLoader.UdpPacketProcessor_Instance.photoUpdateCountForLastRun)
                    {
                        needToRequestMissedPhotoTaken = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops further requests.
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
                Debug.LogError(ex.Source);
                Debug.LogError(ex.TargetSite);
                needToRequestMissedPhotoTaken = false;
            }
        }

        /// <summary>
        /// Set by LoadMissedPhotos while triggers remain missing, and cleared by
        /// requestMissedPhotoTaken or LoadMissedPhotos once they are resolved or the request fails.
        /// </summary>
        public bool needToRequestMissedPhotoTaken = false;
        /// <summary>
        /// Trigger counter values that processUdpPacket skipped over, in ascending order;
        /// processMissedPhotoText removes a number once a photo with that server id arrives.
        /// </summary>
        public List<int> missedPhotoTriggers = new List<int>();

        /// <summary>
        /// Same fetch steps as RetrieveSubflightPlan for the missed-photo stream; here the client
        /// counter is synced before missedPhotoFileUpdated is set.
        /// </summary>
        public void RetrieveMissedPhotos()
        {
            int prevUpdateCount = missedPhotoFileServerUpdateCount;

            try
            {
                if (missedPhotoFileClientUpdateCount == prevUpdateCount)
                {
                    return;
                }

                if (GlobalVariables.runInProgress)
                {
                    return;
                }

                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoFileBeingAccessed)
                {
                    return;
                }

                lock (ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoFileLock)
                {
                    if (ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoFileBeingAccessed)
                    {
                        return;
                    }
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoFileBeingAccessed = true;
                }

                ConfigurationFilesLoader.TcpFileRequester_Instance.retrieveMissedPhotoTakenMemoryStream();
                if (ConfigurationFilesLoader.TcpFileRequester_Instance.MissedPhotoTakenMemoryStream.Length == 0)
                {
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoFileBeingAccessed = false;
                    return;
                }

                missedPhotoFileClientUpdateCount = prevUpdateCount;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoFileBeingAccessed = false;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoFileUpdated = true;
            }
            catch (Exception ex)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoFileBeingAccessed = false;
                missedPhotoFileClientUpdateCount = prevUpdateCount;
                Debug.LogError(ex.Message);
                Debug.LogError(ex.StackTrace);
            }
        }

        public bool missedPhotoFileUpdated;
        public bool missedPhotoFileBeingAccessed;
        public int missedPhotoFileServerUpdateCount;
        private int missedPhotoFileClientUpdateCount;
        public object missedPhotoFileLock = new object();

        /// <summary>
        /// Parses the fetched missed-photo file, one photo per newline-separated line, then either
        /// stops requesting and asks the server to drop this client from missed-photo updates, or
        /// keeps requesting while triggers are still missing.
        /// </summary>
        private void LoadMissedPhotos()
        {
            try
            {
                if (!missedPhotoFileUpdated)
                {
                    return;
                }

                if (missedPhotoFileBeingAccessed)
                {
                    return;
                }

                lock (missedPhotoFileLock)
                {
                    if (missedPhotoFileBeingAccessed)
                    {
                        return;
                    }
                    missedPhotoFileBeingAccessed = true;
                }

                StreamReader reader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.MissedPhotoTakenMemoryStream);

                string fileContents;
                byte[] b = ConfigurationFilesLoader.TcpFileRequester_Instance.MissedPhotoTakenMemoryStream.GetBuffer();
                fileContents = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(b);

                char[] lineBreaker = { '\n' };

                if (string.IsNullOrEmpty(fileContents))
                {
                    missedPhotoFileBeingAccessed = false;
                    missedPhotoFileUpdated = false;
                    return;
                }

                processMissedPhotoText(fileContents, lineBreaker);

                if (missedPhotoTriggers.Count == 0 ||
                    photoUpdatePositions.Count >= ConfigurationFilesLoader.UdpPacketProcessor_Instance.photoUpdateCountForLastRun)
                {
                    needToRequestMissedPhotoTaken = false;
                    ConfigurationFilesLoader.TcpInteraction_Instance.RemoveThisClientFromMissedPhotoTakenFileUpdateCommand();
                }
                else
                {
                    needToRequestMissedPhotoTaken = true;
                }

                missedPhotoFileUpdated = false;
                missedPhotoFileBeingAccessed = false;
            }
            catch (Exception ex)
            {
                // missedPhotoFileUpdated stays set on failure, so the next call parses the same
                // stream again.
                missedPhotoFileBeingAccessed = false;
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds each photo line not already present to the update list and strikes its server id
        /// from missedPhotoTriggers. Lines are serverId,coordinate,coordinate,flag.
        /// </summary>
        private void processMissedPhotoText(string dataText, char[] dataSeperator)
        {
            // RemoveEmptyEntries drops empty lines, so the blank test below stops only at a line
            // made of whitespace.
            string[] LinesOfMissedPhotoList = dataText.Split(dataSeperator, StringSplitOptions.RemoveEmptyEntries);
            int i, j, k;
            bool isFound;
            string[] parsedLine;
            int updatePhotoLocation = 0;

            for (i = 0; i < LinesOfMissedPhotoList.Length; ++i)
            {
                // A blank line ends the parse; any later lines are ignored.
                if (LinesOfMissedPhotoList[i].Trim() == string.Empty)
                {
                    break;
                }
                parsedLine = LinesOfMissedPhotoList[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                FlightPlanPhotoPosition flyplanPhotoPosition = new FlightPlanPhotoPosition();
                flyplanPhotoPosition.idServerAssigned = int.Parse(parsedLine[0]);
                flyplanPhotoPosition.position = Position.NormlizedToVector3(parsedLine[1], parsedLine[2]);
                flyplanPhotoPosition.position.y = FlyPlanStrip.Height;
                flyplanPhotoPosition.type = FlightPlanPhotoPosition.Type.Update;
                flyplanPhotoPosition.updateStatus = FlightPlanPhotoPosition.UpdateStatus.LastRun;
                // The flag is compared as text, so only exactly 0 means unflagged.
                flyplanPhotoPosition.flagged = parsedLine[3] != "0";

                isFound = false;
                updatePhotoLocation = 0;
                // Scans from the end of the list. An entry with the same x and y counts as already
                // present; otherwise the list index j is compared with the server id to choose
                // where to insert. For example, with 50 entries and server id 30, the first step
                // sees j = 49 > 30 and inserts at 50, the end.
                for (j = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions.Count - 1;
                     j >= 0; --j)
                {
                    FlightPlanPhotoPosition flyplanPhotoPositionTemp =
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions[j];

                    if ((flyplanPhotoPositionTemp.position.x == flyplanPhotoPosition.position.x) &&
                            (flyplanPhotoPositionTemp.position.y == flyplanPhotoPosition.position.y))
                    {
                        isFound = true;
                        break;
                    }
                    else
                    {
                        if (j < flyplanPhotoPosition.idServerAssigned)
                        {
                            updatePhotoLocation = j;
                            break;
                        }
                        else if (j > flyplanPhotoPosition.idServerAssigned)
                        {
                            updatePhotoLocation = j + 1;
                            break;
                        }
                        else if (flyplanPhotoPositionTemp.idServerAssigned == 0)
                        {
                            updatePhotoLocation = j;
                            break;
                        }
                    }
                }

                // With an empty list the scan does not run and the photo goes to index 0.
                if (!isFound)
                {
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions.Insert(
                        updatePhotoLocation, flyplanPhotoPosition);
                }
                for (k = 0; k < missedPhotoTriggers.Count; ++k)
                {
                    if (missedPhotoTriggers[k] == flyplanPhotoPosition.idServerAssigned)
                    {
                        missedPhotoTriggers.RemoveAt(k);
                    }
                }
            }
        }

        /// <summary>
        /// Handles one trigger packet with fields x, y, flagged, one more field and a counter. It
        /// drops repeats by counter, records skipped counter values as missed triggers, and appends
        /// the photo as Current unless it sits exactly where the last one does.
        /// </summary>
        public void processUdpPacket(string header, string data)
        {
            char[] seperator = { ',' };
            string[] strings;

            FlightPlanPhotoPosition flyplanPhotoPosition = new FlightPlanPhotoPosition();
            int updateCount = 0;

            // Any other header is ignored; the comparison is case-sensitive.
            if (String.Compare(header, "trigger") != 0)
            {
                return;
            }

            strings = data.Split(seperator, StringSplitOptions.RemoveEmptyEntries);

            flyplanPhotoPosition.position = Position.NormlizedToVector3(strings[0], strings[1]);
            flyplanPhotoPosition.type = FlightPlanPhotoPosition.Type.Update;
            flyplanPhotoPosition.flagged = bool.Parse(strings[2]);

            // Without a fifth field there is no counter, so neither the repeat check nor the gap
            // check runs.
            if (strings.Length > 4)
            {
                updateCount = int.Parse(strings[4]);
                // A repeated counter means the same packet arrived again; it is dropped with no
                // other effect.
                if (updateCountForPhotoTriggerPacket == updateCount)
                {
                    return;
                }

                flyplanPhotoPosition.idServerAssigned = updateCount;
                // Example: last counter 7 and packet counter 10 add 8 and 9 to
                // missedPhotoTriggers. A counter lower than the last records no gap and simply
                // becomes the new last value.
                if (updateCount > (updateCountForPhotoTriggerPacket + 1))
                {
                    for (int i = updateCountForPhotoTriggerPacket + 1; i < updateCount; ++i)
                    {
                        missedPhotoTriggers.Add(i);
                    }
                }

                updateCountForPhotoTriggerPacket = updateCount;
            }
            flyplanPhotoPosition.updateStatus = FlightPlanPhotoPosition.UpdateStatus.Current;

            //  The automatic reconnect mechanism might cause the situation that the flyplanPhotoPosition is 
            //  still same as the last triggle.  This is an additional condition to ignore it.
            if ((photoUpdatePositions.Count == 0) ||
                !flyplanPhotoPosition.position.equalToThisVector3(photoUpdatePositions.Last().position))
            {
                photoUpdatePositions.Add(flyplanPhotoPosition);
                // Update sees this on its next frame and draws the new photo through
                // UpdateOnRunPhotos.
                IsUpdatePhotos = true;
                ConfigurationFilesLoader.AirplaneDisplayer_Instance.setTriggerAirplane();
            }

            // Update raises this again on its next frame so that only the last UpdatePhotoMAX + 1
            // photos stay in the window.
            UpdateIndexMin = 0;
        }

        /// <summary>
        /// when udp connection is broken and restored, there is a chance for client to loss udp packet.
        /// </summary>
        private int updateCountForPhotoTriggerPacket = 0;
        /// <summary>
        /// Counter of the last delete packet handled; a packet with the same counter is dropped.
        /// </summary>
        private int updateCountForPhotoDeletePacket = 0;

        /// <summary>
        /// Data is counter,serverId followed by short client ids. The packet acts only when it is
        /// new, comes from this client's server and lists this client; then the taken-photo files
        /// are requested again and reloadPhotoTakenData rebuilds the lists. Every branch after the
        /// repeat check records the counter.
        /// </summary>
        public void processPhotoDeletePacket(string header, string data)
        {
            int packetCount = 0;
            int i = 0;
            char[] seperator = { ',' };
            string[] strings = data.Split(seperator);
            int index = 0;
            bool isAllowed = false;

            packetCount = int.Parse(strings[0]);
            string updaterServerID = strings[1];
            if (packetCount == updateCountForPhotoDeletePacket)
            {
                return;
            }

            if (ConfigurationFilesLoader.BuildRequirement_Instance == null)
            {
                updateCountForPhotoDeletePacket = packetCount;
                return;
            }

            // A packet from another server only records its counter.
            if (String.Compare(updaterServerID, ConfigurationFilesLoader.BuildRequirement_Instance.serverID) != 0)
            {
                updateCountForPhotoDeletePacket = packetCount;
                return;
            }

            // Every field after the server id is compared with this client's short id; one match
            // is enough.
            for (i = 2; i < strings.Length; ++i)
            {
                if (String.Compare(strings[i], ConfigurationFilesLoader.BuildRequirement_Instance.shortClientId) == 0)
                {
                    isAllowed = true;
                }
            }

            if (!isAllowed)
            {
                updateCountForPhotoDeletePacket = packetCount;
                return;
            }

            ConfigurationFilesLoader.TcpFileRequester_Instance.ReRequestPhotoTakenFiles();
            needReloadPhotoTakenData = true;
            updateCountForPhotoDeletePacket = packetCount;
        }

        /// <summary>
        /// Sets each update photo's status from the last-run range: entries before it become Old,
        /// entries inside it LastRun, entries after it Current. Example: 10 entries with last run 4
        /// to 7 give indices 0 to 2 Old, 3 to 6 LastRun and 7 to 9 Current, and the trigger counter
        /// becomes 7.
        /// </summary>
        public void updateStatusOfPhotoUpdateList()
        {
            Debug.Log("FlyPlanLoader.updateStatusOfPhotoUpdateList(): -----------");
            int iter = -1;
            string currentStage = "Initializing";

            try
            {
                int count = photoUpdatePositions.Count;
                // The stored indices are one-based, hence the minus one; both are capped at the
                // last list index.
                int startIndex = Math.Min(count - 1, LastRunPhotoStartIndex - 1);
                int endIndex = Math.Min(count - 1, LastRunPhotoEndIndex - 1);

                Debug.Log("updateStatusOfPhotoUpdateList(): startIndex: " + startIndex
                    + " endIndex: " + endIndex);

                Debug.Log("FlyPlanLoader.updateStatusOfPhotoUpdateList(): photoUpdatePositions.Count: " + photoUpdatePositions.Count);
                Debug.Log("FlyPlanLoader.updateStatusOfPhotoUpdateList(): count: " + count);

                {
                    currentStage = "Setting entries to old";
                    {
                        // Walks backwards and stops at the first entry already Old, taking
                        // everything before it as Old already.
                        for (iter = startIndex - 1; iter >= 0; --iter)
                        {
                            if (photoUpdatePositions[iter].updateStatus == FlightPlanPhotoPosition.UpdateStatus.Old)
                            {
                                break;
                            }
                            photoUpdatePositions[iter].updateStatus = FlightPlanPhotoPosition.UpdateStatus.Old;
                        }
                    }
                    currentStage = "Setting entries to last run";
                    {
                        // The next trigger counter is checked against the end of the last run; in
                        // the example above the next expected counter is 8, so a packet with 10
                        // records 8 and 9 as missed.
                        updateCountForPhotoTriggerPacket = endIndex + 1;

                        for (iter = endIndex; iter >= startIndex; --iter)
                        {
                            photoUpdatePositions[iter].updateStatus =
                                FlightPlanPhotoPosition.UpdateStatus.LastRun;
                        }
                    }
                    currentStage = "Setting entries to current";
                    {
                        iter = photoUpdatePositions.Count - 1;
                        // Walks back from the end and stops at the first entry already Current or
                        // at the end of the last run.
                        for (iter = photoUpdatePositions.Count - 1; iter > endIndex; --iter)
                        {
                            if (photoUpdatePositions[iter].updateStatus ==
                                FlightPlanPhotoPosition.UpdateStatus.Current)
                            {
                                break;
                            }
                            photoUpdatePositions[iter].updateStatus = FlightPlanPhotoPosition.UpdateStatus.Current;
                        }
                    }
                }
                currentStage = "Finish";
            }
            catch (Exception ex)
            {
                // With both indices at -1 the last-run stage indexes position -2 and throws; this
                // log names that stage and entry, and the Current stage is not reached.
                Debug.LogError("updateStatusOfPhotoUpdateList(): fail at stage: " + currentStage + " at entry # " + iter);
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Set by processPhotoDeletePacket; reloadPhotoTakenData acts only while it is true and
        /// clears it at the end.
        /// </summary>
        public bool needReloadPhotoTakenData = false;

        /// <summary>
        /// Rebuilds the update, taken and flagged lists from freshly requested streams. Last-run
        /// indices are loaded before update positions because the statuses depend on them, and each
        /// step has its own try so one bad file does not block the others.
        /// </summary>
        public void reloadPhotoTakenData()
        {
            if (!needReloadPhotoTakenData)
            {
                return;
            }

            int photoIter = 0;
            for (photoIter = 0; photoIter < photoUpdatePositions.Count; ++photoIter)
            {
            }

            photoIter = 0;
            for (photoIter = 0; photoIter < photoTakenPositions.Count; ++photoIter)
            {
            }
            photoIter = 0;
            for (photoIter = 0; photoIter < photoFlaggedPositions.Count; ++photoIter)
            {
            }

            // install "what is currently showing"
            try
            {
                LoadLastRunPhotoIndices();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            try
            {
                LoadFlyplanPhotoUpdatePositions();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            // install markers that have been taken in the past
            try
            {
                LoadFlyplanPhotoTakenPositions();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            // load marked photos that has been taken in some previous runs.
            try
            {
                LoadFlyplanPhotoFlaggedPositions();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            // clean up memory. We no longer need these
            ConfigurationFilesLoader.TcpFileRequester_Instance.disposePhotoTakenMemoryStreams();

            // The streams were disposed just before this, so another reload needs the files
            // requested again, as processPhotoDeletePacket does.
            needReloadPhotoTakenData = false;
        }

        /// <summary>
        /// Startup load of every flight plan file. Strips come first because they set
        /// FlyPlanStrip.Height, which every photo loader uses as y; last-run indices come before
        /// update positions for the status pass; InitCenterObject runs last, once strips exist.
        /// Each step is wrapped separately, so one failing file leaves the others loaded.
        /// </summary>
        public void LoadFlyPlanFiles()
        {
            photoUpdatePositions = new List<FlightPlanPhotoPosition>();

            Debug.Log("FlyPlanLoader LoadFlyPlanFiles() begin");

            try
            {
                colorSettings.LoadColorSettingsFromServer();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            try
            {
                boolRecord.loadFromFile();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            try
            {
                camMidasRecord.loadFromFile();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            // install base layer
            try
            {
                LoadFlyplanXmlFile();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            // install planned photos
            try
            {
                LoadFlyplanPhotoPositions();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            // install markers that have been taken in the past
            try
            {
                LoadFlyplanPhotoTakenPositions();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            // install "what is currently showing"
            try
            {
                LoadLastRunPhotoIndices();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            try
            {
                LoadFlyplanPhotoUpdatePositions();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            // load marked photos that has been taken in some previous runs.
            try
            {
                LoadFlyplanPhotoFlaggedPositions();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }

            InitCenterObject();

            Debug.Log("FlyPlanLoader LoadFlyPlanFiles() end");
        }

        /// <summary>
        /// This is needed to reposition the flight plan depending on the airplane's position.
        /// </summary>
        public void UpdateFlightPlanObject()
        {
            // Called every frame from Update. Unity compares Vector3 values approximately, so
            // easing stops once the object is within a tiny distance of its target.
            if (_flightPlanCenterObject.transform.position != _flightPlanObjectToPos)
            {
                _flightPlanCenterObject.transform.position = Vector3.Lerp(
                    _flightPlanCenterObject.transform.position, _flightPlanObjectToPos, (FPODamping * Time.deltaTime));
            }
        }

        public void SetFlightPlanObjectPosition(Vector3 position)
        {
            _flightPlanObjectToPos = position;
        }

        /// <summary>
        /// The target is measured from where the object is now, not from the previous target, so
        /// calling this during easing shifts from the current position.
        /// </summary>
        public void SetFlightPlanObjectOffset(Vector3 offset)
        {
            _flightPlanObjectToPos = _flightPlanCenterObject.transform.position - offset;
        }

        /// <summary>
        /// Snaps both the object and its target to the computed center, ending any easing in
        /// progress.
        /// </summary>
        public GameObject ResetFlightPlanObject()
        {
            _flightPlanCenterObject.transform.position = _flightPlanCenterPos;
            _flightPlanObjectToPos = _flightPlanCenterPos;

            return _flightPlanCenterObject;
        }

        /// <summary>
        /// Leg 1 gets true and blue, legs 2 and 3 false with red and black; each receives the full
        /// strip and planned-photo lists.
        /// </summary>
        public void InitSubFlightPlans()
        {
            SubFlightPlan1.InitSubFlightPlan(1, 1, true, Color.blue, strips, photoPositions);
            SubFlightPlan2.InitSubFlightPlan(2, 2, false, Color.red, strips, photoPositions);
            SubFlightPlan3.InitSubFlightPlan(3, 3, false, Color.black, strips, photoPositions);
        }

        /// <summary>
        /// Maps leg id 1 to 3 to its sub flight plan and returns null for any other id; the lookups
        /// after it follow the same mapping.
        /// </summary>
        public SubFlightPlan GetSubFlightPlan(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1;
                        }
                    case 1:
                        {
                            return SubFlightPlan2;
                        }
                    case 2:
                        {
                            return SubFlightPlan3;
                        }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up a named child of the sub flight plan's strips object; Unity returns null when
        /// there is no such child.
        /// </summary>
        public Transform GetSubFlightPlanStripsParent(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1.parentStripsGameObject.transform.FindChild(
                                "Strips Parent");
                        }
                    case 1:
                        {
                            return SubFlightPlan2.parentStripsGameObject.transform.FindChild(
                                "Strips Parent");
                        }
                    case 2:
                        {
                            return SubFlightPlan3.parentStripsGameObject.transform.FindChild(
                                "Strips Parent");
                        }
                }
            }
            return null;
        }

        public Transform GetSubFlightPlanStripsCollidersParent(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1.parentStripsGameObject.transform.FindChild(
                                "Strips Collider Parent");
                        }
                    case 1:
                        {
                            return SubFlightPlan2.parentStripsGameObject.transform.FindChild(
                                "Strips Collider Parent");
                        }
                    case 2:
                        {
                            return SubFlightPlan3.parentStripsGameObject.transform.FindChild(
                                "Strips Collider Parent");
                        }
                }
            }
            return null;
        }

        public Transform GetSubFlightPlanStripsEndPointsParent(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1.parentStripsGameObject.transform.FindChild(
                                "Strips End Points Parent");
                        }
                    case 1:
                        {
                            return SubFlightPlan2.parentStripsGameObject.transform.FindChild(
                                "Strips End Points Parent");
                        }
                    case 2:
                        {
                            return SubFlightPlan3.parentStripsGameObject.transform.FindChild(
                                "Strips End Points Parent");
                        }
                }
            }
            return null;
        }

        public Transform GetSubFlightPlanStripsNumbersParent(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1.parentStripsGameObject.transform.FindChild(
                                "Strips Numbers Parent");
                        }
                    case 1:
                        {
                            return SubFlightPlan2.parentStripsGameObject.transform.FindChild(
                                "Strips Numbers Parent");
                        }
                    case 2:
                        {
                            return SubFlightPlan3.parentStripsGameObject.transform.FindChild(
                                "Strips Numbers Parent");
                        }
                }
            }
            return null;
        }

        public Transform GetSubFlightPlanStripsSeqNumbersParent(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1.parentStripsGameObject.transform.FindChild(
                                "Strips Preselect-Seq Numbers Parent");
                        }
                    case 1:
                        {
                            return SubFlightPlan2.parentStripsGameObject.transform.FindChild(
                                "Strips Preselect-Seq Numbers Parent");
                        }
                    case 2:
                        {
                            return SubFlightPlan3.parentStripsGameObject.transform.FindChild(
                                "Strips Preselect-Seq Numbers Parent");
                        }
                }
            }
            return null;
        }

        public Transform GetSubFlightPlanStripsShadowParent(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1.parentStripsGameObject.transform.FindChild(
                                "Strips Shadow Parent");
                        }
                    case 1:
                        {
                            return SubFlightPlan2.parentStripsGameObject.transform.FindChild(
                                "Strips Shadow Parent");
                        }
                    case 2:
                        {
                            return SubFlightPlan3.parentStripsGameObject.transform.FindChild(
                                "Strips Shadow Parent");
                        }
                }
            }
            return null;
        }

        public Transform GetSubFlightPlanStripsSingleShotParent(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1.parentStripsGameObject.transform.FindChild(
                                "Strips Singleshot Parent");
                        }
                    case 1:
                        {
                            return SubFlightPlan2.parentStripsGameObject.transform.FindChild(
                                "Strips Singleshot Parent");
                        }
                    case 2:
                        {
                            return SubFlightPlan3.parentStripsGameObject.transform.FindChild(
                                "Strips Singleshot Parent");
                        }
                }
            }
            return null;
        }

        public Transform GetSubFlightPlanPlannedPhotosParent(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1.parentPlannedPhotosGameObject.transform;
                        }
                    case 1:
                        {
                            return SubFlightPlan2.parentPlannedPhotosGameObject.transform;
                        }
                    case 2:
                        {
                            return SubFlightPlan3.parentPlannedPhotosGameObject.transform;
                        }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the other lookups, id 0 is accepted and returns the parent of previously taken
        /// photo markers.
        /// </summary>
        public Transform GetSubFlightPlanUpdatedPhotosParent(long legid)
        {
            if (legid >= 0 && legid <= 3)
            {
                switch (legid)
                {
                    case 0:
                        {
                            return ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.transform;
                        }
                    case 1:
                        {
                            return SubFlightPlan1.parentUpdatedPhotoBoxesGameObject.transform;
                        }
                    case 2:
                        {
                            return SubFlightPlan2.parentUpdatedPhotoBoxesGameObject.transform;
                        }
                    case 3:
                        {
                            return SubFlightPlan3.parentUpdatedPhotoBoxesGameObject.transform;
                        }
                }
            }
            return null;
        }

        public Transform GetSubFlightPlanLidarLinesPhotosParent(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1.parentLidarLinesGameObject.transform;
                        }
                    case 1:
                        {
                            return SubFlightPlan2.parentLidarLinesGameObject.transform;
                        }
                    case 2:
                        {
                            return SubFlightPlan3.parentLidarLinesGameObject.transform;
                        }
                }
            }
            return null;
        }

        public Transform GetSubFlightPlanStripsTrackupBackgrounParent(long legid)
        {
            if (legid >= 1 && legid <= 3)
            {
                switch (legid - 1)
                {
                    case 0:
                        {
                            return SubFlightPlan1.parentStripsGameObject.transform.FindChild(
                                "Strips Trackup Background Parent");
                        }
                    case 1:
                        {
                            return SubFlightPlan2.parentStripsGameObject.transform.FindChild(
                                "Strips Trackup Background Parent");
                        }
                    case 2:
                        {
                            return SubFlightPlan3.parentStripsGameObject.transform.FindChild(
                                "Strips Trackup Background Parent");
                        }
                }
            }
            return null;
        }

        /// <summary>
        /// In demo mode the sub flight plans are not set up here; Start then sets up only the first
        /// one.
        /// </summary>
        void Awake()
        {
            if (!ConfigurationFilesLoader.IsDemoMode)
            {
                InitSubFlightPlans();
            }
            watch = new System.Diagnostics.Stopwatch();
        }

        // Use this for initialization
        void Start()
        {
            if (!ConfigurationFilesLoader.IsDemoMode)
            {
                // Not started in demo mode, so IsResetTicks is not reset there.
                StartCoroutine(delayPhotoTicks());
            }

            isStartupScale = true;

            if (ConfigurationFilesLoader.IsDemoMode)//demo
            {
                SubFlightPlan1.InitSubFlightPlan(1, 1, true, Color.blue, strips, photoPositions);
            }
            // Drawing order: flatten safe zones, then strips, end points, strip numbers and photo
            // ticks, then the preselect and chaining lines that Update and LateUpdate rely on.
            SetToFlatten();
            DrawStrips();

            DrawStartEndPoints();
            DrawStripNumbers();
            if (boolRecord.photoTicksShow
            || !boolRecord.photoTicksShow)
            {
                // Above plannedPhotoMAX planned photos, tick reset is turned off before the ticks
                // are drawn.
                if (photoPositions.Count > plannedPhotoMAX)
                {
                    IsResetTicks = false;
                }

                DrawPhotoTicks();
            }
            else
            {
                IsResetTicks = false;
            }

            // GameObject.Find needs an active object named LineManager, or GetComponent is called
            // on null.
            lineManager = GameObject.Find("LineManager").GetComponent<LineManager>();

            DrawPreselectLine();
            DrawChainingLine();

            DisableTempPhotos();

            // Planned photos are redrawn after 2 seconds and sub flight plan leg order after 4.
            DelayUpdatePlannedPhotos(2f);
            DelayUpdateSubFlightPlan(4f);
        }

        public bool RunSequenceActive = false;

        // Update is called once per frame
        void Update()
        {
            watch.Reset();
            watch.Start();

            // Taken and updated photo boxes are hidden in trackup view and shown otherwise; the
            // activeSelf test makes the change once per switch instead of every frame.
            if (ConfigurationFilesLoader.CameraController_Instance.IsTrackup && parentTakenPhotosGameObject.activeSelf)
            {
                parentTakenPhotosGameObject.SetActive(false);
                SubFlightPlan1.parentUpdatedPhotoBoxesGameObject.SetActive(false);
                SubFlightPlan2.parentUpdatedPhotoBoxesGameObject.SetActive(false);
                SubFlightPlan3.parentUpdatedPhotoBoxesGameObject.SetActive(false);
            }
            else if (!ConfigurationFilesLoader.CameraController_Instance.IsTrackup && !parentTakenPhotosGameObject.activeSelf)
            {
                parentTakenPhotosGameObject.SetActive(true);
                SubFlightPlan1.parentUpdatedPhotoBoxesGameObject.SetActive(true);
                SubFlightPlan2.parentUpdatedPhotoBoxesGameObject.SetActive(true);
                SubFlightPlan3.parentUpdatedPhotoBoxesGameObject.SetActive(true);
            }

            // At most one server file is loaded per frame, with the VOR text first; a pending run
            // sequence waits until no VOR load is pending.
            if (vorWaypointTextsFileUpdated)
            {
                LoadVorWaypointTexts();
            }
            else if (runSequenceFileUpdated)
            {
                loadSubflightPlan();
                // The overview is redrawn only in MidMeridian mode, as UpdateOverviewFlightPlan
                // checks.
                ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateOverviewFlightPlan();
            }

            fpSize = FlightPlanSize;
            UpdateFlightPlanObject();

            UpdateIndexMax = photoUpdatePositions.Count;
            // Example with UpdatePhotoMAX 10000: at 10050 entries and UpdateIndexMin 0 the value
            // becomes 49, so the window covers the last 10001 entries. The current UpdateIndexMin
            // is the clamp floor, so while it lies within the list this line can only raise it.
            UpdateIndexMin = Mathf.Clamp(UpdateIndexMax - (UpdatePhotoMAX + 1), UpdateIndexMin, UpdateIndexMax);
            // Both branches draw the newest photo; during a run IsRunPhotoTaken is also set.
            if (IsUpdatePhotos)
            {
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
                {
                    UpdateOnRunPhotos();
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunPhotoTaken = true;
                }
                else
                {
                    UpdateOnRunPhotos();
                }
                // Cleared after one draw, so when several triggers arrive within one frame
                // runPhotos gains only the newest of them.
                IsUpdatePhotos = false;
            }

            if (IsProcessPreselect)
            {
                SetPreselectStrips();
            }

            // Draws a lidar line for the newest run attempt, only while planned photo ticks are
            // hidden.
            if (IsAddRunAttempt && !boolRecord.photoTicksShow)
            {
                MakeLidarLine(runAttempts.Last());
                IsAddRunAttempt = false;
            }

            // With chaining on, the chaining line is shown exactly while a run is started.
            if (boolRecord.chaining && !ChainingLine.active && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                ChainingLine.active = true;
            }
            else if (boolRecord.chaining && ChainingLine.active && !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                ChainingLine.active = false;
            }

            // In demo mode planned photo colliders are turned off once, then the demo flag stops
            // this from repeating.
            if (ConfigurationFilesLoader.IsDemoMode && !DemoManagerScript.IsDemoColliderSet)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnablePlannedPhotoColliders(false);
                DemoManagerScript.IsDemoColliderSet = true;
            }

            watch.Stop();
        }

        /// <summary>
        /// One second after Start, sets IsResetTicks and calls ToggleDisplayPhotoPos twice, one
        /// frame apart.
        /// </summary>
        private IEnumerator delayPhotoTicks()
        {
            yield return new WaitForSeconds(1);
            IsResetTicks = true;
            DisplayOptionCommands.Instance.ToggleDisplayPhotoPos();

            yield return null;

            DisplayOptionCommands.Instance.ToggleDisplayPhotoPos();
        }

        void LateUpdate()
        {
            // Requests made during Update are applied here; the chaining line is redrawn only if a
            // run has started, but the request is cleared either way.
            if (IsUpdateChainingLine)
            {
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
                {
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.EnterRun();
                    UpdateChainingLinePoints();
                }
                IsUpdateChainingLine = false;
            }

            // Strip width changes are held back in trackup mode; the previous value is not updated
            // then, so the change applies once trackup mode ends. Both previous values start at 0,
            // so the first frame applies any non-zero width.
            if (prevStripLineWidth != StripLineWidth && !ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                UpdateStripsLineWidth();
                prevStripLineWidth = StripLineWidth;
            }

            if (prevPhotoLineWidth != PhotoLineWidth)
            {
                UpdatePlannedPhotos();
                prevPhotoLineWidth = PhotoLineWidth;
            }
        }

        private float prevStripLineWidth;
        private float prevPhotoLineWidth;
        public bool IsStartEndEnabled;

        /************************
         * Photo Ticks and Preselect
         ************************/
        private void DrawPreselectLine()
        {
            // Starts as a zero-length red line parented to this object.
            PreselectLine = new VectorLine("Preselect Line", new Vector3[] { Vector3.zero, Vector3.zero }, (Material)null, 10f, LineType.Continuous, Joins.Weld);
            PreselectLine.material = RedLine;
            PreselectLine.lineWidth = 0.25f;
            PreselectLine.vectorObject.transform.parent = transform;
            PreselectLine.Draw3D();
        }

        private void DrawChainingLine()
        {
            // Dashed line with two zero points; UpdateChainingLinePoints gives it real ends.
            ChainingLine = new VectorLine("Chaining Line", new Vector3[] { Vector3.zero, Vector3.zero }, DashedMaterial, 10f, LineType.Continuous);
            ChainingLine.lineWidth = 0.25f;
            ChainingLine.vectorObject.transform.parent = transform;
            ChainingLine.Draw3D();
        }

        public void UpdateChainingLinePoints()
        {
            // When no next run is chained, the selected strip is used and stored as the next run,
            // so a selected strip must exist.
            if (nextRunInChain.strip == null)
            {
                nextRunInChain.strip = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip;
            }

            Vector3 direction = nextRunInChain.strip.GetFlatDirection();
            // Vector3.Scale keeps the direction's y and multiplies x and z by the scaler. Example:
            // direction (1,0,0) and scaler 2 give spacing (2,0,0), so the line runs from 2 units
            // after the strip start to 2 units before its end.
            Vector3 spacing = Vector3.Scale(direction, new Vector3(PreselectLineScaler, 1f, PreselectLineScaler));

            ChainingLine.points3 = new Vector3[]
            {
                nextRunInChain.strip.GetFlatCurrentStartPosition() + spacing,
                nextRunInChain.strip.GetFlatCurrentEndPosition() - spacing
            };

            ChainingLine.Draw3D();
        }

        public void UpdateChainingLineScale(float width)
        {
            ChainingLine.lineWidth = width;
            ChainingLine.SetTextureScale(ChainingLine.vectorObject.transform, ChainingTextureScale);
            ChainingLine.Draw3D();
        }

        private void DrawStrips()
        {
            SubFlightPlan1.DrawStrips();
            SubFlightPlan2.DrawStrips();
            SubFlightPlan3.DrawStrips();
        }

        /// <summary>
        /// Leg ids outside 1 to 3 change nothing.
        /// </summary>
        public void UpdateSubFlightPlansLegOrder(long legID, int legOrder, bool shown)
        {
            switch (legID)
            {
                case 1:
                    {
                        SubFlightPlan1.UpdateSubFlightPlanInfo(legOrder, shown);
                        break;
                    }
                case 2:
                    {
                        SubFlightPlan2.UpdateSubFlightPlanInfo(legOrder, shown);
                        break;
                    }
                case 3:
                    {
                        SubFlightPlan3.UpdateSubFlightPlanInfo(legOrder, shown);
                        break;
                    }
            }
        }

        public void UpdateStripsLineWidth()
        {
            SubFlightPlan1.UpdateStripsLineWidth(StripLineWidth);
            SubFlightPlan2.UpdateStripsLineWidth(StripLineWidth);
            SubFlightPlan3.UpdateStripsLineWidth(StripLineWidth);
        }

        public void UpdatePlannedPhotos()
        {
            SubFlightPlan1.UpdatePlannedPhotos(PhotoLineWidth);
            SubFlightPlan2.UpdatePlannedPhotos(PhotoLineWidth);
            SubFlightPlan3.UpdatePlannedPhotos(PhotoLineWidth);
        }

        /// <summary>
        /// Draws the newest entry of photoUpdatePositions, which must be non-empty, and records it
        /// in runPhotos. Overview boxes, trackup marks and lidar lines are hidden and the update Xs
        /// shown first.
        /// </summary>
        private void UpdateOnRunPhotos()
        {
            EnableUpdatedPhotoBoxes(false);
            EnableTrackupPhotos(false);
            EnableUpdatedPhotoXs(true);
            EnableLidarLines(false);

            FlightPlanPhotoPosition flyplanPhotoPosition = photoUpdatePositions[photoUpdatePositions.Count - 1];
            // The id becomes the one-based position in the list, for example 12 for the twelfth
            // entry, replacing whatever id it had.
            flyplanPhotoPosition.id = photoUpdatePositions.Count;
            flyplanPhotoPosition.UpdateID = (int)flyplanPhotoPosition.id;

            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip != null)
            {
                flyplanPhotoPosition.stripID = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id;
                flyplanPhotoPosition.stripID_INT = (int)flyplanPhotoPosition.stripID;
            }

            runPhotos.Add(flyplanPhotoPosition);

            ConfigurationFilesLoader.AirplaneController_Instance.PlayTakePictureAnimation();

            // In trackup view only the last trackup photo gets its X; in demo mode that list is
            // this run's photos instead.
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                List<FlightPlanPhotoPosition> trackupPhotoNos = ConfigurationFilesLoader.TrackupView_Instance.GetTrackupPhotos();

                if (ConfigurationFilesLoader.IsDemoMode)
                {
                    trackupPhotoNos = new List<FlightPlanPhotoPosition>(runPhotos);
                }

                // The list used here must hold at least one photo.
                trackupPhotoNos[trackupPhotoNos.Count - 1].DisplayTrackupXPhotoPosition();
            }
            else
            {
                // In overview, this run's photos are marked Current before the window is redrawn.
                SetRunPhotos();
                StartCoroutine(DrawOverviewRunPhotos());
            }
            // Excess markers are trimmed only when a strip is selected, since RemoveOverflowPhotos
            // reads the selected strip's leg.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip != null)
            {
                RemoveOverflowPhotos();
            }
        }

        /// <summary>
        ///  Draw update photo
        /// </summary>
        public void UpdateALLAdjustLinePhotoTicks()
        {
            SubFlightPlan1.UpdateAllPhotoTicks();
            SubFlightPlan2.UpdateAllPhotoTicks();
            SubFlightPlan3.UpdateAllPhotoTicks();
        }

        /// <summary>
        /// After adjusting filter/exposure value, UI controller send "UpdateAdjustLinePhotoTicks" via menu.
        /// </summary>
        /// <param name="selectedStrip"></param>
        public void UpdateAdjustLinePhotoTicks(FlyPlanStrip selectedStrip)
        {
            SubFlightPlan1.UpdateAdjustPhotoTicks(selectedStrip);
            SubFlightPlan2.UpdateAdjustPhotoTicks(selectedStrip);
            SubFlightPlan3.UpdateAdjustPhotoTicks(selectedStrip);
        }

        /// <summary>
        /// Only MidMeridian mode redraws strips and planned photos here; in other modes this does
        /// nothing.
        /// </summary>
        public void UpdateOverviewFlightPlan()
        {
            if (Position.type.Equals(Position.Types.MidMeridian))
            {
                Debug.Log("FlyPlanLoader.UpdateOverviewFlightPlan (): draw sub flight plan");
                UpdateStrips();
                UpdatePlannedPhotos();
            }
        }

        public void UpdateTrackupviewFlightPlan()
        {
            if (Position.type.Equals(Position.Types.MidMeridian))
            {
                UpdateStrips();
            }
        }

        public void UpdateStrip(FlyPlanStrip strip)
        {
            strip.UpdateStripAndTicks(PhotoLineWidth);
        }

        /// <summary>
        /// Outside a run, each sub flight plan is also flagged for a forced update.
        /// </summary>
        private void UpdateStrips()
        {
            SubFlightPlan1.UpdateStrips(PhotoLineWidth);
            SubFlightPlan2.UpdateStrips(PhotoLineWidth);
            SubFlightPlan3.UpdateStrips(PhotoLineWidth);
            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                SubFlightPlan1.IsForceUpdate = true;
                SubFlightPlan2.IsForceUpdate = true;
                SubFlightPlan3.IsForceUpdate = true;
            }
        }

        private void DrawPhotoTicks()
        {
            SubFlightPlan1.DrawPhotoTicks();
            SubFlightPlan2.DrawPhotoTicks();
            SubFlightPlan3.DrawPhotoTicks();
        }

        /// <summary>
        /// run time draw photo points
        /// </summary>

        public IEnumerator DrawOverviewRunPhotos()
        {
            // Draws the update photos from UpdateIndexMin up to UpdateIndexMax at the taken-photo
            // scale, with no pause inside the loop. Outside a run any Current entry is demoted to
            // LastRun, and one frame later strip colors are reset unless in demo mode or a run is
            // in progress.
            List<FlightPlanPhotoPosition> tmpupdated = photoUpdatePositions;
            float ratio;
            float scale;

            ratio = (float)(((float)(UpdateIndexMax - UpdateIndexMin)) / 100);
            scale = 0;

            for (int j = UpdateIndexMin; j < UpdateIndexMax; ++j)
            {
                FlightPlanPhotoPosition flyplanPhotoPosition = tmpupdated[j];
                flyplanPhotoPosition.DisplayOverviewRunPhotoPosition(
                    ConfigurationFilesLoader.ObjectScaler_Instance.TakenPhotoScale);

                // If not run in progress, always set all strips to "Done" color
                if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted &&
                        flyplanPhotoPosition.updateStatus == FlightPlanPhotoPosition.UpdateStatus.Current)
                {
                    flyplanPhotoPosition.updateStatus = FlightPlanPhotoPosition.UpdateStatus.LastRun;
                }
                scale += ratio;
            }

            yield return null;

            if (!ConfigurationFilesLoader.IsDemoMode && !GlobalVariables.runInProgress)
            {
                SetStripsDefaultColor();
            }
        }

        public void ClearRunPhotos()
        {
            runPhotos = new List<FlightPlanPhotoPosition>();
        }

        /// <summary>
        /// Marks every photo of this run Current, then hides the X lines of every other entry in
        /// the window.
        /// </summary>
        private void SetRunPhotos()
        {
            int i;
            for (i = 0; i < runPhotos.Count; ++i)
            {
                FlightPlanPhotoPosition flyplanPhotoPosition = runPhotos[i];
                flyplanPhotoPosition.updateStatus = FlightPlanPhotoPosition.UpdateStatus.Current;
            }
            for (i = UpdateIndexMin; i < photoUpdatePositions.Count; ++i)
            {
                FlightPlanPhotoPosition flyplanPhotoPosition = photoUpdatePositions[i];

                if (flyplanPhotoPosition.updateStatus != FlightPlanPhotoPosition.UpdateStatus.Current
                    && flyplanPhotoPosition.xLine1 != null
                    && flyplanPhotoPosition.xLine2 != null)
                {
                    flyplanPhotoPosition.xLine1.active = false;
                    flyplanPhotoPosition.xLine2.active = false;
                }
            }
        }

        /// <summary>
        /// Current photos of this run become LastRun; others are left alone.
        /// </summary>
        public void EnableLastRunPhotos()
        {
            for (int i = 0; i < runPhotos.Count; ++i)
            {
                FlightPlanPhotoPosition flyplanPhotoPosition = runPhotos[i];
                if (flyplanPhotoPosition.updateStatus == FlightPlanPhotoPosition.UpdateStatus.Current)
                {
                    flyplanPhotoPosition.updateStatus = FlightPlanPhotoPosition.UpdateStatus.LastRun;
                }
            }
        }

        /// <summary>
        /// LastRun entries in the window become Old; entries before UpdateIndexMin are not touched.
        /// </summary>
        public void DisableLastRunPhotos()
        {
            List<FlightPlanPhotoPosition> updatedPositions = photoUpdatePositions;

            for (int i = UpdateIndexMin; i < updatedPositions.Count; ++i)
            {
                FlightPlanPhotoPosition flyplanPhotoPosition = updatedPositions[i];
                if (flyplanPhotoPosition.updateStatus == FlightPlanPhotoPosition.UpdateStatus.LastRun)
                {
                    flyplanPhotoPosition.updateStatus = FlightPlanPhotoPosition.UpdateStatus.Old;
                }
            }
        }

        /// <summary>
        /// Must be called prior to DrawPhotoTicks()
        /// </summary>
        private void DrawPhotoTest()
        {
            // Adds fake LastRun update photos at each strip's planned photo positions, from
            // firstPhotoIndex to lastPhotoIndex, and draws them. Both breaks fire once j passes
            // UpdatePhotoMAX - 2, so at most UpdatePhotoMAX - 1 entries are added, 9999 with the
            // default.
            int j = 0;
            foreach (FlyPlanStrip strip in strips)
            {
                for (int i = strip.firstPhotoIndex; i <= strip.lastPhotoIndex; ++i)
                {
                    FlightPlanPhotoPosition photoPos = new FlightPlanPhotoPosition();
                    photoPos.stripID = strip.id;
                    // id is the list count before the add, so ids here are zero-based.
                    photoPos.id = photoUpdatePositions.Count;
                    photoPos.position = photoPositions[i].GetFlatPosition();
                    photoPos.type = FlightPlanPhotoPosition.Type.Update;
                    photoPos.flagged = false;
                    photoPos.updateStatus = FlightPlanPhotoPosition.UpdateStatus.LastRun;
                    photoUpdatePositions.Add(photoPos);
                    ++j;
                    if (j > UpdatePhotoMAX - 2) { break; }
                }
                if (j > UpdatePhotoMAX - 2) { break; }
            }
            StartCoroutine(DrawOverviewRunPhotos());
        }

        /// <summary>
        /// Creates one inactive point marker per taken photo under parentTakenPhotosGameObject,
        /// tagged TakenPosition and placed at the photo's flat position. Flagged photos are red on
        /// the default material; the rest are white with PinkBoxMaterial.
        /// </summary>
        private void DrawTakenPhotos()
        {
            for (int i = 0; i < photoTakenPositions.Count; ++i)
            {
                FlightPlanPhotoPosition photoPos = photoTakenPositions[i];
                Vector3[] points =
                {
                    Vector3.zero,
                    Vector3.zero
                };
                photoPos.takenPoint = new VectorPoints("Taken ", points, (Material)null, 1f);
                Color col;
                if (photoPos.flagged)
                {
                    col = Color.red;
                }
                else
                {
                    col = Color.white;
                    photoPos.takenPoint.material = PinkBoxMaterial;
                }
                photoPos.takenPoint.vectorObject.transform.parent = parentTakenPhotosGameObject.transform;
                photoPos.takenPoint.vectorObject.transform.position = photoPos.GetFlatPosition();
                photoPos.takenPoint.vectorObject.tag = "TakenPosition";
                photoPos.takenPoint.SetColor(col);
                photoPos.takenPoint.Draw3D();
                photoPos.takenPoint.active = false;
            }
        }

        public void ResetTakenPhotos()
        {
            // Visibility follows IsResetExisting on the interaction script.
            EnableTakenPhotoBoxes(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsResetExisting);
        }

        /// <summary>
        /// Draws a line from the attempt's fromPos to toPos in the lidar colour, parents it under
        /// the selected strip's sub flight plan and records it for scaling and toggling; a selected
        /// strip must exist.
        /// </summary>
        public void MakeLidarLine(RunAttempt ra)
        {
            Color col = RenderHelper.GetColor32(custom_colors.SNAPSHOT_LIDAR, 255);
            Vector3[] points =
            {
                ra.fromPos,
                ra.toPos
            };
            VectorLine vl = new VectorLine("Lidar Line " + ra.stripId, points, col, null, 1f);

            vl.vectorObject.transform.SetParent(
                ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanLidarLinesPhotosParent(
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId));
            vl.Draw3D();

            lidarLines.Add(vl);
        }

        public void ScaleLidarLines(float scale)
        {
            for (int i = 0; i < lidarLines.Count; ++i)
            {
                lidarLines[i].lineWidth = scale;
                lidarLines[i].Draw3D();
            }
        }

        private void DrawStartEndPoints()
        {
            SubFlightPlan1.DrawStartEndPoints();
            SubFlightPlan2.DrawStartEndPoints();
            SubFlightPlan3.DrawStartEndPoints();
        }

        private void DrawStripNumbers()
        {
            SubFlightPlan1.DrawStripNumbers();
            SubFlightPlan2.DrawStripNumbers();
            SubFlightPlan3.DrawStripNumbers();
        }

        /// <summary>
        /// To avoid confusion when aligning Flight strips near them.
        /// </summary>
        public void SetToAltitude()
        {
            // Eases the y of objects tagged FlyPlanStrip and SafeZone toward FlyPlanStrip.Height
            // plus one hundredth of a strip altitude. One call moves only part of the way, so
            // repeated calls are needed to arrive, and strips must be non-empty when such objects
            // exist.
            GameObject[] seqNumStrips = GameObject.FindGameObjectsWithTag("FlyPlanStrip");
            GameObject[] safezone = GameObject.FindGameObjectsWithTag("SafeZone");

            int iter = 0;
            foreach (GameObject strip in seqNumStrips)
            {
                strip.transform.position = new Vector3(strip.transform.position.x,
                        Mathf.Lerp(strip.transform.position.y, (FlyPlanStrip.Height + strips[iter].altitude * 0.01f),
                        Time.deltaTime * FlightStripSmooth), strip.transform.position.z);
            }
            foreach (GameObject strip in safezone)
            {
                strip.transform.position = new Vector3(strip.transform.position.x,
                        Mathf.Lerp(strip.transform.position.y, (FlyPlanStrip.Height + strips[iter].altitude * 0.01f),
                        Time.deltaTime * FlightStripSmooth), strip.transform.position.z);
            }
        }

        /// <summary>
        /// Eases SafeZone objects toward the common height. Example: Time.deltaTime 0.02 and
        /// FlightStripSmooth 20 give a fraction of 0.4, so y goes from 10 to 6 when Height is 0.
        /// </summary>
        public void SetToFlatten()
        {
            GameObject[] safezone = GameObject.FindGameObjectsWithTag("SafeZone");
            foreach (GameObject strip in safezone)
            {
                strip.transform.position = new Vector3(strip.transform.position.x,
                        Mathf.Lerp(strip.transform.position.y, FlyPlanStrip.Height, Time.deltaTime * FlightStripSmooth),
                        strip.transform.position.z);
            }
        }

        /// <summary>
        /// Looks up the concatenated key from LoadFlyplanXmlFile; a miss is logged and returns
        /// null.
        /// </summary>
        public FlyPlanStrip GetStripByKey(string key)
        {
            FlyPlanStrip flyPlanStrip;
            if (stripDictionary.TryGetValue(key, out flyPlanStrip))
            {
                return flyPlanStrip;
            }

            Debug.LogError("Cannot process run selected packet from server; no matching strip key " + key);
            return null;
        }

        /// <summary>
        /// Returns the first strip with this run id; other sections and legs of the same run cannot
        /// be reached this way.
        /// </summary>
        public FlyPlanStrip GetStripByID(int id)
        {
            foreach (FlyPlanStrip flyPlanStrip in strips)
            {
                if (flyPlanStrip.id == id)
                {
                    return flyPlanStrip;
                }
            }
            Debug.LogError("Cannot process run selected packet from server; no matching run id " + id);
            return null;
        }

        public FlyPlanStrip GetStripByDisplayString(string id)
        {
            foreach (FlyPlanStrip flyPlanStrip in strips)
            {
                if (flyPlanStrip.displayString == id)
                {
                    return flyPlanStrip;
                }
            }
            Debug.LogError("Cannot process run selected packet from server; no matching run id " + id);
            return null;
        }

        /// <summary>
        /// Returns the first match on run and section; the leg is not considered.
        /// </summary>
        public FlyPlanStrip GetStripByID(int runId, int sectionId)
        {
            foreach (FlyPlanStrip flyPlanStrip in strips)
            {
                if (flyPlanStrip.id == runId && flyPlanStrip.sectionId == sectionId)
                {
                    return flyPlanStrip;
                }
            }

            Debug.LogError("Cannot process run selected packet from server; no matching run id " + runId +
                " and section id " + sectionId);
            return null;
        }

        /// <summary>
        /// Delegates to the sub flight plan of the leg, so only strips that sub flight plan holds
        /// can be found.
        /// </summary>
        public FlyPlanStrip GetStripByID(int runId, int sectionId, int legId)
        {
            switch (legId)
            {
                case 1:
                    {
                        return SubFlightPlan1.GetStripByID(runId, sectionId);
                    }
                case 2:
                    {
                        return SubFlightPlan2.GetStripByID(runId, sectionId);
                    }
                case 3:
                    {
                        return SubFlightPlan3.GetStripByID(runId, sectionId);
                    }
                default:
                    {
                        Debug.LogError("Cannot find a strip with no matching run id " + runId +
                                ", section id " + sectionId + ", and leg id " + legId);
                        return null;
                    }
            }
        }

        /// <summary>
        /// Searches strips from startingIndex on and, on a hit, moves startingIndex to the match so
        /// the next search resumes there; a miss leaves it unchanged and a negative start returns
        /// null at once.
        /// </summary>
        public FlyPlanStrip GetStripByID(int runId, int sectionId, int legId, ref int startingIndex)
        {
            if (startingIndex < 0)
            {
                Debug.LogError("Invalide starting index: " + startingIndex);
                return null;
            }

            for (int i = startingIndex; i < strips.Count; ++i)
            {
                FlyPlanStrip flyPlanStrip = strips[i];
                if (flyPlanStrip.id == runId && flyPlanStrip.sectionId == sectionId && flyPlanStrip.legId == legId)
                {
                    startingIndex = i;
                    return flyPlanStrip;
                }
            }

            Debug.LogError("Cannot find a strip with no matching run id " + runId +
                ", section id " + sectionId + ", and leg id " + legId + "from strips entry #" + startingIndex
                + " to #" + strips.Count);
            return null;
        }

        /// <summary>
        /// Returns the first strip whose planned range, firstPhotoIndex to lastPhotoIndex
        /// inclusive, contains the index; when ranges overlap, the earlier strip wins.
        /// </summary>
        public FlyPlanStrip GetStripByPhotoID(int photoID)
        {
            if (null != strips)
            {
                foreach (FlyPlanStrip flyPlanStrip in strips)
                {
                    for (int i = flyPlanStrip.firstPhotoIndex; i <= flyPlanStrip.lastPhotoIndex; ++i)
                    {
                        if (i == photoID)
                        {
                            return flyPlanStrip;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the id field, not the list position.
        /// </summary>
        public FlightPlanPhotoPosition GetPhotoByID(int id)
        {
            foreach (FlightPlanPhotoPosition flyPlanPhoto in photoPositions)
            {
                if (flyPlanPhoto.id == id)
                {
                    return flyPlanPhoto;
                }
            }
            return null;
        }

        public void TurnOnFirstLastPhotos()
        {
            List<FlightPlanPhotoPosition> tmpFirstLastPhotos = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetFirstLastPhotos();
            foreach (FlightPlanPhotoPosition photo in tmpFirstLastPhotos)
            {
                photo.SetTrackUpView(0.075f, PhotoLineWidth, Color.blue);
            }
        }

        public void SetAllPlannedPhotoNormalView()
        {
            for (int i = ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdateIndexMin; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count; i++)
            {
                FlightPlanPhotoPosition tmpPhoto = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[i];
                if (tmpPhoto != null && tmpPhoto.photoLine != null)
                {
                    tmpPhoto.SetNormalView(PhotoLineWidth);
                }
            }
        }
        //Setup photo ticks to show by mouse over detection
        public void TurnOnSelectedPhotoTicks()
        {
            // Photos of other strips, and photos marked IsDisablePhotoTick, have their tick
            // hidden; the rest get the normal view. A selected strip must exist.
            List<FlightPlanPhotoPosition> selectedPhotos = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectedPhotos();
            for (int i = 0; i < selectedPhotos.Count; i++)
            {
                if (selectedPhotos[i].stripID != ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id
                    || selectedPhotos[i].IsDisablePhotoTick)
                {
                    selectedPhotos[i].EnablePhotoTick(false);
                    continue;
                }
                selectedPhotos[i].SetNormalView(PhotoLineWidth);
            }
        }

        public void TurnOnSelectStrip()
        {
            ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.SetLineOverviewColor();
            ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.SetLineWidth(
                ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedLineWidth);
        }

        public void SetStripsDefaultColor()
        {
            SubFlightPlan1.SetStripsDefaultColor();
            SubFlightPlan2.SetStripsDefaultColor();
            SubFlightPlan3.SetStripsDefaultColor();
        }

        public void SetStripsColor(Color color)
        {
            SubFlightPlan1.SetStripsColor(color);
            SubFlightPlan2.SetStripsColor(color);
            SubFlightPlan3.SetStripsColor(color);
        }

        public void EnableStrips(bool enable)
        {
            SubFlightPlan1.EnableStrips(enable);
            SubFlightPlan2.EnableStrips(enable);
            SubFlightPlan3.EnableStrips(enable);
        }

        /// <summary>
        /// Only the first sub flight plan whose leg id matches the selected strip's leg is changed.
        /// </summary>
        public void EnableSelectedStrip(bool enable)
        {
            if (SubFlightPlan1.LegID == ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId)
            {
                SubFlightPlan1.EnableSelectedStrip(enable);
            }
            else if (SubFlightPlan2.LegID == ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId)
            {
                SubFlightPlan2.EnableSelectedStrip(enable);
            }
            else if (SubFlightPlan3.LegID == ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId)
            {
                SubFlightPlan3.EnableSelectedStrip(enable);
            }
        }

        public void EnableStripColliders(bool enable)
        {
            SubFlightPlan1.EnableStripColliders(enable);
            SubFlightPlan2.EnableStripColliders(enable);
            SubFlightPlan3.EnableStripColliders(enable);
        }

        public void EnableStripSeqNumbers(bool enable)
        {
            SubFlightPlan1.EnableStripSeqNumbers(enable);
            SubFlightPlan2.EnableStripSeqNumbers(enable);
            SubFlightPlan3.EnableStripSeqNumbers(enable);
            PreselectLine.active = enable;
        }

        /// <summary>
        /// The preselect line is hidden before each sub flight plan recomputes its preselect order.
        /// </summary>
        public void SetPreselectStrips()
        {
            ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.active = false;
            SubFlightPlan1.SetPreselectOrder();
            SubFlightPlan2.SetPreselectOrder();
            SubFlightPlan3.SetPreselectOrder();
        }

        public void ActivatePreselectStrips()
        {
            SubFlightPlan1.ActivatePreselectOrder();
            SubFlightPlan2.ActivatePreselectOrder();
            SubFlightPlan3.ActivatePreselectOrder();
        }

        public void EnablePlannedPhotoTicks(bool enable)
        {
            SubFlightPlan1.EnableStripPhotoTicks(enable);
            SubFlightPlan2.EnableStripPhotoTicks(enable);
            SubFlightPlan3.EnableStripPhotoTicks(enable);
        }

        public void EnablePlannedPhotoColliders(bool enable)
        {
            SubFlightPlan1.EnablePhotoTickColliders(enable);
            SubFlightPlan2.EnablePhotoTickColliders(enable);
            SubFlightPlan3.EnablePhotoTickColliders(enable);
        }

        public void EnableSubFlightPlanAdjustColliders(bool enable)
        {
            SubFlightPlan1.EnableSubFlightPlanAdjust(enable);
            SubFlightPlan2.EnableSubFlightPlanAdjust(enable);
            SubFlightPlan3.EnableSubFlightPlanAdjust(enable);
        }

        public void EnableDemoPhotoColliders(bool enable)
        {
            SubFlightPlan1.EnableDemoPhotoTickColliders(enable);
        }

        public void HideTrackupBackgrounds()
        {
            SubFlightPlan1.HideTrackupBackgrounds();
            SubFlightPlan2.HideTrackupBackgrounds();
            SubFlightPlan3.HideTrackupBackgrounds();
        }

        public void DisableDemoPlannedPhotos()
        {
            SubFlightPlan1.EnableStripPhotoTicks(false);
        }

        /// <summary>
        /// Photos without a marker are skipped.
        /// </summary>
        public void EnableTakenPhotoBoxes(bool enable)
        {
            List<FlightPlanPhotoPosition> tmpTaken = photoTakenPositions;
            for (int i = 0; i < tmpTaken.Count; ++i)
            {
                FlightPlanPhotoPosition flyplanPhotoPosition = tmpTaken[i];
                if (flyplanPhotoPosition.takenPoint != null)
                {
                    flyplanPhotoPosition.takenPoint.active = enable;
                }
            }
        }

        private GameObject closestStrip;

        /// <summary>
        /// Returns the FlyPlanStrip-tagged object whose mesh bounds center is nearest, by squared
        /// distance, to photoCopy's marker. The result is kept in closestStrip, so with photoCopy
        /// null or no tagged objects the previous result comes back; each tagged object needs a
        /// MeshRenderer.
        /// </summary>
        private GameObject FindClosestStrip()
        {
            GameObject[] stripObjects = GameObject.FindGameObjectsWithTag("FlyPlanStrip");

            float distance = Mathf.Infinity;

            foreach (GameObject strip in stripObjects)
            {
                if (photoCopy != null)
                {
                    Vector3 diff = strip.GetComponent<MeshRenderer>().bounds.center - photoCopy.takenPoint.vectorObject.transform.position;
                    float curDistance = diff.sqrMagnitude;
                    if (curDistance < distance)
                    {
                        closestStrip = strip.gameObject;
                        distance = curDistance;
                    }
                }
            }
            return closestStrip;
        }

        /// <summary>
        /// Five seconds after it starts, for each j from 1 to the child count of SubFlightPlan1's
        /// strips object, counts the taken-photo children from index 1 on whose names contain
        /// Stripid: followed by j, the suffix EnableUpdatedPhotoBoxes appends.
        /// </summary>
        public IEnumerator amountUpdatedPhotosPerStrip()
        {
            yield return new WaitForSeconds(5);
            yield return null;

            for (int j = 1; j <= ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.parentStripsGameObject.GetChildCount(); ++j)
            {
                int k = 0;
                for (int l = 1; l < ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.GetChildCount(); ++l)
                {
                    if (ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.GetChildGameObject(
                            l).name.Contains("Stripid:" + j))
                    {
                        ++k;
                    }
                    jCopy2 = l;
                }
                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.GetChildCount() > 1)
                {
                    // Children are addressed as if each strip owned k consecutive ones. Example: k
                    // 4 and j 2 give first child 5, last child 8 and center child (8 + 4) / 2 = 6.
                    firstPhoto = ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.GetChildGameObject(k * j - k + 1);
                    lastPhoto = ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.GetChildGameObject(k * j);
                    centerPhoto = ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.GetChildGameObject((k * j + (k * j - k)) / 2);
                }

                if ((centerPhoto != null) && (firstPhoto != null) && (lastPhoto != null))
                {
                    float distanceFirstLastPhoto = Vector3.Distance(firstPhoto.transform.position, lastPhoto.transform.position);
                    // Walks the children from last to first and, for each one whose name does not
                    // contain the center photo's name, removes the update entry at the same index
                    // and destroys the child; the loop ends after index 0.
                    for (int l = ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.GetChildCount() - 1;
                            l <= ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.GetChildCount(); --l)
                    {
                        if (!ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.GetChildGameObject(l).name.Contains(centerPhoto.name))
                        {
                            photoUpdatePositions.RemoveAt(l);
                            Destroy(ConfigurationFilesLoader.FlyPlanLoader_Instance.parentTakenPhotosGameObject.GetChildGameObject(l));
                        }
                        if (l == 0)
                        {
                            break;
                        }
                    }

                    // The center marker gets its own material copy with the texture repeated k
                    // times, and its z scale grows by 0.8 per frame until its bounds reach 1.1
                    // times the first-to-last distance.
                    centerPhoto.transform.localScale = new Vector3(1, 1, 0.8f);
                    centerPhoto.GetComponent<Renderer>().material = new Material(centerPhoto.GetComponent<Renderer>().material);
                    centerPhoto.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, k);

                    while (centerPhoto.GetComponent<Renderer>().bounds.size.z < distanceFirstLastPhoto * 1.1f)
                    {
                        centerPhoto.transform.localScale = new Vector3(1, 1, 0.8f + centerPhoto.transform.localScale.z);
                        yield return null;
                    }
                    amountUpdatedPhotosPerStripInt = k;
                }
                yield return null;
                onlyCallOnce = true;
            }
            yield return null;
        }

        private IEnumerator waitStartStuff()
        {
            yield return new WaitForSeconds(5);
            isStartupScale = false;
        }

        public float currentZScale;

        public int amountUpdatedPhotosPerStripInt;

        public GameObject firstPhoto;

        public GameObject centerPhoto;

        public GameObject lastPhoto;

        private int jCopy2;

        private bool onlyCallOnce;

        private FlightPlanPhotoPosition photoCopy;

        /// <summary>
        /// Shows or hides update photo markers from one entry before UpdateIndexMin to the end,
        /// creating a marker where none exists. Outside a run, each marker without a strip suffix
        /// gets Stripid:1, 2 or 3 from the name of the nearest strip object, which
        /// amountUpdatedPhotosPerStrip reads.
        /// </summary>
        public void EnableUpdatedPhotoBoxes(bool enable)
        {
            List<FlightPlanPhotoPosition> list = photoUpdatePositions;

            // Starts one entry early when the window does not start at 0.
            int startIndex = UpdateIndexMin > 0 ? UpdateIndexMin - 1 : UpdateIndexMin;
            for (int i = startIndex; i < list.Count; ++i)
            {
                FlightPlanPhotoPosition flyplanPhotoPosition = list[i];
                if (flyplanPhotoPosition.takenPoint != null)
                {
                    flyplanPhotoPosition.takenPoint.active = enable;
                }
                else
                {
                    flyplanPhotoPosition.CreateOverviewRunPhotoPosition(enable);
                    // The latest entry that needed a marker becomes photoCopy, the reference point
                    // for FindClosestStrip.
                    photoCopy = flyplanPhotoPosition;
                }

                if (photoCopy != null && !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
                {
                    FindClosestStrip();
                    if (closestStrip != null && !flyplanPhotoPosition.takenPoint.name.Contains("Stripid:"))
                    {
                        if (closestStrip.name.Contains("Strip id:1"))
                        {
                            flyplanPhotoPosition.takenPoint.name = flyplanPhotoPosition.takenPoint.name + " Stripid:1";
                        }
                        else if (closestStrip.name.Contains("Strip id:2"))
                        {
                            flyplanPhotoPosition.takenPoint.name = flyplanPhotoPosition.takenPoint.name + " Stripid:2";
                        }
                        else if (closestStrip.name.Contains("Strip id:3"))
                        {
                            flyplanPhotoPosition.takenPoint.name = flyplanPhotoPosition.takenPoint.name + " Stripid:3";
                        }
                    }
                }
            }
        }

        public void EnableUpdatedPhotoXs(bool enable)
        {
            List<FlightPlanPhotoPosition> tmpPhotoTaken = photoUpdatePositions;
            for (int i = UpdateIndexMin; i < tmpPhotoTaken.Count; ++i)
            {
                FlightPlanPhotoPosition flyplanPhotoPosition = tmpPhotoTaken[i];
                if (flyplanPhotoPosition.xLine1 != null && flyplanPhotoPosition.xLine2 != null)
                {
                    flyplanPhotoPosition.xLine1.active = enable;
                    flyplanPhotoPosition.xLine2.active = enable;
                }
            }
        }

        public void EnableTrackupPhotos(bool enable)
        {
            List<FlightPlanPhotoPosition> tmpTrackupPhotos = ConfigurationFilesLoader.TrackupView_Instance.GetTrackupPhotos();
            for (int i = 0; i < tmpTrackupPhotos.Count; ++i)
            {
                FlightPlanPhotoPosition flyplanPhotoPosition = tmpTrackupPhotos[i];
                if (flyplanPhotoPosition.xLine1 != null && flyplanPhotoPosition.xLine2 != null)
                {
                    flyplanPhotoPosition.xLine1.active = enable;
                    flyplanPhotoPosition.xLine2.active = enable;
                }
            }
        }

        public void EnableLidarLines(bool enable)
        {
            for (int i = 0; i < lidarLines.Count; i++)
            {
                lidarLines[i].active = enable;
            }
        }

        public void EnableTrackupBackground()
        {
        }

        /// <summary>
        /// Each label tagged StartStripNumber or EndStripNumber needs a child named Background with
        /// a MeshRenderer.
        /// </summary>
        public void EnableStripNumbers(bool enable)
        {
            GameObject[] startLabel = GameObject.FindGameObjectsWithTag("StartStripNumber");
            foreach (GameObject start in startLabel)
            {
                start.GetComponent<Renderer>().enabled = enable;
                start.transform.FindChild("Background").GetComponent<MeshRenderer>().enabled = enable;
            }
            GameObject[] endLabel = GameObject.FindGameObjectsWithTag("EndStripNumber");
            foreach (GameObject end in endLabel)
            {
                end.GetComponent<Renderer>().enabled = enable;
                end.transform.FindChild("Background").GetComponent<MeshRenderer>().enabled = enable;
            }
        }

        public void EnableStarEndPoints(bool enable)
        {
            SubFlightPlan1.EnableEndPoints(enable);
            SubFlightPlan2.EnableEndPoints(enable);
            SubFlightPlan3.EnableEndPoints(enable);

            IsStartEndEnabled = enable;
        }

        public void EnableBackgroundLines(bool enable)
        {
            RenderHelper.ToggleObjectsMeshRenderer("BackgroundLine", enable);
        }

        public void EnableTempPhotos()
        {
            TempPhotoParent.SetActive(true);
        }

        /// <summary>
        /// If any temporary photo belongs to a strip other than the selected one, the trackup photo
        /// list is flagged for rebuilding and the scan stops there.
        /// </summary>
        public void CheckTempPhotosIDs()
        {
            int tmpIndex = ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.GetCurrentPhotoCount();
            List<FlightPlanPhotoPosition> tempPhotoPositions = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoTempPositions;
            for (int i = 0; i < tempPhotoPositions.Count; ++i)
            {
                FlightPlanPhotoPosition tmpPhoto = tempPhotoPositions[i];
                if (tmpPhoto.stripID_INT == (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id)
                {
                    continue;
                }
                ConfigurationFilesLoader.TrackupView_Instance.IsSetTrackupPhotosList = true;
                return;
            }
        }

        /// <summary>
        /// Hides the temporary photo parent and each photo tick, and removes the box collider from
        /// each tick's line object; Destroy takes effect at the end of the frame.
        /// </summary>
        public void DisableTempPhotos()
        {
            TempPhotoParent.SetActive(false);

            List<FlightPlanPhotoPosition> tempPhotoPositions = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoTempPositions;
            for (int i = 0; i < tempPhotoPositions.Count; ++i)
            {
                FlightPlanPhotoPosition tmpPhoto = tempPhotoPositions[i];
                tmpPhoto.EnablePhotoTick(false);
                if (tmpPhoto.photoLine != null &&
                        tmpPhoto.photoLine.vectorObject != null)
                {
                    BoxCollider collider =
                            tmpPhoto.photoLine.vectorObject.GetComponent<BoxCollider>();
                    if (collider != null)
                    {
                        Destroy(collider);
                        collider = null;
                    }
                }
            }
        }

        //Remove all Temporary photo list and objects
        public void ResetTempPhotos()
        {
            TempPhotoParent.DestroyAllChildren();
            photoTempPositions = new List<FlightPlanPhotoPosition>();
        }

        /// <summary>
        /// Removes all update Xs when some exist and no run photo has been taken yet; otherwise
        /// removes them all as soon as one belongs to a strip other than the selected one.
        /// </summary>
        public void CheckUpdatePhotoXs()
        {
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.parentUpdatedPhotoXsGameObject.transform.childCount > 0
                    && !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunPhotoTaken)
            {
                RemoveTrackupPhotosXs();
            }
            else
            {
                List<FlightPlanPhotoPosition> tempPhotoPositions = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatedXPositions;
                for (int i = 0; i < tempPhotoPositions.Count; ++i)
                {
                    FlightPlanPhotoPosition tmpPhoto = tempPhotoPositions[i];
                    if (tmpPhoto.stripID_INT == (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id)
                    {
                        continue;
                    }
                    RemoveTrackupPhotosXs();
                    return;
                }
            }
        }

        //Remove all updated photo X list and objects
        public void RemoveTrackupPhotosXs()
        {
            parentUpdatedPhotoXsGameObject.transform.DestroyAllChildren();
            photoUpdatedXPositions = new List<FlightPlanPhotoPosition>();
        }

        /// <summary>
        /// Remove updated photos that are over the limit for easier performance
        /// </summary>
        public void RemoveOverflowPhotos()
        {
            // Destroys the oldest markers beyond UpdatePhotoMAX under the selected strip's leg.
            // Object.Destroy waits until the end of the frame, so GetChild(i) still sees the
            // original order during the loop. Example: 10005 children with UpdatePhotoMAX 10000
            // destroy children 0 to 4.
            int childCount = GetSubFlightPlanUpdatedPhotosParent(ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId).childCount;
            if (childCount > UpdatePhotoMAX)
            {
                int removeCount = childCount - UpdatePhotoMAX;
                for (var i = 0; i < removeCount; ++i)
                {
                    Destroy(GetSubFlightPlanUpdatedPhotosParent(ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId).GetChild(i).gameObject);
                }
            }
        }

        public void DelayUpdatePlannedPhotos(float delay)
        {
            // Run photos are drawn and strips updated now; planned photos follow after the delay.
            StartCoroutine(DrawOverviewRunPhotos());
            StartCoroutine(DelayRoutine(UpdatePlannedPhotos, delay));
            UpdateStrips();
        }

        public void DelayUpdateSubFlightPlan(float delay)
        {
            StartCoroutine(DelayRoutine(() =>
            {
                SubFlightPlan1.UpdateSubFlightPlanLegOrder();
                SubFlightPlan2.UpdateSubFlightPlanLegOrder();
                SubFlightPlan3.UpdateSubFlightPlanLegOrder();
            }, delay));
        }

        public void DelayTrackupBackgroundUpdate(float delay)
        {
            StartCoroutine(DelayRoutine(() =>
            {
                SubFlightPlan1.DrawTrackupBackground();
                SubFlightPlan2.DrawTrackupBackground();
                SubFlightPlan3.DrawTrackupBackground();
            }, delay));
        }

        /// <summary>
        /// Runs the action once after the delay, measured in scaled game time by WaitForSeconds.
        /// </summary>
        private IEnumerator DelayRoutine(System.Action routine, float delay)
        {
            yield return new WaitForSeconds(delay);
            routine();
        }

        #region Adjust_Line

        public int v = 1;
        /// <summary>
        /// Snapshots of strip identity and displayed photo range, taken by AddToAdjustList and put
        /// back by CheckAdjustList.
        /// </summary>
        public List<FlyPlanStrip> AdjustList = new List<FlyPlanStrip>();

        public void ResetAdjustList()
        {
            AdjustList = new List<FlyPlanStrip>();
        }

        public void AddToAdjustList(FlyPlanStrip strip)
        {
            // A new object holds the values as they are now, so later edits to the live strip do
            // not change the snapshot.
            FlyPlanStrip current = new FlyPlanStrip();

            current.id = strip.id;
            current.sectionId = strip.sectionId;
            current.legId = strip.legId;
            current.displayedFirstPhotoIndex = strip.displayedFirstPhotoIndex;
            current.displayedLastPhotoIndex = strip.displayedLastPhotoIndex;

            AdjustList.Add(current);
        }

        /// <summary>
        /// Puts each snapshot's displayed first and last photo index back onto the live strip found
        /// through its leg's sub flight plan; strips not found are skipped, and stripByID ends up
        /// holding the last lookup.
        /// </summary>
        public void CheckAdjustList()
        {
            foreach (FlyPlanStrip strip in AdjustList)
            {
                FlyPlanStrip newStrip = GetStripByID((int)strip.id, (int)strip.sectionId, (int)strip.legId);
                stripByID = newStrip;
                if (newStrip != null)
                {
                    if (newStrip.displayedFirstPhotoIndex != strip.displayedFirstPhotoIndex ||
                            newStrip.displayedLastPhotoIndex != strip.displayedLastPhotoIndex)
                    {
                        newStrip.displayedFirstPhotoIndex = strip.displayedFirstPhotoIndex;
                        newStrip.displayedLastPhotoIndex = strip.displayedLastPhotoIndex;
                    }
                }
            }
        }

        #endregion Adjust_Line
    }
}
