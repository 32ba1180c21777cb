/*
 * Splits batches of text update records from the server into header and data pairs, and routes
 * each pair to the display, flight plan and status components reached through
 * ConfigurationFilesLoader. A batch is handled in full only in the scene named SnapShotScene; in
 * other scenes only run selection headers and project status are acted on. Most handlers keep the
 * last update count or data string they applied and return early when the same value comes again,
 * so a repeated record changes nothing. A thread-pool heartbeat timer and Update share flags with
 * the packet handlers. Packet handling marks traffic and the timer clears that mark each tick.
 * When a whole interval passes with no traffic, the timer raises reloadNewLevel, and Update then
 * switches back to WaitingScene on the main thread.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

using System.Net.Sockets;
using System.Timers;
using UnityEngine.UI;
/*
 * 7/28/2014: UdpPacketProcessor class. Used to process packets. 
 * 08/19/2014: added code to process RunSelected (new) and selRunType (old run types) packets. 
 */
namespace EvdaVan.MobileSnapSHOT
{
    public class UdpPacketProcessor : MonoBehaviour
    {
        /// <summary>
        /// Last project and area numbers taken from ProjStatus records. processProjStatusPacket
        /// compares incoming numbers against it to decide on a reload, and
        /// processPacketsInOtherScene reads it to decide whether a batch counts as heartbeat
        /// traffic.
        /// </summary>
        public BasicProjectInformation project = new BasicProjectInformation();

        /// <summary>
        /// Distinct headers collected by processUnrecongizedPacket. They are printed once when the
        /// component is destroyed.
        /// </summary>
        private List<string> unrecognizedPackets;
        private List<string> olderPackets;

        /// <summary>
        /// Reload request, raised by packet handlers and by the timer thread. Update consumes it on
        /// the main thread, and only in SnapShotScene.
        /// </summary>
        public bool reloadNewLevel = false;

        /// <summary>
        /// Heartbeat mark. Packet handling sets it and each timer tick clears it; if it is still
        /// clear at the next tick, the link is treated as lost.
        /// </summary>
        public bool packetReceivedInInterval = false;
        /// <summary>
        /// Raised when a Drift record appears in the current batch. After the batch it decides
        /// whether the drift arrows stay visible.
        /// </summary>
        public bool DriftPacketReceivedInInterval = false;
        /// <summary>
        /// True while a SnapShotScene batch is being dispatched, so a timer tick that lands
        /// mid-batch does not request a reload.
        /// </summary>
        public bool processingPackets = false;

        /// <summary>
        /// While true, the timer callback returns at once, so the heartbeat never requests a
        /// reload.
        /// </summary>
        public bool debugDoNotTimeout = true;

        private System.Threading.Timer connectionHeartBeatTimer = null;
        /// <summary>
        /// Heartbeat period in milliseconds, which is also the timeout window. If the last record
        /// arrives just after a tick, the next tick only clears the mark and the one after requests
        /// the reload, about 60 s later. If it arrives just before a tick, the reload comes about
        /// 30 s later.
        /// </summary>
        private const int packetInterval = 30000;
        /// <summary>
        /// Per-batch mark that some record in this batch selected a run. It is cleared before each
        /// batch and checked afterwards against GlobalVariables.runInProgress.
        /// </summary>
        private bool localRunInProgress = false;
        private bool encounterNewRunLegPacket = false;


        /// <summary>
        /// Server packet number, stored by processPacketNumber after the parsed long is cast to
        /// int.
        /// </summary>
        public int PacketNumber;

        /// <summary>
        /// Fixed in Start from the loaded level name. It picks the batch handler and gates the
        /// scene switch in Update.
        /// </summary>
        private bool isSnapShotScene = false;
        /// <summary>
        /// Gate for missed-photo requests. It is set in Start for SnapShotScene and again on every
        /// Update frame.
        /// </summary>
        private bool isSnapShotSceneLoaded = false;
        public bool SnapShotSceneLoaded { get{ return isSnapShotSceneLoaded; } }

        /// <summary>
        /// Raised when a "Pos Status" record is dispatched, before its data is parsed; nothing in
        /// this class lowers it.
        /// </summary>
        public static bool posStatusExec = false;
        public static bool invalidDataReceived = false;

        float nextDamage;

        /// <summary>
        /// Marks traffic before creating the timer because the timer's due time is 0 and it fires
        /// at once; that first tick then only clears the mark instead of finding a timeout. A
        /// second call only refreshes the mark and keeps the existing timer.
        /// </summary>
        private void initializeHearbeatTimer()
        {
            packetReceivedInInterval = true;

            if (connectionHeartBeatTimer != null)
            {
                return;
            }

            // System.Threading.Timer calls OnTimedEvent on a thread-pool thread every
            // packetInterval milliseconds, independent of Unity frames.
            connectionHeartBeatTimer = new System.Threading.Timer(new System.Threading.TimerCallback(OnTimedEvent), null, 0, packetInterval);
        }

        /// <summary>
        /// Runs off the main thread, so it only flips flags and leaves the scene work to Update. On
        /// each tick, if nothing set packetReceivedInInterval since the previous tick and no batch
        /// is mid-dispatch, it requests a reload. It then clears the mark so the next interval
        /// starts empty.
        /// </summary>
        private void OnTimedEvent(System.Object source)
        {
            try
            {
                if (debugDoNotTimeout)
                    return;

                if (!packetReceivedInInterval && !processingPackets)
                {
                    Debug.Log("No packet has been received within " + packetInterval + " ms.");
                    reloadNewLevel = true;

                }

                Debug.Log("UdpPacketProcessor.OnTimedEvent(): reset packetReceivedInInterval to false");
                packetReceivedInInterval = false;
            }
            catch (Exception e)
            {
                Debug.LogError("Error occured in timer event");
                Debug.LogError(e.ToString());
                Debug.LogError(e.StackTrace);
            }
        }



        /// <summary>
        /// Only ever sets the flag to true. The level name must equal "SnapShotScene" exactly; any
        /// other scene leaves the flag at false.
        /// </summary>
        private void setIsSnapShotScene()
        {
            if (Application.loadedLevelName == "SnapShotScene")
                isSnapShotScene = true;

            Debug.Log("setIsSnapShotScene(): isSnapShotScene: " + isSnapShotScene);
        }
        /// <summary>
        /// Creates the header lists in Awake, which Unity runs before Start, so they exist before
        /// the first Start-driven work.
        /// </summary>
        private void Awake()
        {
            unrecognizedPackets = new List<string>();
            olderPackets = new List<string>();
        }

        // Use this for initialization
        void Start()
        {

            // Drops any reload request left from before. The heartbeat starts only in
            // SnapShotScene, so other scenes never time out through it.
            reloadNewLevel = false;
            setIsSnapShotScene();

            float startTime = Time.time;
            if (isSnapShotScene)
            {

                isSnapShotSceneLoaded = true;
                Debug.Log("Initializing Heart beat timer for SnapShot Scene");
                initializeHearbeatTimer();
            }
        }
        /// <summary>
        /// Start time of the current one-second link check window in Update.
        /// </summary>
        private float startTime;
        /// <summary>
        /// Result of the last closed window in Update: true if at least one raw batch arrived
        /// during it.
        /// </summary>
        public static bool isSuccessFullPackets = false;
        /// <summary>
        /// Raw batches counted by processPackets(string) since the window began; it is cleared
        /// whenever a window closes.
        /// </summary>
        private int amountOfUpdates;
        public static bool updateChecker;

        // Update is called once per frame
        void Update()
        {

            // Judges the link once per window from amountOfUpdates. If batches arrived, the window
            // closes at 1 s as successful and reconnectTimeOut returns to 0. If none arrived,
            // nothing happens until 1.2 s; then reconnectTimeOut grows by 1 and the window
            // restarts. For example, two empty windows in a row bring reconnectTimeOut to 2.
            float time = Time.time- startTime;
            if (time >= 1) {
                // Checked before this window's result is applied, so the camera transition flag
                // reacts to the count left by earlier windows. After two empty windows it is
                // raised at the next check, about a second later.
                if (StatusPanelScript.reconnectTimeOut >= 2) CameraControllerScript.isTransition = true;
                if (time >= 1 && amountOfUpdates >= 1) {
                    isSuccessFullPackets = true;
                    StatusPanelScript.reconnectTimeOut = 0;
                    amountOfUpdates = 0;
                    startTime = Time.time;
                    time = 0;
                } else if (time >= 1.2 && amountOfUpdates < 5) {
                    isSuccessFullPackets = false;
                    StatusPanelScript.reconnectTimeOut += 1;
                    amountOfUpdates = 0;
                    startTime = Time.time;
                    time = 0;
                }
                
            }
        
            // Marked on every frame, so missed-photo requests are accepted from the first Update
            // on.
            isSnapShotSceneLoaded = true;
            // The switch runs here on the main thread. The flag is cleared first, so one request
            // causes one switch.
            if (reloadNewLevel && isSnapShotScene)
            {
				 
				reloadNewLevel = false;
                Debug.Log("WaitingScene is loaded from UdpPacketProcessor #" + GetInstanceID() + ".Update()");
                SceneManager.UnloadScene("SnapShotScene");
                Resources.UnloadUnusedAssets();
                SceneManager.LoadScene("WaitingScene");
            }
        }

