/*
 * Turns incoming update packets, each a short header code plus a delimited text payload, into
 * display state. processAnUpdPacket is the entry point: it refreshes AirplaneHeading, then picks
 * one parser by header and passes any unmatched header to the packet processor's
 * unrecognized-packet handler. Each parser splits its payload on commas, tildes, '#' or ';' and
 * writes the parsed values into static fields of view scripts or into singleton objects reached
 * through ConfigurationFilesLoader. Every parser catches and logs its own exceptions, so a short
 * or malformed payload keeps any values written before the failure and leaves the rest as they
 * were. Navigation and photo payloads are stored raw, and updateDisplayStatusEntries later reads
 * them as name,value pairs into GlobalVariables.displayStatusEntries.
 */
using System;
using System.Linq;
using System.Globalization;

using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// All members are static, so the class holds one shared set of parsing state for the whole
    /// program, and the two update counters persist across every packet until the process ends.
    /// </summary>
    public class DisplayStatusEntryUpdater
    {
        /// <summary>
        /// Recomputed at the start of every packet, including unrecognized ones, as receivedHeading
        /// plus Convergence with no wrap into a 0 to 360 range; for example 350 plus 15 is stored
        /// as 365.
        /// </summary>
        public static float AirplaneHeading = 0;

        /// <summary>
        /// Panel header codes compared against the packet header in processAnUpdPacket; a header
        /// must equal one of these exactly for its parser to run.
        /// </summary>
        private const string AltitudeDeviationPanelHeader = "P01";
        private const string CameraMountPanelHeader = "P02";
        private const string CameraPanelHeader = "P03";
        private const string CopyrightPanelHeader = "P04";
        private const string CourseDeviationPanelHeader = "P05";
        private const string CrossCoursePanelHeader = "P06";
        private const string CrossTrackPanelHeader = "P07";
        private const string CSUPanelHeader = "P08";
        private const string CsuWarningPanelHeader = "P09";
        private const string DriftPanelHeader = "P10";
        private const string EndOfRunPanelHeader = "P11";
        private const string ErrorPanelHeader = "P12";
        private const string GpsLedPanelHeader = "P13";
        private const string HeadingPanelHeader = "P14";
        private const string IndicatorsPanelHeader = "P15";
        private const string ListPanelHeader = "P16";
        private const string MidasPanelHeader = "P17";
        private const string ModePanelHeader = "P18";
        private const string NavigationPanelHeader = "P19";
        private const string PhotoLedPanelHeader = "P20";
        private const string PhotoPanelHeader = "P21";
        private const string PopupPanelHeader = "P22";
        private const string PosPanelHeader = "P23";
        private const string PsuPanelHeader = "P24";
        private const string RunAbortPanelHeader = "P25";
        private const string RunSelectionPanelHeader = "P26";
        private const string SCANNERPanelHeader = "P27";
        private const string SideProfilePanelHeader = "P28";
        private const string SmallPlanePanelHeader = "P29";
        private const string SpeedDeviationPanelHeader = "P30";
        private const string StatusBarBottomPanelHeader = "P31";
        private const string StatusBarTopPanelHeader = "P32";
        private const string VerticalSpeedPanelHeader = "P33";
        private const string WarningPanelHeader = "P34";

        /// <summary>
        /// Header codes for track-up view geometry and run tracking packets, dispatched by the same
        /// chain as the panel headers.
        /// </summary>
        private const string TrackupDistanceHeader = "P50";
        private const string TasAndBankHeader = "P51";
        private const string RunOutlineHeader = "P52";
        private const string AirplanePhotoCornerHeader = "P53";
        private const string DistanceMarkerHeader = "P54";
        private const string HeadingLineHeader = "P57";
        private const string LastRunAttemptHeader = "P58";
        private const string RunAdjustHeader = "P59";
        /// <summary>
        /// Counter from the last accepted P29 packet; since it starts at 0, a first packet whose
        /// counter is 0 is treated as a repeat and ignored.
        /// </summary>
        private static int updateCountForSmallPanelPacket = 0;
        /// <summary>
        /// Set to true by every P29 packet that reaches the parser, repeats included, and never
        /// cleared in this class, so clearing it is up to the code that reads it.
        /// </summary>
        public static bool SmallPanelPacketReceivedInInterval = false;
        /// <summary>
        /// Counter from the last fully applied P59 packet; it is stored only after the whole packet
        /// has been applied, so a packet that throws partway is tried again when it next arrives
        /// with the same counter.
        /// </summary>
        private static int updateCountForRunAdjust = 0;

        /// <summary>
        /// Entry point for one packet. No try block wraps the dispatch, so an exception thrown
        /// here, such as from a null data string when a panel payload is stored, reaches the
        /// caller; exceptions inside the parsers are caught and logged.
        /// </summary>
        public static void processAnUpdPacket(String header, String data)
        {
            // Runs before any header check, so the heading tracks the airplane controller on every
            // packet, whatever its type.
            AirplaneHeading = AirplaneControllerScript.receivedHeading + AirplaneControllerScript.Convergence;
            // The header codes are all distinct, so at most one branch matches and the order of
            // the checks decides nothing.
            if (string.Compare(header, NavigationPanelHeader) == 0)
            {
                // The navigation payload is only stored here; it is split into name,value pairs
                // later, when updateDisplayStatusEntries runs.
                DisplayStatusPanel.navigationPanel.panelValues = data.ToString();
            }
            else if (string.Compare(header, PhotoPanelHeader) == 0)
            {
                // The photo payload is also kept raw until updateDisplayStatusEntries parses it.
                DisplayStatusPanel.photoPanel.panelValues = data.ToString();
            }
            else if (string.Compare(header, CrossCoursePanelHeader) == 0)
            {
                processCrossCoursePanelData(data);
            }
            else if (string.Compare(header, CameraPanelHeader) == 0)
            {
                processCameraPanelData(data);
            }
            else if (string.Compare(header, AltitudeDeviationPanelHeader) == 0)
            {
                processAltitudeDeviationPanelData(data);
            }
            else if (string.Compare(header, CameraMountPanelHeader) == 0)
            {
                processCameraMountPanelData(data);
            }
            else if (string.Compare(header, DriftPanelHeader) == 0)
            {
                processDriftPanelData(data);
            }
            else if (string.Compare(header, CourseDeviationPanelHeader) == 0)
            {
                processCourseDeviationPanelData(data);
            }
            else if (string.Compare(header, PhotoLedPanelHeader) == 0)
            {
                processPhotoLedPanelData(data);
            }
            else if (string.Compare(header, EndOfRunPanelHeader) == 0)
            {
                processEndRunPanelData(data);
            }
            else if (string.Compare(header, StatusBarTopPanelHeader) == 0)
            {
                processStatusBarTopPanelData(data);
            }
            else if (string.Compare(header, CrossTrackPanelHeader) == 0)
            {
                processCrossTrackPanelData(data);
            }
            else if (string.Compare(header, HeadingPanelHeader) == 0)
            {
                processHeadingPanelData(data);
            }
            else if (string.Compare(header, PosPanelHeader) == 0)
            {
                processPosPanelData(data);
            }
            else if (string.Compare(header, TrackupDistanceHeader) == 0)
            {
                processTrackupDistanceData(data);
            }
            else if (string.Compare(header, TasAndBankHeader) == 0)
            {
                processTasAndBankData(data);
            }
            else if (string.Compare(header, RunOutlineHeader) == 0)
            {
                processRunOutlineData(data);
            }
            else if (string.Compare(header, AirplanePhotoCornerHeader) == 0)
            {
                processAirplaneRectangleData(data);
            }
            else if (string.Compare(header, DistanceMarkerHeader) == 0)
            {
                processDistanceMarkers(data);
            }
            else if (string.Compare(header, HeadingLineHeader) == 0)
            {
                processHeadingLineData(data);
            }
            else if (string.Compare(header, LastRunAttemptHeader) == 0)
            {
                processLastRunAttemptPacket(data);
            }
            else if (string.Compare(header, RunAdjustHeader) == 0)
            {
                processLastRunAdjustPacket(data);
            }
            else if (string.Compare(header, SmallPlanePanelHeader) == 0) // P29
            {
                processSmallPlanePanelPacket(data);
            }
            else
            {
                // Headers that match none of the branches go here with their payload unchanged.
                ConfigurationFilesLoader.UdpPacketProcessor_Instance.processUnrecongizedPacket(header, data);
                return;
            }
        }


        /// <summary>
        /// Interleaves two arrays: for t1 {a,b,c} and t2 {x} the loop produces {a,x,b,c}, and once
        /// the shorter array runs out the rest of the longer one follows in order.
        /// </summary>
        private static string[] mergeTwoLists(string[] textOneLines, string[] textTwoLines)
        //array = merge t1 and t2: t1[0], t2[0], t1[1], t2[1],...,
        {
            if (textOneLines == null && textOneLines == null)
            {
                return null;
            }
            else if (textOneLines == null)
            {
                return textTwoLines;
            }
            else if (textTwoLines == null)
            {
                return textOneLines;
            }
            // Sized to the sum of both lengths, so every element has a slot and mergedIndex ends
            // equal to mergedList.Length.
            string[] mergedList = new string[textOneLines.Length + textTwoLines.Length];
            int mergedIndex = 0;
            // Runs to the longer length, and each inner check copies only from an array that still
            // has an element at i.
            for (int i = 0; (i < textOneLines.Length) || (i < textTwoLines.Length); i++)
            {
                if (i < textOneLines.Length)
                {
                    mergedList[mergedIndex] = textOneLines[i];
                    mergedIndex++;
                }
                if (i < textTwoLines.Length)
                {
                    mergedList[mergedIndex] = textTwoLines[i];
                    mergedIndex++;
                }
            }
            return mergedList;
        }

        /// <summary>
        /// Joins the arguments into one string separated by ", ", with Vector3 values formatted by
        /// the toStringExt extension; a null or empty list gives an empty string.
        /// </summary>
        private static string printList(params object[] list)
        //return string of all items in list
        {
            string str = string.Empty;
            for (int i = 0; (list != null) && (i < list.Length); i++)
            {
                if (list[i].GetType() == typeof(Vector3))
                {
                    str += ((Vector3)list[i]).toStringExt();
                }
                else
                {
                    str += list[i].ToString();
                }
                // Adds no separator after the last item, so (1, 2) becomes "1, 2".
                if (i < list.Length - 1)
                {
                    str += ", ";
                }
            }
            return str;
        }

        /// <summary>
        /// Expects at least eleven comma fields: five camera texts, then two RGB triples. The texts
        /// are assigned before the colors are parsed, so a bad color field is logged but the five
        /// texts stay updated.
        /// </summary>
        public static void processCameraPanelData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                ConfigurationFilesLoader.StatusPanel_Instance.CameraText1 = temp[0];
                ConfigurationFilesLoader.StatusPanel_Instance.CameraText2 = temp[1];
                ConfigurationFilesLoader.StatusPanel_Instance.CameraText3 = temp[2];
                ConfigurationFilesLoader.StatusPanel_Instance.CameraText4 = temp[3];
                ConfigurationFilesLoader.StatusPanel_Instance.CameraText5 = temp[4];
                // Fields 5 to 7 and 8 to 10 are read as the background and text color triples,
                // parsed with ColorParser.
                Color32 bgColor = ColorParser.ParseColor32Strings(temp[5], temp[6], temp[7]);
                Color32 textColor = ColorParser.ParseColor32Strings(temp[8], temp[9], temp[10]);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Expects two multi-line text fields followed by two RGB triples. Each text field is split
        /// on CR and LF and the two line lists are interleaved, and the first four merged lines
        /// become CameraMountText1 to CameraMountText4.
        /// </summary>
        public static void processCameraMountPanelData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] lists = data.Split(separators);
                char[] split1 = { '\r', '\n' };
                // StringSplitOptions.None keeps empty entries, so "A\r\nB" splits into "A", "",
                // "B", and the empty string takes one of the four text slots.
                String[] firstLines = lists[0].Split(split1, System.StringSplitOptions.None);
                char[] split2 = { '\r', '\n' };
                String[] secondLines = lists[1].Split(split2, System.StringSplitOptions.None);
                string[] merged2blists = mergeTwoLists(firstLines, secondLines);
                // Both colors are parsed before the text loop, so an invalid color field throws
                // before any mount text is written.
                Color32 bgColor = ColorParser.ParseColor32Strings(lists[2], lists[3], lists[4]);
                Color32 textColor = ColorParser.ParseColor32Strings(lists[5], lists[6], lists[7]);
                // For field 0 "A\nB" and field 1 "C\nD" the merged list is A, C, B, D, giving
                // Text1=A, Text2=C, Text3=B and Text4=D; any merged lines after the fourth are not
                // assigned.
                for (int i = 0; i < merged2blists.Length; i++)
                {
                    if (i == 0)
                    {
                        ConfigurationFilesLoader.StatusPanel_Instance.CameraMountText1 = merged2blists[i];
                    }
                    else if (i == 1)
                    {
                        ConfigurationFilesLoader.StatusPanel_Instance.CameraMountText2 = merged2blists[i];
                    }
                    else if (i == 2)
                    {
                        ConfigurationFilesLoader.StatusPanel_Instance.CameraMountText3 = merged2blists[i];
                    }
                    else if (i == 3)
                    {
                        ConfigurationFilesLoader.StatusPanel_Instance.CameraMountText4 = merged2blists[i];
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Splits and interleaves two line lists the way the camera mount parser does, but with
        /// empty lines removed; a payload without a comma fails at lists[1], and the failure is
        /// logged.
        /// </summary>
        public static void processDriftPanelData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] lists = data.Split(separators);
                char[] split1 = { '\r', '\n' };
                String[] firstLines = lists[0].Split(split1, System.StringSplitOptions.RemoveEmptyEntries);
                char[] split2 = { '\r', '\n' };
                String[] secondLines = lists[1].Split(split2, System.StringSplitOptions.RemoveEmptyEntries);
                string[] merged2blists = mergeTwoLists(firstLines, secondLines);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Both values are parsed with the invariant culture, so the decimal separator must be a
        /// dot, and they are narrowed from double to float for the gauge panel.
        /// </summary>
        public static void processCrossCoursePanelData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                double crossCourse = double.Parse(temp[0], CultureInfo.InvariantCulture);
                double selectedRunCrossCourse = double.Parse(temp[1], CultureInfo.InvariantCulture);
                GagePanelScript.CrossCourseValue = (float)crossCourse;
                GagePanelScript.CrossCourseSelectedRunValue = (float)selectedRunCrossCourse;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// The deviation must be a whole number because int.Parse rejects "3.5", and it is stored
        /// negated; for "12,0.5" the gauge gets -12 and an increment of 0.5f.
        /// </summary>
        public static void processCourseDeviationPanelData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                // int.Parse here uses the current culture, unlike the invariant-culture double
                // parse on the next line.
                int courseDeviation = int.Parse(temp[0]);
                double courseDeviationIncrement = double.Parse(temp[1], CultureInfo.InvariantCulture);
                GagePanelScript.CourseDeviationValue = -courseDeviation;
                GagePanelScript.CourseDeviationIncrement = (float)courseDeviationIncrement;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Fields 0 to 4 are always required: increment per second, planned altitude, planned
        /// source, live altitude and current source. When the packet has more than six fields,
        /// fields 5 to 9 are also read: three 0/1 flags and two colors whose components are
        /// separated by '-'.
        /// </summary>
        public static void processAltitudeDeviationPanelData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                double incrementPerSecond = double.Parse(temp[0], CultureInfo.InvariantCulture);
                int plannedAltitude = int.Parse(temp[1]);
                string plannedAltSource = (temp[2]);
                int liveAltitude = int.Parse(temp[3]);
                string currentAltSource = temp[4];
                bool mslTextAbovePanel = false;
                bool movingAirplaneInAltitudeDeviationPanel = false;
                Color32 airplaneMoveArrowAfterRunColor = Color.yellow;
                bool thickLineShown = false;
                Color32 thickLineColor = Color.black;
                // Any nonzero flag value counts as true, so "2" enables the option just as "1"
                // does.
                if (temp.Length > 6)
                {
                    mslTextAbovePanel = (int.Parse(temp[5]) == 0 ? false : true);
                    movingAirplaneInAltitudeDeviationPanel = (int.Parse(temp[6]) == 0 ? false : true);
                    airplaneMoveArrowAfterRunColor = ColorParser.ParseColor32Strings(temp[7], '-');
                    thickLineShown = (int.Parse(temp[8]) == 0 ? false : true);
                    thickLineColor = ColorParser.ParseColor32Strings(temp[9], '-');
                }
                // Panel values are written only after every field has parsed, so one bad field
                // leaves the whole panel unchanged.
                ConfigurationFilesLoader.StatusPanel_Instance.AltitudeDeviationIncrement = (float)incrementPerSecond;
                ConfigurationFilesLoader.StatusPanel_Instance.PlanAltitudeValue = plannedAltitude;
                ConfigurationFilesLoader.StatusPanel_Instance.PlanAltitudeSourceText = plannedAltSource.ToString();
                ConfigurationFilesLoader.StatusPanel_Instance.RunAltitudeValue = liveAltitude;
                // Uses the absolute value of the planned altitude, so -500 and 500 give the same
                // digit text, followed by the planned source string.
                ConfigurationFilesLoader.StatusPanel_Instance.PlanAltValueSourceText = StatusPanelScript.Get3DigitNumberString(Math.Abs(plannedAltitude)) + plannedAltSource;
                ConfigurationFilesLoader.StatusPanel_Instance.PlanAltValueSourceText = StatusPanelScript.Get3DigitNumberString(Math.Abs(plannedAltitude)) + plannedAltSource;
                StatusPanelScript.AltitudeDeviationPanelMslText = currentAltSource.ToString();
                // For a short packet the StatusPanelScript flags and colors keep whatever an
                // earlier long packet set, because this guard skips writing them rather than
                // resetting them to the local defaults.
                if (temp.Length > 6)
                {
                    StatusPanelScript.movingAirplaneInAltitudeDeviationPanel = movingAirplaneInAltitudeDeviationPanel;
                    StatusPanelScript.AltitudeDeviationPanelArrowColor = airplaneMoveArrowAfterRunColor;
                    StatusPanelScript.mslTextAbovePanel = mslTextAbovePanel;
                    StatusPanelScript.AltitudeDeviationPanelThickLineShown = thickLineShown;
                    StatusPanelScript.AltitudeDeviationPanelThickLineColor = thickLineColor;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Expects a counter, a top text, a bottom text and a flash flag, separated by commas.
        /// </summary>
        public static void processSmallPlanePanelPacket(String data)
        {
            try
            {
                char[] separators = { ',' };
                // Empty fields are removed, so an empty top text shifts the later fields left:
                // "5,,B,1" becomes ["5","B","1"] and reading temp[3] then throws.
                String[] temp = data.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
                // Set before the counter is parsed, so even a malformed or repeated P29 packet
                // marks the interval as having received one.
                SmallPanelPacketReceivedInInterval = true;
                int packetCount = int.Parse(temp[0]);
                // A repeated counter means the panel already shows this content, so the rest of
                // the packet is skipped.
                if(packetCount == updateCountForSmallPanelPacket)
                {
                    return;
                }
                updateCountForSmallPanelPacket = packetCount;
                string topText = temp[1].ToString();
                string bottomText = temp[2].ToString();
                // Any value other than exactly "0" selects the flashing color, including "1",
                // "true" or " 0".
                bool isFlashed = temp[3] != "0";
                ConfigurationFilesLoader.MslSmallPlanePanel_Instance.topText = topText;
                ConfigurationFilesLoader.MslSmallPlanePanel_Instance.bottomText = bottomText;
                if(isFlashed == false)
                {
                    ConfigurationFilesLoader.MslSmallPlanePanel_Instance.currentColor = 
                        ConfigurationFilesLoader.MslSmallPlanePanel_Instance.defaultColor;
                }
                else
                {
                    ConfigurationFilesLoader.MslSmallPlanePanel_Instance.currentColor =
                        ConfigurationFilesLoader.MslSmallPlanePanel_Instance.flashingColor;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Clears the small plane panel's texts and restores its default color. An empty top text
        /// means the panel is already cleared, so the method returns without writing anything.
        /// </summary>
        public static void resetSmallPlanePanelPacket()
        {
            // Requires topText to be non-null.
            if (ConfigurationFilesLoader.MslSmallPlanePanel_Instance.topText.Length == 0)
            {
                return;
            }
            // The update counter is not reset here, so a later P29 packet that repeats the last
            // accepted counter is still ignored and the panel stays blank.
            ConfigurationFilesLoader.MslSmallPlanePanel_Instance.topText = string.Empty;
            ConfigurationFilesLoader.MslSmallPlanePanel_Instance.bottomText = string.Empty;
            ConfigurationFilesLoader.MslSmallPlanePanel_Instance.currentColor =
                ConfigurationFilesLoader.MslSmallPlanePanel_Instance.defaultColor;
        }

        /// <summary>
        /// Two comma fields are copied as text; a payload with no comma fails at temp[1] after
        /// CrossTrackText1 has already been written.
        /// </summary>
        public static void processCrossTrackPanelData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                ConfigurationFilesLoader.StatusPanel_Instance.CrossTrackText1 = temp[0];
                ConfigurationFilesLoader.StatusPanel_Instance.CrossTrackText2 = temp[1];
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Takes a status text and three color components. Each component must fit a byte, so "256"
        /// or "-1" throws and nothing is written.
        /// </summary>
        public static void processPhotoLedPanelData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                string cameraShootingStatus = temp[0];
                byte data_photo_led_red = byte.Parse(temp[1]);
                byte data_photo_led_green = byte.Parse(temp[2]);
                byte data_photo_led_blue = byte.Parse(temp[3]);
                ConfigurationFilesLoader.StatusPanel_Instance.PhotoLEDText = cameraShootingStatus.ToString();
                // Alpha is fixed at 192, so the LED background is always partly transparent
                // whatever color the packet sends.
                ConfigurationFilesLoader.StatusPanel_Instance.PhotoLEDBGColor = new Color32(data_photo_led_red, data_photo_led_green, data_photo_led_blue, 192);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        // udp data sample: QA RUN COMPLETE~QA RUN COMPLETE~0~255~0~0~255~255~
        //analysis and display at the end of (RUN COMPLETE)
        public static void processEndRunPanelData(String data)
        {
            try
            {
                // Fields are separated by '~'. For the sample above, both texts are "QA RUN
                // COMPLETE", the text color is (0,255,0), the background is (0,255,255), and the
                // empty field after the trailing '~' is ignored.
                char[] separators = { '~' };
                String[] temp = data.Split(separators);
                string endOfRunText2 = temp[1];
                string endOfRunText1 = temp[0];
                byte endOfRuntTextColorR = byte.Parse(temp[2]);
                byte endOfRuntTextColorG = byte.Parse(temp[3]);
                byte endOfRuntTextColorB = byte.Parse(temp[4]);
                byte endOfRunBGColorR = byte.Parse(temp[5]);
                byte endOfRunBGColorG = byte.Parse(temp[6]);
                byte endOfRunBGColorB = byte.Parse(temp[7]);
                // The texts are assigned only when they differ, so an unchanged text causes no
                // assignment, while both colors below are assigned on every packet.
                if (endOfRunText1 != ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1)
                {
                    ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText1 = endOfRunText1;
                }
                if (endOfRunText2 != ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText2)
                {
                    ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunText2 = endOfRunText2;
                }
                // Both colors use full alpha 255, unlike the photo LED background.
                ConfigurationFilesLoader.StatusPanel_Instance.EndOfRuntTextColor = new Color32(endOfRuntTextColorR, endOfRuntTextColorG, endOfRuntTextColorB, 255);

                ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunBGColor = new Color32(endOfRunBGColorR, endOfRunBGColorG, endOfRunBGColorB, 255);

            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        // top status bar label text
        public static void processStatusBarTopPanelData(String data)
        {
            try
            {
                // Expects seven '~' fields: the label text, then the text RGB triple, then the
                // background RGB triple, each component a byte.
                char[] separators = { '~' };
                String[] temp = data.Split(separators);
                string topStatusBarText = temp[0];
                byte topStatusBarR = byte.Parse(temp[1]);
                byte topStatusBarG = byte.Parse(temp[2]);
                byte topStatusBarB = byte.Parse(temp[3]);
                byte topStatusBarBGR = byte.Parse(temp[4]);
                byte topStatusBarBGG = byte.Parse(temp[5]);
                byte topStatusBarBGB = byte.Parse(temp[6]);
                // All three values are assigned only after all six color components have parsed.
                ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarText = topStatusBarText;
                ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarTextColor = new Color32(topStatusBarR, topStatusBarG, topStatusBarB, 255);
                ConfigurationFilesLoader.StatusPanel_Instance.TopStatusBarBGColor = new Color32(topStatusBarBGR, topStatusBarBGG, topStatusBarBGB, 255);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies two comma fields into the heading panel texts; a payload with fewer than two
        /// fields is logged after the first text is set.
        /// </summary>
        public static void processHeadingPanelData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                ConfigurationFilesLoader.StatusPanel_Instance.HeadingPanelText1 = temp[0];
                ConfigurationFilesLoader.StatusPanel_Instance.HeadingPanelText2 = temp[1];
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies three comma fields into the POS panel texts in order, and stops at the first
        /// missing one.
        /// </summary>
        public static void processPosPanelData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                ConfigurationFilesLoader.StatusPanel_Instance.POSText1 = temp[0];
                ConfigurationFilesLoader.StatusPanel_Instance.POSText2 = temp[1];
                ConfigurationFilesLoader.StatusPanel_Instance.POSText3 = temp[2];
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        // trackup distance sent through udp
        public static void processTrackupDistanceData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                // Both trackup texts are stored as received, without numeric parsing.
                ConfigurationFilesLoader.StatusPanel_Instance.TrackupText1 = temp[0];
                ConfigurationFilesLoader.StatusPanel_Instance.TrackupText2 = temp[1];
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }
        /// <summary>
        /// Expects twelve comma fields: TAS, bank, then five coordinate pairs converted with
        /// Position.NormlizedToVector3. All the pairs must parse before anything is stored.
        /// </summary>
        public static void processTasAndBankData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                // Parsed with the invariant culture, so the decimal separator must be a dot.
                double tasValue = double.Parse(temp[0], CultureInfo.InvariantCulture);
                double bankValue = double.Parse(temp[1], CultureInfo.InvariantCulture);
                Vector3 firstPoint = Position.NormlizedToVector3(temp[2], temp[3]);
                Vector3 turnRadiusEndPoint1 = Position.NormlizedToVector3(temp[4], temp[5]);
                Vector3 turnRadiusEndPoint2 = Position.NormlizedToVector3(temp[6], temp[7]);
                Vector3 turnRadiusCenterPoint1 = Position.NormlizedToVector3(temp[8], temp[9]);
                Vector3 turnRadiusCenterPoint2 = Position.NormlizedToVector3(temp[10], temp[11]);
                // The int cast truncates toward zero: TAS 123.9 is stored as 123 and bank -15.7 as
                // -15.
                ConfigurationFilesLoader.StatusPanel_Instance.TASValue = (int)tasValue;
                ConfigurationFilesLoader.StatusPanel_Instance.BankValue = (int)bankValue;
                ConfigurationFilesLoader.StatusPanel_Instance.TurnRadiusEndPoint1 = turnRadiusEndPoint1;
                ConfigurationFilesLoader.StatusPanel_Instance.TurnRadiusEndPoint2 = turnRadiusEndPoint2;
                ConfigurationFilesLoader.StatusPanel_Instance.TurnRadiusCenterPoint1 = turnRadiusCenterPoint1;
                ConfigurationFilesLoader.StatusPanel_Instance.TurnRadiusCenterPoint2 = turnRadiusCenterPoint2;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Expects four coordinate pairs, which become the four safe zone corners of the track-up
        /// view.
        /// </summary>
        public static void processRunOutlineData(String data)
        {
            try
            {
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                Vector3 point1 = Position.NormlizedToVector3(temp[0], temp[1]);
                Vector3 point2 = Position.NormlizedToVector3(temp[2], temp[3]);
                Vector3 point3 = Position.NormlizedToVector3(temp[4], temp[5]);
                Vector3 point4 = Position.NormlizedToVector3(temp[6], temp[7]);
                // The height is replaced by FlyPlanStrip.Height so every corner lies in the plane
                // used for strips; only x and z come from the packet.
                TrackUpViewScript.SafeZoneCorner1 = new Vector3(point1.x, FlyPlanStrip.Height, point1.z);
                TrackUpViewScript.SafeZoneCorner2 = new Vector3(point2.x, FlyPlanStrip.Height, point2.z);
                TrackUpViewScript.SafeZoneCorner3 = new Vector3(point3.x, FlyPlanStrip.Height, point3.z);
                TrackUpViewScript.SafeZoneCorner4 = new Vector3(point4.x, FlyPlanStrip.Height, point4.z);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Expects three coordinate pairs, one for each distance marker.
        /// </summary>
        public static void processDistanceMarkers(String data)
        {
            try
            {
                Vector3 marker1Pos = new Vector3();
                Vector3 marker2Pos = new Vector3();
                Vector3 marker3Pos = new Vector3();

                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                marker1Pos = Position.NormlizedToVector3(temp[0], temp[1]);
                marker2Pos = Position.NormlizedToVector3(temp[2], temp[3]);
                marker3Pos = Position.NormlizedToVector3(temp[4], temp[5]);

                // Unlike the outline and rectangle parsers, these positions are stored as
                // NormlizedToVector3 returns them, with no height substitution.
                TrackUpViewScript.Marker1Pos = marker1Pos;
                TrackUpViewScript.Marker2Pos = marker2Pos;
                TrackUpViewScript.Marker3Pos = marker3Pos;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Expects two coordinate pairs; both must parse, but only the second one sets the
        /// airplane's target position.
        /// </summary>
        public static void processHeadingLineData(String data)
        {
            try
            {
                Vector3 a, b;
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                a = Position.NormlizedToVector3(temp[0], temp[1]);
                b = Position.NormlizedToVector3(temp[2], temp[3]);

                // Flattened to FlyPlanStrip.Height, like the other track-up points.
                AirplaneControllerScript.airplaneToPosition = new Vector3(b.x, FlyPlanStrip.Height, b.z);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Expects four corner pairs and a format letter in field 8.
        /// </summary>
        public static void processAirplaneRectangleData(String data)
        {
            try
            {
                Vector3 point1, point2, point3, point4;
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                point1 = Position.NormlizedToVector3(temp[0], temp[1]);
                point2 = Position.NormlizedToVector3(temp[2], temp[3]);
                point3 = Position.NormlizedToVector3(temp[4], temp[5]);
                point4 = Position.NormlizedToVector3(temp[6], temp[7]);
                string format = temp[8];
                // Only "h" changes state, setting IsLongWidth to false; "w" and any other letter
                // leave it as it was, and nothing in this method sets it back to true.
                if (String.Compare(format, "w") == 0)
                {
                }
                else
                {
                    if (String.Compare(format, "h") == 0)
                    {
                        TrackUpViewScript.IsLongWidth = false;
                    }
                }
                // Writes into the existing TrackupRectPoints array, which must already have at
                // least four elements.
                TrackUpViewScript.TrackupRectPoints[0] = new Vector3(point1.x, FlyPlanStrip.Height, point1.z);
                TrackUpViewScript.TrackupRectPoints[1] = new Vector3(point2.x, FlyPlanStrip.Height, point2.z);
                TrackUpViewScript.TrackupRectPoints[2] = new Vector3(point3.x, FlyPlanStrip.Height, point3.z);
                TrackUpViewScript.TrackupRectPoints[3] = new Vector3(point4.x, FlyPlanStrip.Height, point4.z);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Expects a strip id and two coordinate pairs, and records a run attempt only while a run
        /// is in progress.
        /// </summary>
        public static void processLastRunAttemptPacket(String data)
        {
            try
            {
                int stripId;
                Vector3 fromPos, toPos;
                char[] separators = { ',' };
                String[] temp = data.Split(separators);
                FlyPlanStrip strip;
                RunAttempt runAttempt = new RunAttempt();
                stripId = int.Parse(temp[0]);
                fromPos = Position.NormlizedToVector3(temp[1], temp[2]);
                toPos = Position.NormlizedToVector3(temp[3], temp[4]);
                // Outside a started run the packet is parsed and then dropped.
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
                {
                    // A lookup that yields null throws when strip.startPosition is read on the
                    // next line, and the failure is logged without adding an attempt.
                    strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(stripId);
                    // Snaps the reported start to the nearer strip end by squared distance in x
                    // and z; if fromPos is 10 units from start and 40 from end, start is chosen,
                    // and a tie goes to the end position.
                    if (fromPos.squaredDistanceToInXandZ(strip.startPosition) < fromPos.squaredDistanceToInXandZ(strip.endPosition))
                    {
                        fromPos = strip.startPosition;
                    }
                    else
                    {
                        fromPos = strip.endPosition;
                    }
                    runAttempt.stripId = stripId;
                    runAttempt.fromPos = fromPos;
                    // Only the end point keeps the packet's x and z; its height is flattened to
                    // FlyPlanStrip.Height.
                    runAttempt.toPos = new Vector3(toPos.x, FlyPlanStrip.Height, toPos.z);
                    // Compared only with the last entry, so a packet that repeats the latest
                    // attempt adds nothing, while an attempt equal to an older one is still
                    // appended.
                    if ((ConfigurationFilesLoader.FlyPlanLoader_Instance.runAttempts.Count == 0) ||
                        !(runAttempt.isSameAs(ConfigurationFilesLoader.FlyPlanLoader_Instance.runAttempts.Last())))
                    {
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.runAttempts.Add(runAttempt);
                        // Raised each time an entry is added and never cleared here, so a consumer
                        // can tell that the attempt list has grown.
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.IsAddRunAttempt = true;
                        Debug.Log("Add new run attemp entry: " + runAttempt);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Applies server-side photo index ranges to strips. The payload is split on '#': section 0
        /// is an update counter, and each later section is an id followed by ';'-separated groups
        /// of pass number, flight line, first index and last index.
        /// </summary>
        public static void processLastRunAdjustPacket(String data)
        {
            try
            {
                //1#1,200020,10211900,10211900;200021,1021191,1021191~2#1,200021,1021190,1021190
                //0#0#1#1,200020,10211900,10211900;200021,1021191,1021191~2#1,200021,1021190,1021190
                char[] separatorForNonsenseAtBegin1 = { '#' };
                // Empty sections are removed, so consecutive '#' characters do not produce empty
                // entries.
                String[] sections = data.Split(separatorForNonsenseAtBegin1, StringSplitOptions.RemoveEmptyEntries);

                char[] separatorForRun2 = { ';' };
                char[] separatorForPass = { ',' };

                int i, j, k;

                // While a new sub-flight-plan update is pending, the packet is skipped before its
                // counter is stored, so it is applied once the flag clears.
                if (ConfigurationFilesLoader.UdpPacketProcessor_Instance.hasNewSubflightplanFileUpdatePacket)
                {
                    return;
                }

                // A repeated counter means the ranges are already applied and nothing is reset.
                int updateCount = int.Parse(sections[0]);
                if (updateCount == updateCountForRunAdjust)
                {
                    return;
                }

                // The adjust list and the per-strip change flags are reset before parsing, so a
                // packet that throws partway leaves a partly built adjust list and some strips
                // already changed.
                ConfigurationFilesLoader.FlyPlanLoader_Instance.ResetAdjustList();
                for (i = 0; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count; i++)
                {
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[i].displayedPhotoIndicesChangedByUdpate = false;
                }

                for (i = 1; i < sections.Length; i++)
                {
                    string[] posArrayB1 = sections[i].Split(separatorForRun2, StringSplitOptions.RemoveEmptyEntries);
                    int firstLineId = int.Parse(posArrayB1[0]);
                    for (j = 1; j < posArrayB1.Length; j++)
                    {
                        string[] posArrayB2 = posArrayB1[j].Split(separatorForPass, StringSplitOptions.RemoveEmptyEntries);

                        int passNumber = int.Parse(posArrayB2[0]);
                        int flightLine = int.Parse(posArrayB2[1]);
                        int firstIndex = int.Parse(posArrayB2[2]);
                        int lastIndex = int.Parse(posArrayB2[3]);

                        // Groups that name no known strip are skipped without an error.
                        FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(firstLineId, passNumber, flightLine);
                        if (strip != null)
                        {
                            strip.displayedFirstPhotoIndex = firstIndex;
                            strip.displayedLastPhotoIndex = lastIndex;
                            strip.displayedPhotoIndicesChangedByUdpate = true;
                            // Set the first time any strip is adjusted and never cleared in this
                            // method.
                            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLineFromServer)
                            {
                                ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLineFromServer = true;
                            }
                            ConfigurationFilesLoader.FlyPlanLoader_Instance.AddToAdjustList(strip);
                        }
                    }
                }
                //for the strip without changes, restore to original start/end point
                for (i = 0; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count; i++)
                {
                    FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[i];
                    // A strip that received no range in this packet returns to its planned
                    // firstPhotoIndex and lastPhotoIndex, so each packet replaces the previous
                    // adjustment as a whole rather than adding to it.
                    if (!strip.displayedPhotoIndicesChangedByUdpate)
                    {
                        strip.displayedFirstPhotoIndex = strip.firstPhotoIndex;
                        strip.displayedLastPhotoIndex = strip.lastPhotoIndex;
                    }
                    // Cleared for every strip, so the flags start from false on the next packet as
                    // well.
                    strip.displayedPhotoIndicesChangedByUdpate = false;
                }
                // Stored last, so only a packet that completes every step counts as applied.
                updateCountForRunAdjust = updateCount;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Parses the stored navigation and photo payloads into the shared entry list; both
        /// panelValues fields must be non-null, and they start as empty strings.
        /// </summary>
        public static void updateDisplayStatusEntries()
        {
            updateDisplayStatusEntriesOfOnePanel(DisplayStatusPanel.navigationPanel.panelName.ToString(), DisplayStatusPanel.navigationPanel.panelValues.ToString());
            updateDisplayStatusEntriesOfOnePanel(DisplayStatusPanel.photoPanel.panelName.ToString(), DisplayStatusPanel.photoPanel.panelValues.ToString());
        }

        /// <summary>
        /// Reads the payload as alternating name and value tokens and copies each value into the
        /// entries that belong to this panel and carry that name.
        /// </summary>
        private static void updateDisplayStatusEntriesOfOnePanel(String panelName, String panelValue)
        {
            // Without an entry list there is nothing to update, so the payload is not even split.
            if (object.ReferenceEquals(GlobalVariables.displayStatusEntries, null))
            {
                return;
            }
            char[] separators = { ',', '\t', '\r', '\n' };
            // Commas, tabs and line breaks all separate tokens, and empty tokens are dropped, so
            // an empty value shifts the pairs: "Alt,,Speed,140" becomes ["Alt","Speed","140"] and
            // gives Alt the value "Speed".
            String[] temp = panelValue.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
            // The upper bound is Length minus 1, which is -1 for an empty payload, so the inner
            // loop does not run.
            Int32 upperBound = temp.GetUpperBound(0);

            for (int i = 0; i < GlobalVariables.displayStatusEntries.Count; i++)
            {
                // Entries for other panels are skipped, and every matching entry is checked
                // against the whole token list, so duplicate entry names all receive the value.
                if (string.Compare(GlobalVariables.displayStatusEntries[i].panelName, panelName) == 0)
                {
                    // Only even positions are read as names; for "Alt,1200,Speed,140" the loop
                    // pairs Alt with 1200 and Speed with 140.
                    for (int j = 0; j <= upperBound; j += 2)
                    {
                        // Names are trimmed on both sides and compared case-sensitively, and a
                        // trailing name with no value is ignored because of the j + 1 bound check.
                        if (string.Compare(GlobalVariables.displayStatusEntries[i].entryName.Trim(), temp[j].Trim()) == 0
                            && j + 1 <= upperBound)
                        {
                            GlobalVariables.displayStatusEntries[i].entryValue = temp[j + 1].ToString();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds a panel's display name and its latest raw payload; the two static instances below are
    /// the only ones that processAnUpdPacket and updateDisplayStatusEntries use.
    /// </summary>
    public class DisplayStatusPanel
    {
        public String panelName;
        public String panelValues;

        public DisplayStatusPanel()
        {
        }

        /// <summary>
        /// Both arguments must be non-null, because ToString is called on each of them.
        /// </summary>
        public DisplayStatusPanel(String panelName, String panelValues)
        {
            this.panelName = panelName.ToString();
            this.panelValues = panelValues.ToString();
        }

        /// <summary>
        /// The panel names here must match the panelName values in
        /// GlobalVariables.displayStatusEntries exactly, or updateDisplayStatusEntriesOfOnePanel
        /// finds no entries to fill.
        /// </summary>
        public static DisplayStatusPanel photoPanel = new DisplayStatusPanel("Photo panel", string.Empty);
        public static DisplayStatusPanel navigationPanel = new DisplayStatusPanel("Navigation panel", string.Empty);
    }
}
