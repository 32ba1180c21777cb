using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Xml.Linq;

namespace EvdaVan.MobileSnapSHOT
{
    public class DemoManagerScript : MonoBehaviour
    {
        public static string DemoMMCenter;
        public static string DemoStrips;
        public static string DemoPhotos;
        public static string DemoAirspaces;
        public static string DemoGIS;
        public static string DemoButtonsInfo; //there's no data added to this value .. keeping in case it's needed later

        /// <summary>
        /// Current flight plan collider is changed to Demo Collider.
        /// Set to false when current flight plan is changed to new one.
        /// </summary>
        public static bool IsDemoColliderSet;

        public bool IsDemoCamera;

        public GameObject DemoCameraPanel;
        public GameObject CenterCamera;
        public GameObject FirstCamera;
        public GameObject LastCamera;
        public GameObject WaypointPrefab;
        public Transform WaypointParent;

        // Demo constants
        public float DemoWPDistance = 5; // distance between each wp, also used as camera duration (in seconds), also used as the radius around a wp that the airplane stops at
        public float DemoRunStartOffset = 2; // begin run slightly after initial wp's starting point
        public float DemoTurnRadius = 800; // radius of outer big circle when flight plan is initiated
        public float DemoTurnRadiusOffset = 100; // radius offset of increment for each run
        public float DemoTurnOffsetMin = 400; // minimum turn offset for a curve run
        public float DemoTurnOffsetMax = 2000; // maximum turn offset for a curve run
        public float DemoPhotoDelay = 1; // how many seconds to pass before airplane takes a photo

        public float DemoSZWidth = 6; // overview mode's search zone width

        public float DemoTPLineWidthScale = 0.5f;
        public float DemoTPLineWidthMin = 0.1f;
        public float DemoTPLineWidthMax = 0.5f;

        public int DemoRunCount; // number of runs in the current flight plan

        // movie script demo references
        public GameObject ZoomOutButton3, ZoomInButton4, ZoomResetButton5, CenterAreaButton7, CenterAirplaneButton8, PhotoFlaggingButton16, TrackupButton18;

        /// <summary>
        /// Start demo to show how to use the app.
        /// </summary>
        public void InitDemoMode()
        {
            // This must be set before loading, because every parser below branches on
            // Position.type.
            Position.type = Position.Types.MidMeridian;
            LoadDemoFlightPlanFiles();
            // This runs after all files are loaded, since InitSubFlightPlans works on the strips,
            // photos and other data just filled in.
            SetDemoMode();
            // Cleared so the demo collider is applied again for this newly loaded plan.
            IsDemoColliderSet = false;
        }

        /// <summary>
        /// Load onboard files related to current demo flight plan.
        /// </summary>
        private void LoadDemoFlightPlanFiles()
        {
            LoadDemoMMCenter();
            LoadDemoFlightPlanStrips();
            LoadDemoFlightPlanPhotos();
            LoadDemoFlightPlanAirspaces();
            LoadDemoBackground();
            LoadDemoToolBar();
        }

        public static void SaveDemoFlightPlanFiles()
        {
            // These paths are relative to the process working directory and point into the
            // project's Resources folder.
            WriteFile("Assets/Resources/Demo Flight Plan Center.xml", DemoMMCenter);
            WriteFile("Assets/Resources/Demo Flight Plan Strips.xml", DemoStrips);
            WriteFile("Assets/Resources/Demo Flight Plan Photos.xml", DemoPhotos);
            WriteFile("Assets/Resources/Demo Flight Plan Airspaces.xml", DemoAirspaces);
            WriteFile("Assets/Resources/Demo Flight Plan GIS.xml", DemoGIS);
        }

        private static void WriteFile(string path, string text)
        {
            using (StreamWriter writeFile = new StreamWriter(path))
                writeFile.Write(text);
        }