        /// <summary>
        /// Hands this processor to UdpConnectionForOtherPlatforms.ConnectToServer;
        /// DisconnectFromServer, called from OnDestroy, closes that connection.
        /// </summary>
        public void ConnectToServer()
        {

            Debug.Log("UdpPacketProcessor.ConnectToServer(): connect to udp server. ");
            UdpConnectionForOtherPlatforms.ConnectToServer(this);
        }

        private void DisconnectFromServer()
        {
            UdpConnectionForOtherPlatforms.DisconnectFromServer();
        }
        /// <summary>
        /// Joins the collected headers, each followed by ", ". For example, headers A and B print
        /// as "A, B, ". An empty list prints the "No update packet" message instead.
        /// </summary>
        private void printUnrecongizedPackets()
        {
            int i;
            bool isPrinted = false;
            string toPrint = string.Empty;
            for (i = 0; i < unrecognizedPackets.Count; i++)
            {
                toPrint += unrecognizedPackets[i] + ", ";
            }
            if(toPrint != string.Empty)
            {
                Debug.Log("Unrecognized packet headers by this client in this session: " + toPrint);
            }
            else
            {
                Debug.Log("No update packet is unrecognized by this client in this session.");
            }
        }
        /// <summary>
        /// Teardown order: disconnect first, then stop the heartbeat timer, clear the mark and log
        /// the unrecognized headers. Exceptions are swallowed, so destruction itself goes on.
        /// </summary>
        void OnDestroy()
        {
            try
            {
                Debug.Log("UdpPacketProcessor: dispose udp connection.");

                DisconnectFromServer();

                connectionHeartBeatTimer.Dispose();
                packetReceivedInInterval = false;
                printUnrecongizedPackets();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Records in a batch are separated by the backspace character, and empty pieces from
        /// doubled or trailing separators are dropped. For example, "A|1\b\bB|2\b" gives "A|1" and
        /// "B|2".
        /// </summary>
        public string[] delimitPacketString(string stringOfpackets)
        {
            var charsToSplitOn = new[] { '\b' };
            return stringOfpackets.Split(charsToSplitOn, System.StringSplitOptions.RemoveEmptyEntries);

        }

        /// <summary>
        /// The header is the text before the first '|' and the data is the next piece; any further
        /// pieces are ignored. A record with no '|' throws on sections[1], and the catch then
        /// returns an empty header and data and logs the record.
        /// </summary>
        public void parseOutHeaderAndData(string packet, out string header, out string data)
        {
            try
            {
                string[] sections = packet.Split(new char[] { '|' });
                if (sections.Length == 0)
                {
                    header = string.Empty;
                    data = string.Empty;
                    return;
                }
                header = sections[0];
                data = sections[1];
            }
            catch (Exception e)
            {
                header = string.Empty;
                data = string.Empty;
                Debug.Log(e.ToString());
                Debug.Log(e.StackTrace);
                Debug.Log("Error occured when extract header and data: " + packet);
            }

        }

        /// <summary>
        /// Entry for a raw batch string. updateChecker and amountOfUpdates change on every call,
        /// even when the batch holds no valid record, because the connection check and Update's
        /// window only count calls.
        /// </summary>
        public void processPackets(string stringOfpackets)
        {
            
            //Change updateChecker value. Used for establishing connection.
            updateChecker = !updateChecker;
            amountOfUpdates += 1;

            string[] packets = delimitPacketString(stringOfpackets);
            processPackets(packets);
          
        }


        public void processPackets(string[] packets)
        {
            // isSnapShotScene is fixed in Start, so every batch in one scene takes the same path.
            // A batch arriving before Start has run goes to the other-scene handler.
            if (isSnapShotScene)
                processPacketsInSnapShotScene(packets);
            else
                processPacketsInOtherScene(packets);
        }

        /// <summary>
        /// Per-batch flags are cleared before the loop because processPacket raises them while
        /// dispatching; after the loop they tell what this batch held. If no RunSelected or
        /// selRunType record came and a run was active before the batch, the selected run is
        /// aborted and the MSL triangle display is finished. That happens once, because
        /// runInProgress is then false when the next batch starts.
        /// </summary>
        public void processPacketsInSnapShotScene(string[] packets)
        {
            packetReceivedInInterval = true;
            processingPackets = true;
            localRunInProgress = false;
            // Captured before any record can change it, so the check after the loop sees the state
            // left by the previous batch.
            bool wasRunInProgress = GlobalVariables.runInProgress;
            encounterNewRunLegPacket = false;
            DriftPacketReceivedInInterval = false;
            DisplayStatusEntryUpdater.SmallPanelPacketReceivedInInterval = false;
            for (int i = 0; i < packets.Length; i++)
            {
                processPacket(packets[i]);
            }

            if (!localRunInProgress)
            {
                // Cleared here; the next batch that carries a run record sets it again.
                GlobalVariables.runInProgress = false;

                if (wasRunInProgress)
                {
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.abortRun();
                    ConfigurationFilesLoader.MslTrianglesDisplayer_Instance.runFinish();
                }
            }


            // Drift arrows follow this batch only: they are shown when it carried a Drift record
            // and hidden otherwise.
            if (DriftPacketReceivedInInterval)
            {
                ConfigurationFilesLoader.DriftAngleDisplayer_Instance.angleArrow.shown = true;
                ConfigurationFilesLoader.DriftAngleDisplayer_Instance.wcaArrow.shown = true;
            }
            else
            {
                ConfigurationFilesLoader.DriftAngleDisplayer_Instance.angleArrow.shown = false;
                ConfigurationFilesLoader.DriftAngleDisplayer_Instance.wcaArrow.shown = false;
            }
            // The small plane panel is reset unless SmallPanelPacketReceivedInInterval was raised
            // again during dispatch after being cleared above.
            if (!DisplayStatusEntryUpdater.SmallPanelPacketReceivedInInterval)
                DisplayStatusEntryUpdater.resetSmallPlanePanelPacket();

            ConfigurationFilesLoader.MslTrianglesDisplayer_Instance.canShowMsl = true;
            // Marks traffic again and ends the mid-batch state, so a batch counts as traffic even
            // when every record in it failed.
            packetReceivedInInterval = true;
            processingPackets = false;
        }

        /// <summary>
        /// Outside SnapShotScene, a RunSelected or selRunType header only marks a run in progress,
        /// and its data is not parsed. ProjStatus goes to processProjStatusPacket, and every other
        /// header is dropped. A failing record is logged and the loop moves on to the next one.
        /// </summary>
        public void processPacketsInOtherScene(string[] packets)
        {
            bool encounterNewRunLegPacket = false;

            localRunInProgress = false;
            for (int i = 0; i < packets.Length; i++)
            {
                try
                {
                    string header;
                    string data;
                    parseOutHeaderAndData(packets[i], out header, out data);
                    if (header.Equals("RunSelected") || header.Equals("selRunType"))
                    {
                        GlobalVariables.runInProgress = true;
                        localRunInProgress = true;

                    }
                    else if (header.Equals("ProjStatus"))
                    {
                        processProjStatusPacket(header, data);
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    Debug.Log(e.StackTrace);
                    Debug.Log("Error occured when process packet for a non-SnapSHOT scene: " + packets[i]);
                }
            }

            if (!localRunInProgress)
            {
                GlobalVariables.runInProgress = false;
            }
            
            // Counts as traffic only once a known, unchanged project has been reported, that is,
            // projectNumber above 0 and newProject false.
            if (!project.newProject && project.projectNumber > 0) packetReceivedInInterval = true;
        }

        /// <summary>
        /// Routes one "header|data" record by a case-sensitive header match. Headers with no branch
        /// of their own fall through to DisplayStatusEntryUpdater. A record without '|' throws on
        /// subStrings[1] and ends in the catch, which reports errors only when running inside the
        /// editor.
        /// </summary>
        public void processPacket(string packet)
        {
            try
            {
                // Set for each record as well as for each batch, so every dispatched record counts
                // as traffic.
                packetReceivedInInterval = true;
                string[] subStrings = packet.Split(new char[] { '|' });

                if (subStrings.Length == 0)
                    return;

                string header = subStrings[0];
                string data = subStrings[1];


                if (String.Compare(header, "ServerIp") == 0)//info for establishing connection, usually send at the end of meta xml file
                {
                    //Ignore this header, do nothing
                }
                else if (String.Compare(header, "plane") == 0)
                {
                    ConfigurationFilesLoader.AirplaneController_Instance.processAnUpdPacket(header, data);
                }
                else if (String.Compare(header, "Drift") == 0)
                {
                    // Raised before the handler runs, so the arrows stay shown for this batch even
                    // if the drift data fails to parse.
                    DriftPacketReceivedInInterval = true;
                    ConfigurationFilesLoader.DriftAngleDisplayer_Instance.processUpdatePacket(header, data);
                }
                else if (String.Compare(header, "trigger") == 0)
                {
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.processUdpPacket(header, data);
                }
                else if (String.Compare(header, "PhotoDelete") == 0)//note: name "Packet_DP" in the document is not clear
                {//Sending photo number to be deleted from photo list
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.processPhotoDeletePacket(header, data);
                }
                else if (String.Compare(header, "MissShotR") == 0)
                {
                    processMissedPhotoRequestPacket(header, data);
                }
                else if (String.Compare(header, "MissShotF") == 0)
                {
                    processMissedPhotoFilePacket(header, data);
                }
                else if (String.Compare(header, "ViewMode") == 0)
                {
                    string tmp = data;
                    // The data text is shown unchanged as the status panel's run view text.
                    ConfigurationFilesLoader.StatusPanel_Instance.RunViewText = "" + tmp;
                }
                else if (String.Compare(header, "CloseProject") == 0)
                {
                    //SnapSHOT server has closed the project, Mobile SnapShot needs to return to the weiting screen
                    Debug.Log("SnapShot server has closed the project; return Mobile SnapShot to connection waiting screen");
                    // Only raises the request; Update performs the switch.
                    reloadNewLevel = true;

                }
                else if (string.Compare(header, "ProjStatus") == 0)
                {
                    processProjStatusPacket(header, data);
                }
                else if (string.Compare(header, "RunSelected") == 0)
                {
                    processRunSelectedPacket(header, data);
                }
                else if (string.Compare(header, "selRunType") == 0)
                {
                    processSelRunTypePacket(header, data);
                }
                else if (String.Compare(header, "ATM") == 0)
                {
                    processAutoTrackupModePacket(header, data);

                }
                else if (String.Compare(header, "RunOffTrk") == 0)
                {
                    processRunOffTrackLimitPacket(header, data);
                }
                else if (String.Compare(header, "RunAborted") == 0 || String.Compare(header, "RunAborted2") == 0)
                {
                    processRunAbortedPacket(header, data);
                }
                else if (String.Compare(header, "RunSeq") == 0)
                {
                    processRunSequencePacket(header, data);
                }
                else if (String.Compare(header, "SubFlight") == 0)
                {
                    processSubflightPlanFileChangePacket(header, data);
                }

                else if (String.Compare(header, "RunLeg") == 0)
                {
                    processRunLegInfoPacket(header, data);
                }
                else if (String.Compare(header, "Bool") == 0)
                {
                    processBoolPacket(header, data);

                }
                else if (String.Compare(header, "MHide") == 0)
                {
                    processMetaHidePacket(header, data);
                }

                else if (String.Compare(header, "ConfNav") == 0)
                {
                    processConfNavPacket(header, data);
                }

                else if (String.Compare(header, "NRIC") == 0)
                {
                    processNextRunInTheChainPacket(header, data);
                }
                else if (String.Compare(header, "LRPI") == 0)
                {
                    processLastRunPhotoIndices(header, data);
                }

                else if (String.Compare(header, "tb1Values") == 0 || String.Compare(header, "tb1Enables") == 0)
                {
                    // Both toolbar headers go to one handler, which receives the header along with
                    // the data.
                    ConfigurationFilesLoader.ToolBar_Instance.processUpdatePacket(header, data);
                }
                else if (String.Compare(header, "Pos Status") == 0)
                {
                    posStatusExec = true;

                    processPositionStatus(header, data);
                }
                else if (String.Compare(header, "FAA Xed") == 0)
                {
                    ConfigurationFilesLoader.AirspaceLoader_Instance.processUpdatePacket(header, data);
                }
                else
                {
                    // Raster, VOR and Colors headers are matched only after every earlier branch
                    // failed. The raster headers are dropped, while VOR and Colors carry update
                    // counts.
                    if (String.Compare(header, "RasterO") == 0 || String.Compare(header, "RasterF") == 0)
                    {
                        //the update has been requested when initializing raster map display. ignore it now. 
                    }
                    else if (String.Compare(header, "VOR") == 0)
                    {
                        processVorFileUpdateNotice(header, data);
                    }
                    else if (String.Compare(header, "Colors") == 0)
                    {
                        processColorUpdateNotice(header, data);
                    }
                    else
                    {
                        // Every header not matched above ends here, including ones this client has
                        // no handler for.
                        DisplayStatusEntryUpdater.processAnUpdPacket(header, data);   //do this check when it is not an OK packet
                    }
                }
            }
            catch (Exception e)
            {
                if (ConfigurationFilesLoader.runInsideEditor)
                {
                    Debug.LogError("Following error occured when process packet: " + packet);
                    Debug.LogError(e.ToString());
                    Debug.LogError(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Records a header once. PS, PE, PNo, P55 and Hide are never recorded, and the linear scan
        /// keeps duplicates out, so each header prints once on destroy.
        /// </summary>
        public void processUnrecongizedPacket(string header, string data)
        {
            int i;
            bool isRecognized = false;

            if (string.Compare(header, "PS") == 0 || string.Compare(header, "PE") == 0 ||
                string.Compare(header, "PNo") == 0)
                return;
            if (string.Compare(header, "P55") == 0 || string.Compare(header, "P55") == 0 || string.Compare(header, "Hide") == 0)
                return;

            for (i = 0; i < unrecognizedPackets.Count; i++)
            {
                if (string.Compare(header, unrecognizedPackets[i]) == 0)
                    return;
            }

            unrecognizedPackets.Add("" + header);
        }

        private void processPacketNumber(string header, string data)
        {
            long inputValue = long.Parse(data);
            int numberFromServer = (int)inputValue;
            PacketNumber = numberFromServer;
        }
        /// <summary>
        /// Data is "project,area". A project of -1, or numbers that differ from the stored ones,
        /// mark the project new and request a reload; the stored numbers are overwritten either
        /// way. For example, stored 12,3 with incoming 12,4 reloads through the area clause.
        /// Incoming 12,3 sets newProject to false and does not reload.
        /// </summary>
        private void processProjStatusPacket(string header, string data)
        {
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars);
            // Both fields are parsed before any state changes, so a malformed record leaves
            // project untouched.
            int projectNumber = int.Parse(splited[0]);
            int areaNumber = int.Parse(splited[1]);
            if (projectNumber == -1)
            {
                reloadNewLevel = true;
                project.newProject = true;
            }
            else if ((projectNumber != project.projectNumber && areaNumber != project.areaNumber)
                || (project.projectNumber != -1 && projectNumber != project.projectNumber)
                || (project.areaNumber != -1 && areaNumber != project.areaNumber))
            {
                reloadNewLevel = true;
                project.newProject = true;
            }
            else
            {
                project.newProject = false;
            }

            project.projectNumber = projectNumber;
            project.areaNumber = areaNumber;

        }
        /// <summary>
        /// Raised by processSelRunTypePacket once a selRunType record reaches the selection step.
        /// From then on processRunSelectedPacket only marks the run in progress, and nothing in
        /// this class lowers the flag again.
        /// </summary>
        private bool ignoreOlderRunSelectedPacket = false;
        public bool IgnoreOlderRunSelectedPacket{ get{ return ignoreOlderRunSelectedPacket; } }

        private int lastrunId;

        /// <summary>
        /// Data string of the last RunSelected record applied; an identical string is skipped.
        /// </summary>
        private string previousRunSelectedPacket = string.Empty;

        /// <summary>
        /// Data is a run id and two normalized coordinates, optionally followed by section and leg,
        /// which default to 1. The run flags are set before the early returns, so a skipped or
        /// repeated record still keeps the run alive for the batch check. The reported point snaps
        /// to the nearer end of the strip's displayed photo range; that end becomes the approaching
        /// photo and the other end the exiting one.
        /// </summary>
        private void processRunSelectedPacket(string header, string data)
        {
            GlobalVariables.runInProgress = true;
            localRunInProgress = true;
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars);

            if (ignoreOlderRunSelectedPacket)
                return;

            if (String.Compare(previousRunSelectedPacket, data) == 0)
            {
                return;
            }

            // Parsed only after the block and duplicate checks, so a skipped record never gets
            // past the split.
            int stripId = int.Parse(splited[0]);
            int secID, legId;
            Vector3 pos = Position.NormlizedToVector3(splited[1], splited[2]);
            // Three fields give run and position only, four add the section, and five add the leg.
            // For example, "7,0.2,0.8,2" gives run 7, section 2 and leg 1.
            if (splited.Length == 5)
            {
                secID = int.Parse(splited[3]);
                legId = int.Parse(splited[4]);
            }
            else if (splited.Length == 4)
            {
                secID = int.Parse(splited[3]);
                legId = 1;
            }
            else
            {
                secID = 1;
                legId = 1;
            }


            FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(stripId, secID, legId);
            int approachingIndex, exitingIndex;

            // Squared distances in X and Z are compared. For example, a point 40 units from the
            // first displayed photo and 90 from the last is approached from the first photo and
            // exits at the last.
            if (pos.squaredDistanceToInXandZ(strip.displayedFirstPhotoPosition) <
                pos.squaredDistanceToInXandZ(strip.displayedLastPhotoPosition))
            {
                pos = strip.displayedFirstPhotoPosition;
                approachingIndex = strip.displayedFirstPhotoIndex;
                exitingIndex = strip.displayedLastPhotoIndex;
            }
            else
            {
                pos = strip.displayedLastPhotoPosition;
                approachingIndex = strip.displayedLastPhotoIndex;
                exitingIndex = strip.displayedFirstPhotoIndex;
            }

            if (strip != null)
                ConfigurationFilesLoader.MslTrianglesDisplayer_Instance.setMslPhotoVarables(approachingIndex, exitingIndex,
                                        strip.specification.stripWidth, strip);



            // Stored only after the lookup and MSL setup, so a record that threw earlier is
            // handled again when it is repeated.
            previousRunSelectedPacket = data;

            // Selection state is pushed only while the track-up toolbar button is shown. It is
            // also pushed only when no run has started or the server's line, section or leg
            // differs from the one held.
            if (ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.ToolbarButton.shown)
            {
                if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted ||
                    SnapShotInteraction.SelectedLineIDFromServer != strip.id ||
                    SnapShotInteraction.SelectedSectionIDFromServer != strip.sectionId ||
                    SnapShotInteraction.SelectedLegIDFromServer != strip.legId)
                {
                    // The server's choice is published through SnapShotInteraction's static
                    // fields. selectedRun then receives ids, strip and photo indices, and
                    // setupMslLists runs only after every index is in place.
                    SnapShotInteraction.SelectedLineIDFromServer = strip.id;
                    SnapShotInteraction.SelectedSectionIDFromServer = strip.sectionId;
                    SnapShotInteraction.SelectedLegIDFromServer = strip.legId;
                    SnapShotInteraction.SelectedLinePosFromServer = pos;
                    SnapShotInteraction.IsSelectLineFromServer = true;

                    ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.userId = stripId;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.runId = stripId;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.sectionId = secID;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.legId = legId;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.selectedStrip = strip;
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.userId = strip.userId;

                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.singleShotRun = false;

                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.displayedFirstPhotoIndex = strip.displayedFirstPhotoIndex;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.displayedLastPhotoIndex = strip.displayedLastPhotoIndex;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.approachingPhotoIndex = approachingIndex;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.exitingPhotoIndex = exitingIndex;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.setupMslLists();

                    // The three deviation displays are refreshed after selectedRun holds the new
                    // run.
                    ConfigurationFilesLoader.CourseDeviationDisplayer_Instance.updateBasedOnRunSelected();
                    ConfigurationFilesLoader.AltitudeDeviationDisplayer_Instance.updateBasedOnRunSelected();
                    ConfigurationFilesLoader.CrossTrackDeviationDisplayer_Instance.UpdateBasedOnRunSelected();
                }
                else
                {
                    //don't reset the displayed index when no change occurred, else, the displayed index will be out of date from the server.
                }
            }
        }
        public static string displayText = null;
        /// <summary>
        /// Update count of the last selRunType record handled. It is also recorded on the not-found
        /// and no-run paths, so those records are not retried.
        /// </summary>
        private int updateCountForSelRunType;
        private bool isFirstUpdate = true;

        /// <summary>
        /// Data is "count,run,section,leg,flown,first,last,onIndex"; any nonzero flown value sets
        /// the flag. Run 0 means no run: the previous strip gets back its saved displayed range,
        /// selectedRun is cleared to run 0 with no strip, and the method stops before the MSL and
        /// deviation displays. A nonzero run that cannot be found is logged, with a sub flight plan
        /// hint when section or leg is not 1, and its count is recorded.
        /// </summary>
        private void processSelRunTypePacket(string header, string data)
        {
            GlobalVariables.runInProgress = true;
            localRunInProgress = true;
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars);
            int updateCount;
            int stripId, sectionId, legId;
            FlyPlanStrip strip=null;

            // Only the count is parsed before the duplicate check.
            updateCount = int.Parse(splited[0]);

            if (updateCount == updateCountForSelRunType)
            {
                return;
            }

            Debug.Log("processSelRunTypePacket(): new data: " + data);
            stripId = int.Parse(splited[1]);
            sectionId = int.Parse(splited[2]);
            legId = int.Parse(splited[3]);
            bool isDisplayingRunBeingFlown = (int.Parse(splited[4]) == 0) ? false : true;
            int displayedFirstIndex = int.Parse(splited[5]);
            int displayedLastIndex = int.Parse(splited[6]);
            int photoOnIndex = int.Parse(splited[7]);
            int exitingIndex;

            if (stripId != 0)
            {
                strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(stripId, sectionId, legId);
                ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip = strip; 
            }
            else
            {
                // Restores the displayed range saved when a flown run was selected, which happens
                // near the end of this method, before the selection is dropped.
                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.runId != 0)
                {
                    strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.runId,
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.sectionId,
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.legId);
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip = strip;

                    if (strip != null)
                    {
                        strip.displayedFirstPhotoIndex = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.oldDisplayedFirstPhotoIndex;
                        strip.displayedLastPhotoIndex = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.oldDisplayedLastPhotoIndex;
                    }
                }

                strip = null;
            }

            if (stripId != 0 && strip == null)
            {
                if (legId != 1 || sectionId != 1)
                {
                    Debug.Log("processSelRunTypePacket(): server incompatibilty detected: Make sure the server is configured properly.  On snapSHOT server 4-Config-->23-Mobile device server, make sure \"All Clients support sub flight plan\" is checked. ");

                }
                else
                {
                    Debug.Log("processSelRunTypePacket(): error detected: cannot find the run " + stripId + "-" + sectionId + "-" + legId);
                }
                updateCountForSelRunType = updateCount;
                return;

            }
            // Every record that gets this far, run 0 included, stops later RunSelected records
            // from changing the selection.
            ignoreOlderRunSelectedPacket = true;
            Vector3 startingPos;

            // When the flown run is not displayed, the start is the photo the server points to and
            // the exit is the opposite end of the range. For a range 10..20, onIndex 10 exits at
            // 20 and selects the start point, and onIndex 20 exits at 10. onIndex 15 gives exit -1
            // and leaves IsStartPointSelected as it was.
            if (!isDisplayingRunBeingFlown)
            {
                // photoPositions is indexed directly with the server's photo index.
                startingPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[photoOnIndex].position;
                if (photoOnIndex == displayedFirstIndex)
                {
                    exitingIndex = displayedLastIndex;
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected = true;
                }
                else if (photoOnIndex == displayedLastIndex)
                {
                    exitingIndex = displayedFirstIndex;
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected = false;
                }
                else
                {
                    exitingIndex = -1;
                }
            }
            else
            {
                // When the flown run is displayed, the start lies one photo outside the range and
                // the exit one photo inside it. For a range 10..20, onIndex 20 exits at 19 and
                // starts at photo 21, and onIndex 10 exits at 11 and starts at photo 9. Any other
                // onIndex gives exit -1 and Vector3.zero as the start.
                if (photoOnIndex == displayedLastIndex)
                {
                    exitingIndex = photoOnIndex - 1;
                    startingPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[photoOnIndex + 1].position;
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected = false;
                }
                else if (photoOnIndex == displayedFirstIndex)
                {
                    exitingIndex = photoOnIndex + 1;
                    startingPos = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[photoOnIndex - 1].position;
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected = true;
                }
                else
                {
                    exitingIndex = -1;
                    startingPos = Vector3.zero;
                }
            }
            Debug.Log("UdpPacketProcessor.processSelRunTypePacket (): startingPos: " + startingPos.toStringExt());
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.runId = stripId;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.sectionId = sectionId;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.legId = legId;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.singleShotRun = isDisplayingRunBeingFlown;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.selectedStrip = strip;
            if (strip != null)
                ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.userId = strip.userId;

            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.displayedFirstPhotoIndex = displayedFirstIndex;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.displayedLastPhotoIndex = displayedLastIndex;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.approachingPhotoIndex = photoOnIndex;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.exitingPhotoIndex = exitingIndex;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.setupMslLists();

            // Cleared for every selection and refilled below only when the flown run is displayed;
            // the run-0 path reads them back.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.oldDisplayedFirstPhotoIndex = 0;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.oldDisplayedLastPhotoIndex = 0;


            Debug.Log("UdpPacketProcessor.processSelRunTypePacket (): startingPos: " + startingPos.toStringExt());
            // Run 0 stops here, after selectedRun has been set to run 0 with no strip.
            if (strip == null)
            {
                Debug.Log("processSelRunTypePacket(): No run to select");
                updateCountForSelRunType = updateCount;
                return;
            }

            ConfigurationFilesLoader.MslTrianglesDisplayer_Instance.setMslPhotoVarables(ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.approachingPhotoIndex,
                ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.exitingPhotoIndex,
                strip.specification.stripWidth, strip);

            ConfigurationFilesLoader.CourseDeviationDisplayer_Instance.updateBasedOnRunSelected();
            ConfigurationFilesLoader.AltitudeDeviationDisplayer_Instance.updateBasedOnRunSelected();
            ConfigurationFilesLoader.CrossTrackDeviationDisplayer_Instance.UpdateBasedOnRunSelected();

            Debug.Log("processSelRunTypePacket(): check to see if any global data to update: ");

            // Publishes the server's line, section, leg and start point through
            // SnapShotInteraction's static fields.
            SnapShotInteraction.SelectedLineIDFromServer = strip.id;
            SnapShotInteraction.SelectedSectionIDFromServer = strip.sectionId;
            SnapShotInteraction.SelectedLegIDFromServer = strip.legId;
            SnapShotInteraction.SelectedLinePosFromServer = startingPos;
            
            if (isDisplayingRunBeingFlown)
            {
                Debug.Log("processSelRunTypePacket(): Setting global data according to data");

                ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.oldDisplayedFirstPhotoIndex = strip.displayedFirstPhotoIndex;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.oldDisplayedLastPhotoIndex = strip.displayedLastPhotoIndex;
            }

            // Both the interaction and the overview button are told that the line came from the
            // server.
            SnapShotInteraction.IsSelectLineFromServer = true;
            ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OverviewButton.IsSelectLineFromServer = true;

            updateCountForSelRunType = updateCount;
            // Reopens processRunAbortedPacket, so the next RunAborted record after this selection
            // is acted on.
            runAbortPacketCount = 0;
            isFirstUpdate = false;
        }

        private int updateCountForRunOffTrackLimit;
        /// <summary>
        /// Data is a count followed by four normalized corner positions, eight values in all, and a
        /// repeated count is skipped. The corners are written and needUpdateDisplay raised before
        /// the count is recorded, so a record that fails to parse is tried again.
        /// </summary>
        private void processRunOffTrackLimitPacket(string header, string data)
        {
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars);
            int updateCount;

            updateCount = int.Parse(splited[0]);
            if (updateCount == updateCountForRunOffTrackLimit)
                return;

            Vector3 normPos1 = Position.NormlizedToVector3(splited[1], splited[2]);
            Vector3 normPos2 = Position.NormlizedToVector3(splited[3], splited[4]);
            Vector3 normPos3 = Position.NormlizedToVector3(splited[5], splited[6]);
            Vector3 normPos4 = Position.NormlizedToVector3(splited[7], splited[8]);
            ConfigurationFilesLoader.OffTrackLimitDisplayer_Instance.corner1 = normPos1;
            ConfigurationFilesLoader.OffTrackLimitDisplayer_Instance.corner2 = normPos2;
            ConfigurationFilesLoader.OffTrackLimitDisplayer_Instance.corner3 = normPos3;
            ConfigurationFilesLoader.OffTrackLimitDisplayer_Instance.corner4 = normPos4;
            ConfigurationFilesLoader.OffTrackLimitDisplayer_Instance.needUpdateDisplay = true;

            updateCountForRunOffTrackLimit = updateCount;
        }
        private int runAbortPacketCount = 0;
        /// <summary>
        /// Acts on the first RunAborted or RunAborted2 record only; later ones are ignored until
        /// processSelRunTypePacket resets the counter on a new selection. The abort is signalled
        /// through SnapShotInteraction.IsAbortLineFromServer.
        /// </summary>
        private void processRunAbortedPacket(string header, string data)
        {
            if (runAbortPacketCount > 0)
                return;
            runAbortPacketCount = 1;
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars);
            int stripId = int.Parse(splited[0]);


            SnapShotInteraction.IsAbortLineFromServer = true;
        }
        /// <summary>
        /// Stores the server's auto track-up mode from the first field and marks that the server
        /// supplies one.
        /// </summary>
        private void processAutoTrackupModePacket(string header, string data)
        {
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars);

            int newATM = int.Parse(splited[0]);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.MobileServer.auto_trackup_mode = newATM;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.MobileServer.does_server_provide_auto_trackup_mode = true;
        }
        private int updateCountForVorFilePacket;
        private int updateCountForColorFilePacket;
        //field packet notify of update of VOR waypoint file on the server side
        private void processVorFileUpdateNotice(string header, string data)
        {
            // Data is a bare update count. A new count is stored and passed to the flight plan
            // loader as the server-side VOR waypoint file count, and a repeat is ignored.
            int updateCount = int.Parse(data);
            if (updateCount == updateCountForVorFilePacket)
            {

                return;
            }
            updateCountForVorFilePacket = updateCount;

            ConfigurationFilesLoader.FlyPlanLoader_Instance.vorWaypointTextsFileServerUpdateCount = updateCount;

        }
        //field packet notify of update of color setting file on the server side
        private void processColorUpdateNotice(string header, string data)
        {
            // Same scheme as the VOR notice, for the color setting file count.
            int updatecolor = int.Parse(data);
            if (updatecolor == updateCountForColorFilePacket)
            {

                return;
            }
            updateCountForColorFilePacket = updatecolor;

            ConfigurationFilesLoader.FlyPlanLoader_Instance.colorSettingFileServerUpdateCount = updatecolor;
        }
        private int updateCountForMissedPhotoRequestUpdatePacket;
        /// <summary>
        /// Highest photo number queued by the last missed-photo request that added triggers.
        /// </summary>
        public int photoUpdateCountForLastRun = 0;
        /// <summary>
        /// Data is "count,maxPhotoNumber". While a run is in progress it returns before recording
        /// the count, so the same record is handled when it arrives after the run. When the server
        /// knows more photos than photoUpdatePositions holds, the numbers after the last queued
        /// trigger up to the maximum are added; with three triggers queued and a maximum of 6, that
        /// adds 4, 5 and 6. The count and the request flag are set even when nothing was added.
        /// </summary>
        private void processMissedPhotoRequestPacket(string header, string data)
        {
            if (!isSnapShotSceneLoaded)
                return;

            if (GlobalVariables.runInProgress)
            {
                //wait until we are not in the middle of the run then read the photo taken file
                return;
            }
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
            int updateCount = int.Parse(splited[0]);
            int maxPhotoNumber = int.Parse(splited[1]);

            if (updateCount == updateCountForMissedPhotoRequestUpdatePacket)
                return;

            if (maxPhotoNumber > ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions.Count)
            {
                for (int i = ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoTriggers.Count + 1;
                     i <= maxPhotoNumber;
                     i++)
                {
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoTriggers.Add(i);
                }
                photoUpdateCountForLastRun = maxPhotoNumber;
            }

            updateCountForMissedPhotoRequestUpdatePacket = updateCount;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.needToRequestMissedPhotoTaken = true;
        }
        private int updateCountForMissedPhotoFileUpdatePacket;
        private void processMissedPhotoFilePacket(string header, string data)
        {
            // Data is a count followed by client ids. Only a record naming this client's clientID
            // is taken; its count is recorded and passed on as the server's missed-photo file
            // count. A record naming other clients leaves the count unrecorded, so a repeat is
            // checked again.
            string[] splited = data.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

            int updateCount = int.Parse(splited[0]);
            if (updateCount == updateCountForMissedPhotoFileUpdatePacket)
                return;
            int i;
            bool shouldResend = false;
            for (i = 1; i < splited.Length; i++)
            {
                if (string.Compare(splited[i], ConfigurationFilesLoader.BuildRequirement_Instance.clientID) == 0)
                {
                    shouldResend = true;
                }
            }

            if (shouldResend)
            {
                updateCountForMissedPhotoFileUpdatePacket = updateCount;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.missedPhotoFileServerUpdateCount = updateCount;
            }
        }
        private int updateCountForSubFlightPlanFilePacket;
        /// <summary>
        /// While true, processRunSequencePacket and processRunLegInfoPacket return early.
        /// </summary>
        public bool hasNewSubflightplanFileUpdatePacket = false;
        /// <summary>
        /// Data is a bare update count. The flag above is raised for every such record, even a
        /// repeated one. A new count is passed on as the server-side run sequence file count.
        /// </summary>
        private void processSubflightPlanFileChangePacket(string header, string data)
        {

            hasNewSubflightplanFileUpdatePacket = true;
            int newSubFlightCount = int.Parse(data);
            if (newSubFlightCount == updateCountForSubFlightPlanFilePacket)
            {
                //this packet is old, drop it.
                return;
            }
            ConfigurationFilesLoader.FlyPlanLoader_Instance.runSequenceFileServerUpdateCount = newSubFlightCount;

        }

        private int prevFirstOnIndex = 0;
        private bool isUpdateRunSeq = false;
        private int updateCountForRunSequence;
        /// <summary>
        /// Data is "count;run,section,leg,sequence,onIndex;...", and an entry with four fields has
        /// no leg and gets leg 1. It is skipped while the user picks a sequence, while a sub flight
        /// plan update is pending, or when the count repeats. Each listed strip gets its sequence
        /// and on-index, and every strip not listed ends with -1 for both. An entry with fewer than
        /// four fields ends the whole record without recording its count.
        /// </summary>
        private void processRunSequencePacket(string header, string data)
        {
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPickSequence) return;

            if (hasNewSubflightplanFileUpdatePacket)
            {
                return;
            }

            char[] delimiterChars1 = { ';' };
            char[] delimiterChars2 = { ',' };
            string[] splited1 = data.Split(delimiterChars1, System.StringSplitOptions.RemoveEmptyEntries);

            int updateCount = int.Parse(splited1[0]);

            int index, stripId, sectionId, legId, sequenceNumber, OnIndex;
            int firstOnIndex = 0;
            string[] splited2;
            int i, j;
            FlyPlanStrip strip;

            if (updateCount == updateCountForRunSequence)
            {
                return;
            }
            // Clears the per-strip "listed" marks before the entries are applied.
            for (i = 1; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count; i++)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[i].sequenceNumberChangedByUdpate = false;
            }
            for (i = 1; i < splited1.Length; i++)
            {
                splited2 = splited1[i].Split(delimiterChars2);
                if (splited2.Length < 4)
                {
                    return;
                }
                if (splited2.Length > 4)
                {
                    stripId = int.Parse(splited2[0]);
                    sectionId = int.Parse(splited2[1]);
                    legId = int.Parse(splited2[2]);
                    sequenceNumber = int.Parse(splited2[3]);
                    OnIndex = int.Parse(splited2[4]);
                }
                else {
                    stripId = int.Parse(splited2[0]);
                    sectionId = int.Parse(splited2[1]);
                    legId = 1;
                    sequenceNumber = int.Parse(splited2[2]);
                    OnIndex = int.Parse(splited2[3]);
                }
                // Each entry is looked up by run, section and leg; firstOnIndex is passed by
                // reference for the lookup to fill.
                strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(stripId, sectionId, legId, ref firstOnIndex);
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPickSequence)
                {
                    SequenceButtonScript.ClosePickSequence();
                }
                strip.sequenceNumber = sequenceNumber;


                strip.setPhotoOnIndex(OnIndex);
                // Reads the index back from the strip, since setPhotoOnIndex decides the stored
                // value.
                OnIndex = strip.photoOnIndex;
                strip.sequenceNumberChangedByUdpate = true;

                if (i == 0 && prevFirstOnIndex != OnIndex)
                {
                    prevFirstOnIndex = OnIndex;
                    isUpdateRunSeq = true;
                }

            }

            // Strips not marked by an entry lose their sequence and on-index. The mark is then
            // cleared on every strip, ready for the next record.
            for (i = 0; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count; i++)
            {
                strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[i];
                if (!strip.sequenceNumberChangedByUdpate)
                {
                    strip.sequenceNumber = -1;
                    strip.photoOnIndex = -1;
                }
                strip.sequenceNumberChangedByUdpate = false;
            }

            updateCountForRunSequence = updateCount;
            if (isUpdateRunSeq)
            {
                isUpdateRunSeq = false;

            }

            // Raised only after all strips hold the new sequence.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.IsProcessPreselect = true;
        }
        private int updateCountForRunLegInfo = 0;
        private int updateCountForBoolPacket;
        private int updateCountForMetaHidePacket;
        private int updateCountForConfNavPacket;

        //RunLeg|123;,123,3,123,3:0,4:7,7,8,4:7,7,9:0,0,0:13,14,15:0,0,0|
        //Runs;Count;stripNumber,sectionId,order,shown,suspend,suspend,suspend,skip,skip,skip;....



		private void convertOrderToBooleanCombination(int order, out bool leg1Shown, out bool leg2Shown, out bool leg3Shown)
		{
			// Reads three visibility bits: 4 is leg 1, 2 is leg 2 and 1 is leg 3. For example, 5
			// (binary 101) shows legs 1 and 3 and hides leg 2.
			leg1Shown = (order & 4) == 4;
			leg2Shown = (order & 2) == 2;
			leg3Shown = (order & 1) == 1;
		}
        /// <summary>
        /// Inclusive range test that accepts its bounds in either order. For example, inBetween(9,
        /// 4, 6) and inBetween(4, 9, 6) are both true, while inBetween(4, 9, 10) is false.
        /// </summary>
        private bool inBetween(int n1, int n2, int n)
        {
            return (n1 <= n && n <= n2) || (n1 >= n && n >= n2);
        }
        /// <summary>
        /// A suspend range hides every photo inside it. Otherwise a skip-half range hides only its
        /// odd indices, so every other photo stays. A start index of 0 means the range is off. For
        /// example, a skip range 4..9 hides 5, 7 and 9 and keeps 6, and suspend wins where both
        /// ranges cover a photo.
        /// </summary>
        private bool hidePhotoTickBasedOnSuspendAndSkipIndices(FlyPlanStrip strip, int photoIndex)
        {
            if (strip.legsSuspendOnIndex != 0 && inBetween(strip.legsSuspendOnIndex, strip.legsSuspendOffIndex, photoIndex))
                return true;
            if (strip.legsSkipHalfOnIndex != 0 && inBetween(strip.legsSkipHalfOnIndex, strip.legsSkipHalfOffIndex, photoIndex))
                return photoIndex % 2 != 0;

            return false;


        }

        /// <summary>
        /// Scratch array with one entry per photo position, sized on first use.
        /// </summary>
        private bool[] photoPositionsHidden = new bool[0];

        /// <summary>
        /// Recomputes photo visibility from scratch: all photos start visible, each strip may hide
        /// photos in its displayed range, and a photo hidden by any strip stays hidden. The array
        /// is sized only on the first call, and later calls reuse that length.
        /// </summary>
        public void updatePhotoDisplayFlagBasedOnRuns()
        {
            if (photoPositionsHidden.Length == 0)
            {
                photoPositionsHidden = new bool[ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count];
            }
            for (int i = 0; i < photoPositionsHidden.Length; i++)
            {
                photoPositionsHidden[i] = false;
            }
            FlyPlanStrip strip;
            int j;
            for (int i = 0; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count; i++)
            {
                strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[i];
                for (j = strip.displayedFirstPhotoIndex; j <= strip.displayedLastPhotoIndex; j++)
                {
                    photoPositionsHidden[j] = photoPositionsHidden[j] || hidePhotoTickBasedOnSuspendAndSkipIndices(strip, j);
                }
            }

            for (int i = 0; i < photoPositionsHidden.Length; i++)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[i].shown = !photoPositionsHidden[i];
            }
        }
        
        /// <summary>
        /// Data is "count;entry;entry;...". Each entry splits at ':' into a run id, an optional
        /// section, a two-digit code and four index lists (suspend-on, suspend-off, skip-on,
        /// skip-off), each "leg1,leg2,leg3". Legs 1 to 3 of the named run get the order, visibility
        /// and ranges. Strips lying in the list between two named runs take the earlier entry's
        /// settings, and strips after the last entry take the last entry's. Photo visibility and
        /// the MSL display are updated afterwards.
        /// </summary>
        private void processRunLegInfoPacket(string header, string data)
        {
            char[] delimiterChars = { ';' };
            char[] delimiterChars2 = { ':' };
            char[] delimiterChars3 = { ',' };

            int numberOfRuns;
            int strip_run_id, sectionId, orderCombination, shownCombination, stringSplitId;

            int i, j, k, l;

            int order1 = 0;
            int order2 = 0;
            int order3 = 0;
            bool leg1Shown = false;
            bool leg2Shown = false;
            bool leg3Shown = false;

            int suspendOnIndex1 = 0;

            int suspendOffIndex1 = 0;
            int suspendOnIndex2 = 0;
            int suspendOffIndex2 = 0;
            int suspendOnIndex3 = 0;
            int suspendOffIndex3 = 0;

            int skipOnIndex1 = 0;
            int skipOffIndex1 = 0;
            int skipOnIndex2 = 0;
            int skipOffIndex2 = 0;
            int skipOnIndex3 = 0;
            int skipOffIndex3 = 0;

            int updateCount = 0;
            int changedStripIndex = 0;

            string[] splited = data.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);

            FlyPlanStrip strip;
            // Checked before the count comparison, so a pending sub flight plan update blocks even
            // new RunLeg records.
            if (hasNewSubflightplanFileUpdatePacket)
            {
                return;
            }

            // The first field is compared with updateCountForRunLegInfo, and an equal value skips
            // the record.
            numberOfRuns = int.Parse(splited[0]);

            if (numberOfRuns == updateCountForRunLegInfo)
            {
                return;
            }
            Debug.Log("processRunLegInfoPacket(): update strips list");

            // Seven ':' pieces include a section and six do not; any other count ends the record.
            int normalSplitSize = 6 + 1;
            for (j = 1; j < splited.Length; j++)
            {
                string[] splited1 = splited[j].Split(delimiterChars2);

                if (splited1.Length == normalSplitSize - 1)
                {
                    //no subflightplan support.
                    strip_run_id = int.Parse(splited1[0]);
                    sectionId = 1;
                    // Both numbers come from one two-digit piece: the first digit picks the leg
                    // order and the second is the visibility bitmask. For example, "34" puts leg 2
                    // first, leg 1 second and leg 3 third, and shows only leg 1.
                    orderCombination = int.Parse(splited1[1][0].ToString());
                    shownCombination = int.Parse(splited1[1][1].ToString());
                    stringSplitId = 2;
                }
                else if (splited1.Length == normalSplitSize)
                {
                    strip_run_id = int.Parse(splited1[0]);
                    sectionId = int.Parse(splited1[1]);
                    orderCombination = int.Parse(splited1[2][0].ToString());
                    shownCombination = int.Parse(splited1[2][1].ToString());
                    stringSplitId = 3;
                }
                else
                {
                    return;
                }

                // The value GetStripByID reports through its ref argument is used below as a
                // position in strips, bounding the range that gets filled.
                strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(strip_run_id, sectionId, 1, ref updateCount);
                // Runs before this entry's fields are parsed, so it writes the previous entry's
                // settings; on the first entry these are zero order, hidden and no ranges. Each
                // strip takes the values for its own leg.
                for (k = changedStripIndex; k < updateCount && k < ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count; k++)
                {
                    strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[k];
                    if (strip.legId == 1)
                    {
                        strip.legOrder = order1;
                        strip.legShown = leg1Shown;
                        strip.legsSuspendOnIndex = suspendOnIndex1;
                        strip.legsSuspendOffIndex = suspendOffIndex1;
                        strip.legsSkipHalfOnIndex = skipOnIndex1;
                        strip.legsSkipHalfOffIndex = skipOffIndex1;
                    }
                    else if (strip.legId == 2)
                    {
                        strip.legOrder = order2;
                        strip.legShown = leg2Shown;
                        strip.legsSuspendOnIndex = suspendOnIndex2;
                        strip.legsSuspendOffIndex = suspendOffIndex2;
                        strip.legsSkipHalfOnIndex = skipOnIndex2;
                        strip.legsSkipHalfOffIndex = skipOffIndex2;

                    }
                    else if (strip.legId == 3)
                    {
                        strip.legOrder = order3;
                        strip.legShown = leg3Shown;
                        strip.legsSuspendOnIndex = suspendOnIndex3;
                        strip.legsSuspendOffIndex = suspendOffIndex3;
                        strip.legsSkipHalfOnIndex = skipOnIndex3;
                        strip.legsSkipHalfOffIndex = skipOffIndex3;

                    }



                }
                // The six codes are the six orderings of legs 1 to 3, and any other code gives 0
                // to all three. For example, code 4 puts leg 3 first, leg 1 second and leg 2
                // third.
                if (orderCombination == 1)
                {
                    order1 = 1;
                    order2 = 2;
                    order3 = 3;
                }
                else if (orderCombination == 2)
                {
                    order1 = 1;
                    order2 = 3;
                    order3 = 2;

                }
                else if (orderCombination == 3)
                {
                    order1 = 2;
                    order2 = 1;
                    order3 = 3;

                }
                else if (orderCombination == 4)
                {
                    order1 = 2;
                    order2 = 3;
                    order3 = 1;
                }
                else if (orderCombination == 5)
                {
                    order1 = 3;
                    order2 = 1;
                    order3 = 2;

                }
                else if (orderCombination == 6)
                {
                    order1 = 3;
                    order2 = 2;
                    order3 = 1;
                }
                else
                {
                    order1 = 0;
                    order2 = 0;
                    order3 = 0;
                }

                convertOrderToBooleanCombination(shownCombination, out leg1Shown, out leg2Shown, out leg3Shown);

                // An empty list zeroes all three values. A zero on-index is what
                // hidePhotoTickBasedOnSuspendAndSkipIndices reads as no range.
                if (splited1[stringSplitId] == string.Empty)
                {
                    suspendOnIndex1 = 0;
                    suspendOnIndex2 = 0;
                    suspendOnIndex3 = 0;

                }
                else
                {
                    string[] suspendSplit1 = splited1[stringSplitId].Split(delimiterChars3);
                    suspendOnIndex1 = int.Parse(suspendSplit1[0]);
                    suspendOnIndex2 = int.Parse(suspendSplit1[1]);
                    suspendOnIndex3 = int.Parse(suspendSplit1[2]);

                }
                stringSplitId += 1;


                if (splited1[stringSplitId] == string.Empty)
                {
                    suspendOffIndex1 = 0;
                    suspendOffIndex2 = 0;
                    suspendOffIndex3 = 0;
                }
                else
                {
                    string[] suspendSplit2 = splited1[stringSplitId].Split(delimiterChars3);
                    suspendOffIndex1 = int.Parse(suspendSplit2[0]);
                    suspendOffIndex2 = int.Parse(suspendSplit2[1]);
                    suspendOffIndex3 = int.Parse(suspendSplit2[2]);


                }
                stringSplitId += 1;

                if (splited1[stringSplitId] == string.Empty)
                {
                    skipOnIndex1 = 0;
                    skipOnIndex2 = 0;
                    skipOnIndex3 = 0;
                }
                else
                {
                    string[] suspendSplit3 = splited1[stringSplitId].Split(delimiterChars3);
                    skipOnIndex1 = int.Parse(suspendSplit3[0]);
                    skipOnIndex2 = int.Parse(suspendSplit3[1]);
                    skipOnIndex3 = int.Parse(suspendSplit3[2]);


                }
                stringSplitId += 1;



                if (splited1[stringSplitId] == string.Empty)
                {
                    skipOffIndex1 = 0;
                    skipOffIndex2 = 0;
                    skipOffIndex3 = 0;
                }
                else
                {
                    string[] suspendSplit4 = splited1[stringSplitId].Split(delimiterChars3);
                    skipOffIndex1 = int.Parse(suspendSplit4[0]);
                    skipOffIndex2 = int.Parse(suspendSplit4[1]);
                    skipOffIndex3 = int.Parse(suspendSplit4[2]);


                }
                stringSplitId += 1;
                // Leg 1 must exist: a missing leg-1 strip ends the record before its count is
                // recorded. Legs 2 and 3 are optional.
                strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(strip_run_id, sectionId, 1, ref updateCount);

                if (strip == null)
                {
                    return;
                }
                strip.legOrder = order1;
                strip.legShown = leg1Shown;
                strip.legsSuspendOnIndex = suspendOnIndex1;
                strip.legsSuspendOffIndex = suspendOffIndex1;
                strip.legsSkipHalfOnIndex = skipOnIndex1;
                strip.legsSkipHalfOffIndex = skipOffIndex1;

                strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(strip_run_id, sectionId, 2, ref updateCount);
                if (strip != null)
                {
                    strip.legOrder = order2;
                    strip.legShown = leg2Shown;
                    strip.legsSuspendOnIndex = suspendOnIndex2;
                    strip.legsSuspendOffIndex = suspendOffIndex2;
                    strip.legsSkipHalfOnIndex = skipOnIndex2;
                    strip.legsSkipHalfOffIndex = skipOffIndex2;
                }
                strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(strip_run_id, sectionId, 3, ref updateCount);
                if (strip != null)
                {
                    strip.legOrder = order3;
                    strip.legShown = leg3Shown;
                    strip.legsSuspendOnIndex = suspendOnIndex3;
                    strip.legsSuspendOffIndex = suspendOffIndex3;
                    strip.legsSkipHalfOnIndex = skipOnIndex3;
                    strip.legsSkipHalfOffIndex = skipOffIndex3;
                }
                // The next entry's fill starts at the position this run's lookup reported.
                changedStripIndex = updateCount;

                // After the last entry, every remaining strip in the list takes that entry's
                // settings.
                if (j == splited.Length - 1)
                {
                    for (k = updateCount; k < ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count; k++)
                    {

                        strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[k];
                        if (strip.legId == 1)
                        {
                            strip.legOrder = order1;
                            strip.legShown = leg1Shown;
                            strip.legsSuspendOnIndex = suspendOnIndex1;
                            strip.legsSuspendOffIndex = suspendOffIndex1;
                            strip.legsSkipHalfOnIndex = skipOnIndex1;
                            strip.legsSkipHalfOffIndex = skipOffIndex1;
                        }
                        else if (strip.legId == 2)
                        {
                            strip.legOrder = order2;
                            strip.legShown = leg2Shown;
                            strip.legsSuspendOnIndex = suspendOnIndex2;
                            strip.legsSuspendOffIndex = suspendOffIndex2;
                            strip.legsSkipHalfOnIndex = skipOnIndex2;
                            strip.legsSkipHalfOffIndex = skipOffIndex2;

                        }
                        else if (strip.legId == 3)
                        {
                            strip.legOrder = order3;
                            strip.legShown = leg3Shown;
                            strip.legsSuspendOnIndex = suspendOnIndex3;
                            strip.legsSuspendOffIndex = suspendOffIndex3;
                            strip.legsSkipHalfOnIndex = skipOnIndex3;
                            strip.legsSkipHalfOffIndex = skipOffIndex3;

                        }
                    }
                }
            }

            /*
             *  suspend data comes from fields in the line definitions from the Run Legs section.
                There is a SuspendFromPhoto which marks the index for the first photo to hide, and a SuspendUntilPhoto which marks last photo to hide.
                On Mobile, these indices may or may not be adjacent to photos shown and we thought that the rule to show the adjacent photo [that was shown otherwise] was making things too complicated for the pilot to understand what is going on. We decided if the index is hidden then both photo and tick are hidden. 
                There is also a column in those same line definitions called SkipHalfOnIndex and SkipHalfOffIndex which sets both the photo and tick to display only every other tick from the start.
    If both skip and suspend are set then both features are employed. Skip half is the majority and over time suspend will become near obsolete.
             */
            updatePhotoDisplayFlagBasedOnRuns();

            // Set only after all entries are applied. The count is recorded last, so a record that
            // ended early is handled again.
            ConfigurationFilesLoader.MslTrianglesDisplayer_Instance.newMslData = true;
            encounterNewRunLegPacket = true;

            updateCountForRunLegInfo = numberOfRuns;
        }
        /// <summary>
        /// Data is "start,end". Negative values, an unchanged pair, or an empty
        /// photoUpdatePositions leave the stored pair alone. A pair that moves either index
        /// backwards is logged as invalid but still stored; for example, stored 20..35 with
        /// incoming 18..40 is logged and stored, while 36..50 is stored without a log.
        /// </summary>
        private void processLastRunPhotoIndices(string header, string data)
        {
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars);

            int startPhotoIndex = -1;
            int endPhotoIndex = -1;

            startPhotoIndex = int.Parse(splited[0]);
            endPhotoIndex = int.Parse(splited[1]);

            if (startPhotoIndex < 0 || endPhotoIndex < 0)
            {
                return;
            }
            if (startPhotoIndex == ConfigurationFilesLoader.FlyPlanLoader_Instance.LastRunPhotoStartIndex
                && endPhotoIndex == ConfigurationFilesLoader.FlyPlanLoader_Instance.LastRunPhotoEndIndex)
            {
                //the same packet or our current indices are correct
                return;
            }
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions.Count == 0)
            {
                //no need to update since we have not received any photo yet
                return;
            }
            if (startPhotoIndex < ConfigurationFilesLoader.FlyPlanLoader_Instance.LastRunPhotoStartIndex
                || endPhotoIndex < ConfigurationFilesLoader.FlyPlanLoader_Instance.LastRunPhotoEndIndex)
            {
                Debug.Log("Invalid data received in UdpPacketProcessor.processLastRunPhotoIndices()");
                Debug.Log("UdpPacketProcessor.processLastRunPhotoIndices(): startIndex: " + startPhotoIndex + " endIndex: " + endPhotoIndex + " LastRunPhotoStartIndex: " + ConfigurationFilesLoader.FlyPlanLoader_Instance.LastRunPhotoStartIndex + " LastRunPhotoEndIndex: " + ConfigurationFilesLoader.FlyPlanLoader_Instance.LastRunPhotoEndIndex);
		
                ConfigurationFilesLoader.FlyPlanLoader_Instance.LastRunPhotoStartIndex = startPhotoIndex;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.LastRunPhotoEndIndex = endPhotoIndex;
                return;

            }
            ConfigurationFilesLoader.FlyPlanLoader_Instance.LastRunPhotoStartIndex = startPhotoIndex;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.LastRunPhotoEndIndex = endPhotoIndex;
        }

        /// <summary>
        /// The first field becomes the track-up view mode, and any further fields are ignored.
        /// </summary>
        private void processPositionStatus(string header, string data)
        {
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars);

            int posStatus = int.Parse(splited[0]);
            TrackUpViewScript.TrackupViewMode = posStatus;

        }

        /// <summary>
        /// Data is "count,digits", with each digit read by position: chaining, then show_flown_PSU,
        /// then established; any nonzero digit means true. A shorter digit string leaves the later
        /// flags as they were. For example, "8,10" turns chaining on and show_flown_PSU off, and
        /// leaves established unchanged.
        /// </summary>
        private void processBoolPacket(string header, string data)
        {
            int count;
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);

            count = int.Parse(splited[0]);
            if (count == updateCountForBoolPacket)
                return;

            FlyPlanLoader.boolRecord.chaining = Convert.ToBoolean(int.Parse(splited[1][0].ToString()));
            if (splited[1].Length > 1)
                FlyPlanLoader.boolRecord.show_flown_PSU = Convert.ToBoolean(int.Parse(splited[1][1].ToString()));
            if (splited[1].Length > 2)
                FlyPlanLoader.boolRecord.established = Convert.ToBoolean(int.Parse(splited[1][2].ToString()));


            updateCountForBoolPacket = count;
        }

        /// <summary>
        /// Data is "count,digits". The first digit is a bitmask for the track-up deviation
        /// outlines: 4 hides altitude, 2 hides course and 1 hides cross-track. For example, 6 hides
        /// the altitude and course outlines and keeps cross-track.
        /// </summary>
        private void processMetaHidePacket(string header, string data)
        {
            int count;
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
            count = int.Parse(splited[0]);
            if (count == updateCountForMetaHidePacket)
                return;
            string tmp = splited[1];
            int i = int.Parse(tmp[0].ToString());
            bool hide_alt = (i & 0x4) == 0x4;
            bool hide_course = (i & 0x2) == 0x2;
            bool hide_xtrack = (i & 0x1) == 0x1;

            ConfigurationFilesLoader.FlyPlanLoader_Instance.metaRecord.trackup_alt_dev_outline_hide = hide_alt;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.metaRecord.trackup_course_dev_outline_hide = hide_course;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.metaRecord.trackup_xtrack_dev_outline_hide = hide_xtrack;

            i = int.Parse(tmp[1].ToString());
            hide_alt = (i & 0x4) == 0x4;

            updateCountForMetaHidePacket = count;
        }

        /// <summary>
        /// Data is "count,digits" followed by optional exaggeration, power and ILS fields. The
        /// first digit sets use_photo_msl, and the optional second sets ils_use_distance, which is
        /// false when absent. Missing fields take defaults: exaggeration 3, power 2, ils_dots 100
        /// and ils_percent 5. For example, "4,11,5" gives both flags true, exaggeration 5, power 2,
        /// dots 100 and percent 5.
        /// </summary>
        private void processConfNavPacket(string header, string data)
        {
            int count;
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
            count = int.Parse(splited[0]);
            if (count == updateCountForConfNavPacket)
                return;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.use_photo_msl = Convert.ToBoolean(int.Parse(splited[1][0].ToString()));
            if (splited[1].Length > 1)
                ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_use_distance = Convert.ToBoolean(int.Parse(splited[1][1].ToString()));
            else
                ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_use_distance = false;
            if (splited.Length > 2)
                ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.exaggeration_factor = int.Parse(splited[2]);
            else
                ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.exaggeration_factor = 3;

            if (splited.Length > 3)
                ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.power_factor = int.Parse(splited[3]);
            else
                ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.power_factor = 2;


            if (splited.Length > 4)
            {
                // The fifth field goes to ils_dots when distance is in use and to ils_percent
                // otherwise; the other of the two keeps its previous value.
                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_use_distance)
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_dots = int.Parse(splited[4]);
                else
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_percent = int.Parse(splited[4]);
            }
            else
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_dots = 100;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.ils_percent = 5;
            }

            updateCountForConfNavPacket = count;
        }
        private int updateCountForNricPacket;
        /// <summary>
        /// Data is either a count alone, which resets the next-run-in-chain record, or a count,
        /// run, section and leg followed by three normalized positions (start, middle, end) as six
        /// values. A repeated count is skipped. The reset path returns before the count is
        /// recorded, so a repeated reset-only record resets again.
        /// </summary>
        private void processNextRunInTheChainPacket(string header, string data)
        {
            int count;
            char[] delimiterChars = { ',' };
            string[] splited = data.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
            count = int.Parse(splited[0]);
            if (count == updateCountForNricPacket)
                return;

            if (splited.Length == 1)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.nextRunInChain.reset();
                return;
            }


            int strip_run_id;
            int sectionId;
            int legId;
            Vector3 startPosition;
            Vector3 middlePosition;
            Vector3 endPosition;

            strip_run_id = int.Parse(splited[1]);
            sectionId = int.Parse(splited[2]);
            legId = int.Parse(splited[3]);
            startPosition = Position.NormlizedToVector3(splited[4], splited[5]);
            middlePosition = Position.NormlizedToVector3(splited[6], splited[7]);
            endPosition = Position.NormlizedToVector3(splited[8], splited[9]);

            // The strip and all three positions are in place before IsUpdateChainingLine is raised
            // and the count recorded.
            ConfigurationFilesLoader.FlyPlanLoader_Instance.nextRunInChain.strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(strip_run_id, sectionId, legId);
            ConfigurationFilesLoader.FlyPlanLoader_Instance.nextRunInChain.startPosition = startPosition;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.nextRunInChain.middlePosition = middlePosition;
            ConfigurationFilesLoader.FlyPlanLoader_Instance.nextRunInChain.endPosition = endPosition;

            ConfigurationFilesLoader.FlyPlanLoader_Instance.IsUpdateChainingLine = true;
            updateCountForNricPacket = count;
        }
    }
}