        /// <summary>
        /// Load Demo Flight Plan Mid Meridian Center file on the phone.
        /// </summary>
        private void LoadDemoMMCenter()
        {
            TextAsset demo = Resources.Load("Demo Flight Plan Center") as TextAsset; // name of the file
            string text = demo.text;
            if (string.IsNullOrEmpty(text))
                return;
            // parse
            string[] mmStripString = text.Split(new string[] { "\r\n", "\n", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] mmCoordinates = mmStripString[0].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            // assign into mid-meridian position
            MidMeridianPosition.SetCenter(int.Parse(mmCoordinates[0]), int.Parse(mmCoordinates[1]));
        }

        /// <summary>
        /// Load Demo Flight Plan Strip File onto the phone.
        /// </summary>
        private void LoadDemoFlightPlanStrips()
        {
            // Only strips is replaced here. mmStrips and stripDictionary are appended to, so they
            // keep entries from any earlier load.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.strips = new List<FlyPlanStrip>();
            // for converting from normalized value to Unity coordinates
            LatitudeLongitudePosition latLong;
            latLong = new LatitudeLongitudePosition();
            MidMeridianPosition mmPos;
            mmPos = new MidMeridianPosition();
            // parse
            TextAsset demo = Resources.Load("Demo Flight Plan Strips") as TextAsset; // name of the file
            if (string.IsNullOrEmpty(demo.text))
                return;
            XElement root = XElement.Parse(demo.text); // the entire page

            // choose what the current Flight Plan is
            IEnumerable<XElement> runs = root.Descendants("Run");

            IEnumerable<XElement> trackupBackgroundPointsList = null;
            XElement x;
            Vector3 tempPoint;
            float totalAltitude = 0f;
            foreach (XElement el in runs) // iterate through all the strips
            {
                FlyPlanStrip strip = new FlyPlanStrip();
                x = el.Element("run_id");
                strip.id = int.Parse(x.Value);
                x = el.Element("user_id");
                strip.userId = int.Parse(x.Value);
                x = el.Element("sec_id");
                strip.sectionId = int.Parse(x.Value);
                x = el.Element("leg_id");
                strip.legId = int.Parse(x.Value);
                x = el.Element("DisplayedText");
                strip.displayString = x.Value;
                strip.legRequired = true;
                strip.legShown = true;
                strip.lineColorInOverview = Color.blue;
                strip.displayedFirstPhotoBorderColorInOverview = Color.blue;
                strip.displayedFirstPhotoFillColorInOverview = Color.blue;
                strip.displayedLastPhotoBorderColorInOverview = Color.blue;
                strip.displayedLastPhotoFillColorInOverview = Color.blue;

                if (Position.type == Position.Types.LatitudeLongitude)
                {
                    latLong.latitude = (float)double.Parse(el.Element("start.Latitude").Value, CultureInfo.InvariantCulture);
                    latLong.longitude = (float)double.Parse(el.Element("start.Longitude").Value, CultureInfo.InvariantCulture);
                    strip.startPosition = LatitudeLongitudePosition.NormlizedToUnity(latLong);
                    latLong.latitude = (float)double.Parse(el.Element("last.Latitude").Value, CultureInfo.InvariantCulture);
                    latLong.longitude = (float)double.Parse(el.Element("last.Longitude").Value, CultureInfo.InvariantCulture);
                    strip.endPosition = LatitudeLongitudePosition.NormlizedToUnity(latLong);
                }
                else if (Position.type == Position.Types.MidMeridian)
                {
                    mmPos.x = int.Parse(el.Element("start.mmX").Value);
                    mmPos.y = int.Parse(el.Element("start.mmY").Value);
                    strip.startPosition = MidMeridianPosition.NormlizedToUnity(mmPos);
                    mmPos.x = int.Parse(el.Element("last.mmX").Value);
                    mmPos.y = int.Parse(el.Element("last.mmY").Value);
                    strip.endPosition = MidMeridianPosition.NormlizedToUnity(mmPos);

                    // The same mid-meridian integers are parsed again to keep an unconverted copy
                    // of the run.
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.mmStrips.Add(
                        new MMStrip(
                            new MidMeridianPosition(int.Parse(el.Element("start.mmX").Value), int.Parse(el.Element("start.mmY").Value)),
                            new MidMeridianPosition(int.Parse(el.Element("last.mmX").Value), int.Parse(el.Element("last.mmY").Value))));
                }
                x = el.Element("alt1");
                strip.altitude = (float)double.Parse(x.Value, CultureInfo.InvariantCulture);
                // This per-run altitude is overwritten later by the average of all runs.
                strip.startPosition.y = strip.altitude;
                strip.endPosition.y = strip.startPosition.y;

                x = el.Element("single_foto_strip");
                strip.isSinglePhotoStrip = bool.Parse(x.Value);

                x = el.Element("single_foto_strip");
                strip.isSinglePhotoStrip = bool.Parse(x.Value);

                x = el.Element("spex.stripwidth");
                strip.specification = new RunSpecification();
                strip.specification.stripWidth = (float)double.Parse(x.Value, CultureInfo.InvariantCulture);

                // Strip width is kept, converted, only for mid-meridian data. In any other mode it
                // is forced to 0.
                if (Position.type == Position.Types.MidMeridian)
                {
                    strip.specification.stripWidth = MidMeridianPosition.NormlizedToUnity(strip.specification.stripWidth);
                }
                else
                {
                    strip.specification.stripWidth = 0;
                }

                // Corners are computed after the width is set, from positions still at this run's
                // own altitude.
                strip.stripCorners = strip.getFourCornersOfStrip();

                // Note that first photo index normally uses last photo index as its constraint (first must be smaller than, or equal to, the last), but that is not assured here.
                // Same with last photo index, it normally uses the first photo index as its constraint (i.e. last must be larger than, or equal to, the first.)
                // But that is not assured here.
                x = el.Element("firstfoto");
                strip.firstPhotoIndex = int.Parse(x.Value);
                x = el.Element("lastfoto");
                strip.lastPhotoIndex = int.Parse(x.Value);
                strip.displayedFirstPhotoIndex = strip.firstPhotoIndex;
                strip.displayedLastPhotoIndex = strip.lastPhotoIndex;

                if (Position.type == Position.Types.LatitudeLongitude)
                {
                    trackupBackgroundPointsList = el.Descendants("tbInWgs");
                }
                else if (Position.type == Position.Types.MidMeridian)
                {
                    trackupBackgroundPointsList = el.Descendants("tbInMM");
                }
                else
                {
                }
                if (trackupBackgroundPointsList != null)
                {
                    foreach (XElement tbPointXEl in trackupBackgroundPointsList)
                        strip.trackupBackgroundPoints.Add(Position.NormlizedToVector3(tbPointXEl.Value, " ", System.StringSplitOptions.RemoveEmptyEntries));
                }

                // collect the current altitude and disperse average altitude through all strips
                totalAltitude += strip.altitude;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Add(strip);

                // The key concatenates the ids with no separator. For example, ids 1,2,3,4 give
                // "1234", and 12,3,4,5 and 1,23,4,5 both give "12345". A repeated key replaces the
                // earlier entry.
                strip.dictionaryKey = strip.id.ToString() + strip.sectionId.ToString() + strip.legId.ToString() + strip.userId.ToString();
                ConfigurationFilesLoader.FlyPlanLoader_Instance.stripDictionary[strip.dictionaryKey] = strip;
            }

            // All runs share the average altitude. With no Run elements the float division is 0/0,
            // which gives NaN.
            FlyPlanStrip.Height = totalAltitude / ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count;
            foreach (FlyPlanStrip strip in ConfigurationFilesLoader.FlyPlanLoader_Instance.strips)
            {
                strip.startPosition.y = FlyPlanStrip.Height;
                strip.endPosition.y = FlyPlanStrip.Height;

                // adjust the elevation of the Trackup background points
                for (int pointIndex = 0; pointIndex < strip.trackupBackgroundPoints.Count; pointIndex++)
                {
                    tempPoint = strip.trackupBackgroundPoints[pointIndex];
                    // Background points sit 0.15 below the runs so the runs draw over them.
                    tempPoint.y = FlyPlanStrip.Height - 0.15f;
                    strip.trackupBackgroundPoints[pointIndex] = tempPoint;
                }
            }
            
            // This is called after heights are averaged, so the center object uses the final
            // positions.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.InitCenterObject();
        }

        /// <summary>
        /// Load Demo Flight Plan Photos onto the phone.
        /// </summary>
        private void LoadDemoFlightPlanPhotos()
        {
            // Photos take FlyPlanStrip.Height, so strips must be loaded first.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions = new List<FlightPlanPhotoPosition>();
            // convert first and last photos into a list of positions of the photos they represent
            TextAsset demo = Resources.Load("Demo Flight Plan Photos") as TextAsset; // name of the file
            if (string.IsNullOrEmpty(demo.text))
                return;
            // Lines are split on "\r\n", "\n" and "\r", so data with any of these line endings is
            // read line by line.
            string[] subStrings = demo.text.Split(new string[] { "\r\n", "\n", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int subStringIndex = 0; subStringIndex < subStrings.Length; subStringIndex++)
            {
                if (subStrings[subStringIndex].Length > 0)
                {
                    FlightPlanPhotoPosition photoPosition = ConfigurationFilesLoader.FlyPlanLoader_Instance.readFlyPlanPhotoPositions(subStrings[subStringIndex]);
                    photoPosition.position.y = FlyPlanStrip.Height;
                    photoPosition.type = FlightPlanPhotoPosition.Type.Index;
                    photoPosition.flagged = false;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Add(photoPosition);
                }
            }
        }

        /// <summary>
        /// Load Demo Flight Plan Airspaces onto the phone.
        /// </summary>
        private void LoadDemoFlightPlanAirspaces()
        {
            // parse
            ConfigurationFilesLoader.AirspaceLoader_Instance.TotalAirspacesPointCount = 0;
            Vector3 tempPoint;
            char[] numberDividors = new char[] { ' ' };
            string[] coordinates;
            TextAsset demo = Resources.Load("Demo Flight Plan Airspaces") as TextAsset; // name of the file
            if (string.IsNullOrEmpty(demo.text))
                return;
            XElement root = XElement.Parse(demo.text); // the entire page
            // Each Airspace element becomes one airspace with its own point list.
            IEnumerable<XElement> airspaces = root.Descendants("Airspace"); // the FIRST occurance ... 1 iteration
            IEnumerable<XElement> xePoints;
            List<Vector3> totalPoints = new List<Vector3>();
            foreach (XElement el in airspaces) // iterate through all the airspaces
            {
                Airspace airspace = new Airspace();
                airspace.positions = new List<Vector3>();
                airspace.template_nr = long.Parse(el.Element("template_nr").Value);
                airspace.back_nr = long.Parse(el.Element("back_nr").Value);
                airspace.template_name = el.Element("template_name").Value;
                airspace.ICAO = el.Element("AirspaceICAO").Value;

                ConfigurationFilesLoader.AirspaceLoader_Instance.assignAirspaceCategoryAndSubcategory(el.Element("Category").Value, el.Element("SubCategory").Value, airspace);

                airspace.color.r = (float)double.Parse(el.Element("ColorR").Value, CultureInfo.InvariantCulture);
                airspace.color.g = (float)double.Parse(el.Element("ColorG").Value, CultureInfo.InvariantCulture);
                airspace.color.b = (float)double.Parse(el.Element("ColorB").Value, CultureInfo.InvariantCulture);
                airspace.minimumHeightInFeet = (float)double.Parse(el.Element("LLimit_ft").Value, CultureInfo.InvariantCulture);
                airspace.maximumHeightInFeet = (float)double.Parse(el.Element("ULimit_ft").Value, CultureInfo.InvariantCulture);

                if (Position.type == Position.Types.LatitudeLongitude)
                {
                    airspace.center = LatitudeLongitudePosition.NormlizedToUnity((float)double.Parse(el.Element("Center_Lat").Value, CultureInfo.InvariantCulture), (float)double.Parse(el.Element("Center_Long").Value, CultureInfo.InvariantCulture));
                    xePoints = el.Descendants("PointLatLong"); // the SECOND occurance ... number of points . iterations
                }
                else if (Position.type == Position.Types.MidMeridian)
                {
                    airspace.center = MidMeridianPosition.NormlizedToUnity(int.Parse(el.Element("Center_X").Value), int.Parse(el.Element("Center_Y").Value));
                    xePoints = el.Descendants("mmXY"); // the SECOND occurance ... number of points . iterations
                }
                else
                {
                    // With any other position type, no airspace is loaded, including any later
                    // ones.
                    break;
                }
                // Center height is the midpoint of the limits in feet. For example, 0 and 2000
                // give 1000. The outline points use the strip height instead.
                airspace.center.y = (airspace.minimumHeightInFeet + airspace.maximumHeightInFeet) / 2;
                foreach (XElement elPoint in xePoints) // all points of each airspace
                {
                    coordinates = elPoint.Value.Split(numberDividors, System.StringSplitOptions.RemoveEmptyEntries);
                    tempPoint = Position.NormlizedToVector3(coordinates[0], coordinates[1]);
                    // Outline points lie on the flight plan plane regardless of the airspace
                    // limits.
                    tempPoint.y = FlyPlanStrip.Height;
                    airspace.positions.Add(tempPoint);
                    totalPoints.Add(tempPoint);
                }

                airspace.displayAirspace();
                ConfigurationFilesLoader.AirspaceLoader_Instance.airspaces.Add(airspace);
                // This keeps a running total of outline points across all airspaces after
                // TotalAirspacesPointCount was reset to 0 above.
                ConfigurationFilesLoader.AirspaceLoader_Instance.TotalAirspacesPointCount += airspace.positions.Count;
            }
        }

        /// <summary>
        /// Load Background onto the phone.
        /// </summary>
        private void LoadDemoBackground()
        {
            /*
             * - this method covers the <TEC_GIS> XML node
             * - this is to parse lines from TEC_GIS.in file
            */

            // parse
            TextAsset demo = Resources.Load("Demo Flight Plan GIS") as TextAsset; // name of the file
            if (string.IsNullOrEmpty(demo.text))
                return;
            XElement root = XElement.Parse(demo.text); // the entire page
            IEnumerable<XElement> lines = root.Descendants("Line"); // "Line" is the parent node, a <Line> element has 4 elements: LineIndex, Color, (PointLatLong||mmXY), and ShowInTrackup

            IEnumerable<XElement> xePoints;
            Color lineColor = new Color();
            List<Vector3> lineCoordinates;
            Vector3 tempPoint;
            char[] numberDividors = new char[] { ' ' };
            string[] coordinates;
            int lineIndex;
            // This relies on FlyPlanStrip.Height set while loading strips. Lines sit 0.15 below
            // the runs, like the trackup background points.
            float gisLineY = FlyPlanStrip.Height - 0.15f; // offset the elevation of the strips
            
            bool lineShown;
            foreach (XElement el in lines) // iterate through all the lines
            {
                lineCoordinates = new List<Vector3>();
                lineIndex = int.Parse(el.Element("LineIndex").Value);
                lineColor.r = (float)double.Parse(el.Element("ColorR").Value, CultureInfo.InvariantCulture);
                lineColor.g = (float)double.Parse(el.Element("ColorG").Value, CultureInfo.InvariantCulture);
                lineColor.b = (float)double.Parse(el.Element("ColorB").Value, CultureInfo.InvariantCulture);
                // Unity Color channels run 0 to 1, so 255 saturates to fully opaque.
                lineColor.a = 255; // lines' opacity are all settled on 100%
                // A line with no ShowInTrackup element is hidden in trackup.
                lineShown = bool.Parse(xmlHelper.getElementValue(el, "ShowInTrackup", "false"));
                if (Position.type == Position.Types.LatitudeLongitude)
                {
                    xePoints = el.Descendants("PointLatLong"); // the NUMBER of points in the line
                }
                else if (Position.type == Position.Types.MidMeridian)
                {
                    xePoints = el.Descendants("mmXY"); // the SECOND occurance ... number of points . iterations
                }
                else
                {
                    // With any other position type, no line is loaded, including any later ones.
                    break;
                }
                foreach (XElement elPoint in xePoints) // all the points in the line
                {
                    coordinates = elPoint.Value.Split(numberDividors, System.StringSplitOptions.RemoveEmptyEntries);
                    tempPoint = Position.NormlizedToVector3(coordinates[0], coordinates[1]);
                    tempPoint.y = gisLineY;
                    lineCoordinates.Add(tempPoint);
                }
                
                // Lines are appended to the existing list, which is not cleared here.
                ConfigurationFilesLoader.BackgroundLoader_Instance.lines.Add(new Background(lineCoordinates, lineColor, lineShown));
            }
        }

        /// <summary>
        /// Load movie scripted tutorial
        /// </summary>
        private void LoadDemoToolBar()
        {
            // The button list is replaced before parsing, so an empty file leaves no buttons.
            ConfigurationFilesLoader.ToolBar_Instance.Buttons = new List<Button>();
            TextAsset demo = Resources.Load("Demo Buttons") as TextAsset; // name of the file
            if (string.IsNullOrEmpty(demo.text))
                return;

            XElement root = XElement.Parse(demo.text); // the entire page
            IEnumerable<XElement> buttons = root.Descendants("Button"); // parent

            foreach (XElement el in buttons) // iterate through all the buttons
            {
                int index = int.Parse(el.Attribute("index").Value);
                string name = el.Attribute("name").Value;
                bool bEnabled = bool.Parse(el.Attribute("enabled").Value);
                bool bToggled = bool.Parse(el.Attribute("toggled").Value);
                bool bShown = bool.Parse(el.Attribute("shown").Value);

                // Buttons are added in file order. The index attribute is passed on, not used for
                // sorting here.
                ConfigurationFilesLoader.ToolBar_Instance.AddButton(index, name, bEnabled, bToggled);
            }
        }

        /// <summary>
        /// After loading all of the onboard demo files, set the app to demo mode.
        /// </summary>
        private void SetDemoMode()
        {
            // GPS is marked active so the app accepts the simulated demo flight.
            ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive = true;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.InitSubFlightPlans();
        }

        public void ToggleDemoCamera()
        {
            IsDemoCamera = !IsDemoCamera;

            if (IsDemoCamera)
            {
                // While the demo camera is on, the panel pulses between full and half alpha.
                DemoCameraPanel.SetTweenPlayStyle(tween_types.ALPHA, UITweener.Style.PingPong);
                DemoCameraPanel.SetTweenAlphaFromTo(1f, 0.5f);
                DemoCameraPanel.PlayTweenFoward(tween_types.ALPHA);
                ConfigurationFilesLoader.AirplaneController_Instance.Demo3DModel.SetActive(true);
                ConfigurationFilesLoader.AirplaneController_Instance.AirplaneTopDownObject.GetComponent<SpriteRenderer>().enabled = false;
                ConfigurationFilesLoader.AirplaneController_Instance.AirplaneTopDownObject.SetActiveChildren(false);
            }
            else
            {
                // When it is turned off, a single fade to 0.25 alpha plays and the top-down sprite
                // returns.
                DemoCameraPanel.SetTweenPlayStyle(tween_types.ALPHA, UITweener.Style.Once);
                DemoCameraPanel.SetTweenAlphaFromTo(1f, 0.25f);
                DemoCameraPanel.PlayTweenFoward(tween_types.ALPHA);
                ConfigurationFilesLoader.AirplaneController_Instance.Demo3DModel.SetActive(false);
                ConfigurationFilesLoader.AirplaneController_Instance.AirplaneTopDownObject.GetComponent<SpriteRenderer>().enabled = true;
                ConfigurationFilesLoader.AirplaneController_Instance.AirplaneTopDownObject.SetActiveChildren(true);
            }
        }
    }
}
