/*
 * Bootstraps the mobile client scene. On Awake it records screen and thread settings, publishes
 * itself as the static Instance, and fills a long set of static fields with components. Each
 * component is either found in the scene by object name or created on a fresh GameObject, so other
 * scripts can reach it without lookups. Outside demo mode it then opens the TCP and UDP links,
 * checks the server build and requests flight plan and panel data; in demo mode it deactivates the
 * Network object and starts the demo manager. LoadConfigurationFiles runs the data loaders in a
 * fixed order, guarding most steps so a failure is only logged. Start applies a per-mode settings
 * asset and a resolution-based panel layout, while Update performs one-shot deferred work.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

namespace EvdaVan.MobileSnapSHOT
{
	public class ConfigurationFilesLoader : MonoBehaviour {
        /// <summary>
        /// Overwritten in Awake with Application.isEditor, so the false initializer only holds
        /// until the first Awake.
        /// </summary>
        public static bool runInsideEditor = false;

		/// <summary>
		/// When true, LoadConfigurationFiles first asks TcpFileRequester_Instance for the
		/// configuration files, before any loader reads them.
		/// </summary>
		private bool getConfigurationFilesFromSnapShot_static = true;
		/// <summary>
		/// Gates BackgroundLoader_Instance.LoadBackgrounds in LoadConfigurationFiles;
		/// loadAirspaces_static and loadVorPosition_static gate the airspace and VOR loaders the
		/// same way.
		/// </summary>
		public bool loadBackgeround_static = true;
		public bool loadAirspaces_static = false;
		public bool loadDemData_static = false;
		public bool loadVorPosition_static = true;
		
		/// <summary>
		/// Set to this in Awake; the static references below are filled by Init, so they can be
		/// read without holding an instance.
		/// </summary>
		public static ConfigurationFilesLoader Instance = null;
        /// <summary>
        /// This field, the next two, and the BuildRequirement, FeatureLoader, FerryPlanLoader,
        /// OffTrackLimitDisplayer and DriftAngleDisplayer references are assigned by Init only when
        /// IsDemoMode is false.
        /// </summary>
        public static TcpFileRequester TcpFileRequester_Instance = null;
        public static TcpInteraction TcpInteraction_Instance = null;
        public static UdpPacketProcessor UdpPacketProcessor_Instance = null;
        public static BuildRequirement BuildRequirement_Instance = null;
        /// <summary>
        /// Set by InitializeNetworkConnections: first false, then the result of the server build
        /// check. buildMessage receives that check's out text and is replaced with generic text by
        /// acknowledgeClientIncompatibleDialogue when empty.
        /// </summary>
        public bool buildCompatable;
        public string buildMessage;
        public bool buildMessageAcknowledged;
		public static FeatureLoader FeatureLoader_Instance = null;
		
		public static FlyPlanLoader FlyPlanLoader_Instance = null;
        private string PanelSettingString;
				
		public static ConfDisp ConfDisp_Instance = null;
		public static BoundingBox BoundingBox_Instance = null;
		public static FerryPlanLoader FerryPlanLoader_Instance = null;
		
		public static BackgroundLoader BackgroundLoader_Instance = null;	
        public static MmHeightMapLoader MmHeightMapLoader_Instance = null;	
        public static OffTrackLimitDisplayer OffTrackLimitDisplayer_Instance = null;
        public static MslTrianglesDisplayer MslTrianglesDisplayer_Instance = null;

        public static AltitudeDeviationDisplayer AltitudeDeviationDisplayer_Instance = null;
		public static CourseDeviationDisplayer CourseDeviationDisplayer_Instance = null;
		public static CrossTrackDeviationDisplayer CrossTrackDeviationDisplayer_Instance = null;
		
		public static AirspacesLoader AirspaceLoader_Instance = null;
        public static SnapShotInteraction SnapShotInteraction_Instance = null;
		public static AirplaneControllerScript AirplaneController_Instance = null;
		public static AirplaneDisplayer AirplaneDisplayer_Instance = null;
		public static TurnRadiusScript TurnRadidus_Instance = null;
        public static DriftAngleDisplayer DriftAngleDisplayer_Instance = null;
		public static CameraControllerScript CameraController_Instance = null;
		public static OverviewScript Overview_Instance = null;
		public static TrackUpViewScript TrackupView_Instance = null;
        public static CameraTransitionScript CameraTransition_Instance = null;
		public static ToolBar1 ToolBar_Instance = null;
		public static SnapShotPanelManagerScript SnapShotPanelManager_Instance = null;
        public static SnapShotStaticPanelScript SnapShotStaticPanel_Instance = null;
        public static SnapShotButtonScript SnapShotButtonPanel_Instance = null;
        public static StatusPanelScript StatusPanel_Instance = null;
		public static GagePanelScript GagePanel_Instance = null;

		public static SimulatorPanelScript SimulatorPanel_Instance = null;

		public static ObjectScaleScript ObjectScaler_Instance = null;
		public static VorManagerScript VorManager_Instance = null;
        public static MessagePanelScript MessagePanel_Instance = null;
        public static NavigationPanelScript NavigationPanel_Instance = null;
        public static PhotoPanelScript PhotoPanel_Instance = null;

        public static VorWaypointTextsDisplayer VorWaypointTexts_Instance = null;
		public static EndPointTriangleCreator EndPointTriangleCreator_Instance = null;
		
		/// <summary>
		/// Read by Init to choose between the network path and the demo path, so it has to be set
		/// before this component's Awake runs. LoadConfigurationFiles and SetPanelConfigs also skip
		/// ferry work when it is true.
		/// </summary>
		public static bool IsDemoMode = false;
		public static DemoManagerScript DemoManager_Instance = null;
		
		public GameObject RestartPanel;

        public static MslSmallPlanePanelScript MslSmallPlanePanel_Instance = null;
        public static MslSideProfilePanelScript MslSideProfilePanelScript_Instance = null;
        public static MslLinesScript MslLinesScript_Instance = null;
        public static RunSelectScript RunSelectScript_Instance = null;

        /// <summary>
        /// Chooses which settings TextAsset LoadMobileSettings reads in Start; any value outside
        /// the three listed cases falls back to the pilot file.
        /// </summary>
        public mobile_display_modes DisplayMode = mobile_display_modes.PILOT;

        /// <summary>
        /// Written by SetResolutionSetting together with currentPanelSetting, so the two always
        /// describe the same size class after Start.
        /// </summary>
        public ScreenSettings CurrentScreenSetting = ScreenSettings.SMALL;

        private int totalRuns;
        public int TotalRuns { get { return totalRuns; } }

        private int totalAborts;
        public int TotalAborts { get { return totalAborts; } }

        private bool isRunTried = false;
        public bool IsRunTried 
        { 
            get { return isRunTried; } 
            set { isRunTried = value; }
        }

        /// <summary>
        /// Delay in seconds, measured from the Time.time recorded in Start, before Update centers
        /// the camera; isCameraReset limits that to a single run.
        /// </summary>
        private readonly float resetCameraTimer = 0.25f;
        private float prevresetCameraTimer;
        private bool isCameraReset = false;

        /// <summary>
        /// Raised by ResetMessageBox and cleared by Update after it forwards msgInfo to the message
        /// panel.
        /// </summary>
        public bool isResetMessage = false;
        private MessageBoxInfo msgInfo;

        /// <summary>
        /// Serialized so it can be set in the Inspector, but SetResolutionSetting overwrites it
        /// with one of the three screen settings below before any panel code reads it.
        /// </summary>
        [SerializeField]
        private PanelConfigScript currentPanelSetting = null;
        public PanelConfigScript CurrentPanelSetting { get { return currentPanelSetting; } }

        public PanelConfigScript SmallScreenSettings = null;
        public PanelConfigScript MediumScreenSettings = null;
        public PanelConfigScript LargeScreenSettings = null;

        /// <summary>
        /// SetResolutionSetting picks the entry of ResolutionSettingList nearest the screen, then
        /// searches the medium and large lists for that same entry to decide the layout size.
        /// </summary>
        public List<PanelResolutionScript> ResolutionSettingList = null;
        public List<PanelResolutionScript> MediumResolutionSettings = null;
        public List<PanelResolutionScript> LargeResolutionSettings = null;
        public GameObject DemoManagerPrefab;
        public GameObject DemoAirplaneControllerPrefab;

        /// <summary>
        /// True by default, so the first Update saves the demo flight plan files once and then
        /// clears it.
        /// </summary>
        public bool SaveDemoFile = true;

        /// <summary>
        /// Creates a new empty GameObject with the given name, adds one T to it and returns that
        /// component. Every call makes a new object, so running Init twice leaves duplicate objects
        /// in the scene.
        /// </summary>
        private T Add_Instance_Objects<T>(string objectName) where T : Component
        {
            GameObject gOb = new GameObject(objectName);
            gOb.AddComponent<T>();
            return gOb.GetComponent<T>();
        }
		/// <summary>
		/// Runs before any Start, so Instance and every static reference that Init fills exist
		/// before this or other scene objects' Start methods use them.
		/// </summary>
		void Awake(){
            // Plain Debug.Log messages are written without stack traces; warnings and errors keep
            // their current setting.
            Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // Remembers the thread running Awake, which is Unity's main thread, in the static
            // mainGuiThread.
            mainGuiThread = System.Threading.Thread.CurrentThread;
            runInsideEditor = Application.isEditor;

			Debug.Log ("ConfigurationFilesLoader.Awake()");
			Instance = this;
            Init();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

        public static bool HasConnected = false;

		/// <summary>
		/// Lookups use GameObject.Find, which returns only active objects and null when nothing
		/// matches. Calling GetComponent on that null throws, so every named object below has to be
		/// present and active or Init stops at that line. Which objects are required depends on
		/// IsDemoMode.
		/// </summary>
		public void Init ()
		{
            GameObject gob = null;
			if(!IsDemoMode)
            {
				// Names are matched exactly against scene object names; renaming an object in the
				// scene breaks the matching line here.
				TcpFileRequester_Instance = GameObject.Find ("Tcp File Requester").GetComponent <TcpFileRequester> ();
				TcpInteraction_Instance = GameObject.Find ("Tcp Interaction").GetComponent <TcpInteraction> ();
                UdpPacketProcessor_Instance = GameObject.Find("UdpPacketProcessor").GetComponent<UdpPacketProcessor>();


                FerryPlanLoader_Instance = GameObject.Find("Ferry Plan Loader").GetComponent<FerryPlanLoader>();
				BuildRequirement_Instance = GameObject.Find ("Build Requirement").GetComponent <BuildRequirement> ();
				FeatureLoader_Instance = GameObject.Find ("Feature Loader").GetComponent <FeatureLoader> ();
				OffTrackLimitDisplayer_Instance = GameObject.Find ("Selected Run's Off Track Limit Displayer").GetComponent <OffTrackLimitDisplayer> ();
				DriftAngleDisplayer_Instance = GameObject.Find ("Drift Angle Displayer").GetComponent <DriftAngleDisplayer> ();
			}
			FlyPlanLoader_Instance = GameObject.Find ("Flyplan Loader").GetComponent <FlyPlanLoader> ();
			// metaRecord is initialised right after the loader is found, before
			// LoadConfigurationFiles loads any flight plan files.
			FlyPlanLoader_Instance.metaRecord.init();
			
			BackgroundLoader_Instance = GameObject.Find ("Background Loader").GetComponent <BackgroundLoader> ();
            // The height map loader has no scene object; Add_Instance_Objects builds one, as it
            // does for the MSL, run-select, airplane and deviation displayers below.
            MmHeightMapLoader_Instance = Add_Instance_Objects<MmHeightMapLoader>("MmHeightMap Loader");
			AirspaceLoader_Instance = GameObject.Find ("AirspaceLoader").GetComponent <AirspacesLoader> ();
            SnapShotInteraction_Instance = GameObject.Find("SnapShot Interaction").GetComponent<SnapShotInteraction>();
			AirplaneController_Instance = GameObject.Find ("Airplane Controller").GetComponent <AirplaneControllerScript> ();
			// Turn radius, overview and track-up components share GameObjects with the airplane
			// and camera controllers, so the same names are looked up more than once.
			TurnRadidus_Instance = GameObject.Find ("Airplane Controller").GetComponent <TurnRadiusScript> ();
			CameraController_Instance = GameObject.Find ("Camera Controller").GetComponent <CameraControllerScript> ();	
			Overview_Instance = GameObject.Find ("Camera Controller").GetComponent <OverviewScript> ();
			TrackupView_Instance = GameObject.Find ("Camera Controller").GetComponent <TrackUpViewScript> ();
            CameraTransition_Instance = GameObject.Find("Camera Transition Panel").GetComponent<CameraTransitionScript>();
			ToolBar_Instance = GameObject.Find ("ToolBar").GetComponent <ToolBar1> ();
			SnapShotPanelManager_Instance = GameObject.Find("Snap Shot Panel Manager").GetComponent<SnapShotPanelManagerScript>();
			SnapShotStaticPanel_Instance = GameObject.Find ("Snap Shot Static Panel").GetComponent <SnapShotStaticPanelScript> ();
			SnapShotButtonPanel_Instance = GameObject.Find ("Snap Shot Button Panel").GetComponent <SnapShotButtonScript> ();
            StatusPanel_Instance = GameObject.Find("Status Panel").GetComponent<StatusPanelScript>();
            GagePanel_Instance = GameObject.Find("Gage Clipped Panel").GetComponent<GagePanelScript>();
			SimulatorPanel_Instance = GameObject.Find("Simulator Panel").GetComponent<SimulatorPanelScript>();

            
			ObjectScaler_Instance = GameObject.Find ("Object Scaler").GetComponent <ObjectScaleScript> ();
			VorManager_Instance = GameObject.Find ("VOR Manager").GetComponent <VorManagerScript> ();
			// Detaching to the scene root makes the VOR manager's active state depend only on its
			// own flag, which the next check switches on if needed.
			VorManager_Instance.transform.parent = null;
			if( !VorManager_Instance.gameObject.activeInHierarchy){
				VorManager_Instance.gameObject.SetActive(true);
			}

            MessagePanel_Instance = GameObject.Find("Message Panel").GetComponent<MessagePanelScript>();
            NavigationPanel_Instance = GameObject.Find("Navigation Panel").GetComponent<NavigationPanelScript>();
            PhotoPanel_Instance = GameObject.Find("Photo Panel").GetComponent<PhotoPanelScript>();

			MslTrianglesDisplayer_Instance = Add_Instance_Objects<MslTrianglesDisplayer>("MSL Triangles Displayer");
            MslSmallPlanePanel_Instance = Add_Instance_Objects<MslSmallPlanePanelScript>("MSL Small Plane Panel");
            MslSideProfilePanelScript_Instance = Add_Instance_Objects<MslSideProfilePanelScript>("MSL Side Profile Panel Script");
            MslLinesScript_Instance = Add_Instance_Objects<MslLinesScript>("MSL Line Script");
            RunSelectScript_Instance = Add_Instance_Objects<RunSelectScript>("Run Select Script");

			AirplaneDisplayer_Instance = Add_Instance_Objects<AirplaneDisplayer>("Airplane Displayer - new");

			CrossTrackDeviationDisplayer_Instance = Add_Instance_Objects<CrossTrackDeviationDisplayer> ("Cross Track Deviation Displayer");
			AltitudeDeviationDisplayer_Instance = Add_Instance_Objects<AltitudeDeviationDisplayer> ("Altitude Deviation Displayer");
			CourseDeviationDisplayer_Instance = Add_Instance_Objects<CourseDeviationDisplayer> ("Course Deviation Displayer");

            // Same steps as Add_Instance_Objects, written out inline.
            gob = new GameObject("Vor Waypoint Texts Displayer");
            gob.AddComponent<VorWaypointTextsDisplayer>();
            VorWaypointTexts_Instance = gob.GetComponent<VorWaypointTextsDisplayer>();
            gob = new GameObject("End Point Triangle Creator");
            gob.AddComponent<EndPointTriangleCreator>();
			EndPointTriangleCreator_Instance = gob.GetComponent<EndPointTriangleCreator>();

			// The network path runs only after every component above is assigned, because
			// InitializeNetworkConnections calls into the TCP, UDP, build and flight plan loader
			// references.
			if (!IsDemoMode) {
                // Its returned success flag is not read here; a failure shows up only in the log
                // and in buildCompatable.
                InitializeNetworkConnections();

                // implies that connection to server has already been established.
                HasConnected = true;
			} else {
                // A demo scene may still contain the Network object; deactivating it stops its
                // scripts from running.
                GameObject networkObject = GameObject.Find("Network");
                if (networkObject != null)
                {
                    Debug.Log("Disable the (Network) GameObject in demo scene!");
                    networkObject.SetActive(false);
                }

                // A Demo Manager object must exist in the demo scene, since its component is used
                // without a null check.
                GameObject gob2 = GameObject.Find("Demo Manager");
				DemoManager_Instance = gob2.GetComponent<DemoManagerScript>();
				DemoManager_Instance.InitDemoMode();
			}
		}

        /// <summary>
        /// Returns true only when every step in the try block finishes. Steps run in order: the
        /// three links are opened, then the build check, then the two data requests. The first
        /// exception is logged with its stack trace, everything after it is skipped, and false is
        /// returned.
        /// </summary>
        public bool InitializeNetworkConnections()
        {
            Debug.Log("=========================== START A NEW SESSION ========================================");
            GlobalVariables.runInProgress = false;
            FileLogger.outputDebugLog(string.Empty, false);

            Debug.Log("Initializing Network Connections ..........");
            bool successStatus = false;
            // using thread for heartbeat. Make sure the application does not shut down when this scene is turned off.
            Application.runInBackground = true;
            // Reset before the try so a throw before the build check leaves the flag false rather
            // than a value from an earlier session.
            buildCompatable = false;
            try
            {
                TcpFileRequester_Instance.connectToTcpServer();
                TcpInteraction_Instance.connectToTcpServer();
                UdpPacketProcessor_Instance.ConnectToServer();
                Debug.Log("Initializing Network Connections .......... Done");
                buildCompatable = BuildRequirement_Instance.isBuildCompatibleWithServer(out buildMessage);
                Debug.Log("InitializeNetworkConnections(): buildCompatable: " + buildCompatable);
                TcpInteraction_Instance.openLoadedFlightPlanCommand();
                // Both requests go through TcpInteraction_Instance, connected earlier in this same
                // try block.
                TcpInteraction_Instance.requestAllPanelDataCommand();

                // check if the server build can support retrieval of missed photo triggers
                // if build version is greater than 1.4.2, then retrieval of missed photo triggers is supported
                BuildVersion features142 = BuildVersion.parseVersionString("1.4.2");
                // The test is <=, so a server whose combined value equals that of 1.4.2 also
                // counts as supporting retrieval. Both branches mark support as verified; only
                // serverSupportMissedTriggerRetrieval differs.
                if (features142.combined <= BuildRequirement_Instance.serverBuildVersion.combined)
                {
                    FlyPlanLoader_Instance.verifiedServerSupportMissedTriggerRetrieval = true; // verified server support
                    FlyPlanLoader_Instance.serverSupportMissedTriggerRetrieval = true;
                    Debug.Log("Server can support retrieval of missed photo triggers. ");
                }
                else
                {
                    FlyPlanLoader_Instance.verifiedServerSupportMissedTriggerRetrieval = true; // verified server support
                    FlyPlanLoader_Instance.serverSupportMissedTriggerRetrieval = false;
                    Debug.LogErrorFormat("<b>Server cannot support retrieval of missed photo triggers. Server build: " + BuildRequirement_Instance.serverBuildVersion.versionString + "</b>");
                }

                successStatus = true;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Debug.LogError(e.StackTrace);
                successStatus = false;
            }

            return successStatus;
        }

        /// <summary>
        /// Most loaders sit in their own try/catch, so one failing file is logged and the next
        /// loader still runs, leaving partly loaded state. The file fetch at the start,
        /// DisplayStatusEntryMover.initializeEntries and the final disposeMemoryStreams are not
        /// guarded. An exception in them propagates to the caller, and for the first two it also
        /// skips disposeMemoryStreams.
        /// </summary>
        public void LoadConfigurationFiles ()
		{
			if( getConfigurationFilesFromSnapShot_static == true ){
				// Fetches the configuration files before any loader below tries to read them.
				TcpFileRequester_Instance.getConfigurationFiles();
			}

			print ("Load configuration files........");

            try
            {
                // Runs ahead of every loader below; if it throws, the loaders still run.
                MidMeridianPosition.initializeCenter();

			}
			catch(Exception e){
				Debug.LogError(e);
				Debug.LogError(e.StackTrace);
			}
			
			// Flight plan files load in demo mode as well, unlike the ferry plans below.
			try	{FlyPlanLoader_Instance.LoadFlyPlanFiles();}

			catch(Exception e){
				Debug.LogError(e);
				Debug.LogError(e.StackTrace);
			}
			if (!IsDemoMode)
			{
				// Skipped in demo mode, where Init does not assign FerryPlanLoader_Instance.
				try	{FerryPlanLoader_Instance.LoadFerryPlanFiles();}
				
				catch(Exception e){
					Debug.LogError(e);
					Debug.LogError(e.StackTrace);
				}
			}
			
			try{
				// ConfDisp and BoundingBox are plain objects created fresh on every call,
				// replacing any earlier instance before their files are read.
				ConfDisp_Instance = new ConfDisp ();
				ConfDisp_Instance.LoadFromFile ();
			}
			
			catch(Exception e){
						Debug.LogError(e);
						Debug.LogError(e.StackTrace);
					}

			try{
				BoundingBox_Instance = new BoundingBox ();
				BoundingBox_Instance.loadFromFile ();
			}

			catch(Exception e){
				Debug.LogError(e);
				Debug.LogError(e.StackTrace);
			}
			
			try{if( loadBackgeround_static == true ){
						BackgroundLoader_Instance.LoadBackgrounds ();
					}
			}
			catch(Exception e){
				Debug.LogError(e);
				Debug.LogError(e.StackTrace);
			}

            try
            {
                Debug.Log("LoadConfigurationFiles (): before call MmHeightMapLoader_Instance.readMmHeightMap()");
                MmHeightMapLoader_Instance.readMmHeightMap();
                Debug.Log("LoadConfigurationFiles (): after call MmHeightMapLoader_Instance.readMmHeightMap()");
            }catch(Exception e){
				Debug.LogError(e);
				Debug.LogError(e.StackTrace);
			}
			print ("After load background");
			
			try{if( loadAirspaces_static == true ){
						AirspaceLoader_Instance.LoadAirspaces ();
					}
			}

			catch(Exception e){
				Debug.LogError(e);
				Debug.LogError(e.StackTrace);
			}
			
			try{if( loadVorPosition_static == true ){
						VorManager_Instance.LoadVorPositions ();
					}
			}
			
			catch(Exception e){
				Debug.LogError(e);
				Debug.LogError(e.StackTrace);
			}

			try
			{
				ToolBar_Instance.LoadToolBar();			
			}
			catch(Exception e){
				Debug.LogError(e);
				Debug.LogError(e.StackTrace);
			}
			// Not wrapped: an exception here ends the method before the memory streams are
			// disposed.
			DisplayStatusEntryMover.initializeEntries();

			print ("Load configuration files........Done. ");

			// Runs last, so the requester's memory streams are released only after all the loaders
			// above have run.
			TcpFileRequester_Instance.disposeMemoryStreams ();
		}

		/// <summary>
		/// LoadMobileSettings first switches panels on or off from the settings asset.
		/// SetPanelConfigs then lays the panels out and keeps the heading and cross track panels'
		/// active state from that step. Only afterwards is the camera timer started.
		/// </summary>
		void Start ()
		{
			LoadMobileSettings();
			SetPanelConfigs();
			// Starting point for the delay that Update waits before centering the camera.
			prevresetCameraTimer = Time.time;
            // Cubes present at start are removed here; Update keeps checking for later ones until
            // one has been removed.
            RemoveCubesFromScene();
		}

        /// <summary>
        /// Uses immediate-mode GUI, so it has to be called from OnGUI. It draws a word-wrapped
        /// button with the build message and returns true only on the call in which the button is
        /// clicked. The box starts 50 px from the left at three quarters of the screen height, e.g.
        /// on 1080×1920 it sits at y 1440 with width 810 and height 470.
        /// </summary>
        private bool acknowledgeClientIncompatibleDialogue()
        {
            GUIStyle thisStyle = new GUIStyle(GUI.skin.GetStyle("Button"));
            thisStyle.fontSize = 24;
            thisStyle.wordWrap = true;
            Rect box = new Rect(50, Screen.height * 0.75f, Screen.width * 0.75f, (Screen.height * 0.25f) - 10);
            // Only an empty message is replaced, not null. The generic text is stored back into
            // buildMessage, so later calls show it without rebuilding it.
            if (buildMessage == string.Empty)
            {
                // add message generic text
                buildMessage = "Client app has not verified with the server on build compatibility.\n";
                buildMessage += "Please check snapSHOT server menu 4-Config-->23-Mobile device server for server build version ";
                buildMessage += "and contact NORTHPEAK SYSTEMS. ";
            }
            if (GUI.Button(box, buildMessage, thisStyle))
            {
                return true;
            }

            return false;
        }

        private bool isCubesRemoved = false;
        
        // Update is called once per frame
        void Update ()
		{
            // Polls with GameObject.Find every frame until a Cube has been removed at least once.
            if(!isCubesRemoved) {
                if(GameObject.Find("Cube") != null){
                    RemoveCubesFromScene();
                }
            }

			// Message box changes are queued by ResetMessageBox and applied here, inside the frame
			// loop.
			if(isResetMessage)
			{
				MessagePanel_Instance.ResetOKMessageBox(msgInfo.Title, msgInfo.Message);
				isResetMessage = false;
			}
			
			// Fires once, on the first frame more than resetCameraTimer seconds after Start. For
			// example, with Start at 2.0 s it fires on the first frame after 2.25 s.
			// FlightPlanCenterObject must exist by then, or reading its transform throws.
			if(!isCameraReset && (Time.time - prevresetCameraTimer) > resetCameraTimer )
			{
			
				isCameraReset = true;
				CameraController_Instance.SetCameraCenterArea();
				CameraController_Instance.SetCameraTarget(FlyPlanLoader_Instance.FlightPlanCenterObject.transform);
			}

			// Clearing the flag before the call means a throw inside the save is not retried next
			// frame.
			if(SaveDemoFile)
			{
				SaveDemoFile = false;
				DemoManagerScript.SaveDemoFlightPlanFiles();
			}
		}

        /// <summary>
        /// Scans all active GameObjects and destroys those named exactly Cube; Destroy takes effect
        /// at the end of the frame. isCubesRemoved is set only when at least one was found, so a
        /// scene without cubes keeps Update polling.
        /// </summary>
        void RemoveCubesFromScene()
        {
            GameObject[] items = (GameObject[])FindObjectsOfType(typeof(GameObject));
            foreach (GameObject g in items)
            {
                if (g.name == "Cube")
                {
                    Destroy(g);
                    isCubesRemoved = true;
                }
            }
        }

        /// <summary>
        /// Stores the title and text and raises isResetMessage; the panel is not touched until the
        /// next Update. A second call before then overwrites the first, so only the latest message
        /// is shown.
        /// </summary>
        public void ResetMessageBox(string title, string message)
        {
            isResetMessage = true;
            msgInfo.Title = title;
            msgInfo.Message = message;
        }

        /// <summary>
        /// Each display mode reads its own settings TextAsset from Resources. Resources.Load
        /// returns null for a missing asset, which would make ConfigureDisplaySettings throw on
        /// file.text.
        /// </summary>
        private void LoadMobileSettings()
        {
            TextAsset settings = null;
            switch (DisplayMode)
            {
                case mobile_display_modes.PILOT:
                    settings = (TextAsset)Resources.Load("MobileSnapSHOTSettings_PILOT");
                    break;
                case mobile_display_modes.PILOT_SIM_CTRLS:
                    settings = (TextAsset)Resources.Load("MobileSnapSHOTSettings_SIM");
                    break;
                case mobile_display_modes.PILOT_MASTER_CTRLS:
                    settings = (TextAsset)Resources.Load("MobileSnapSHOTSettings_MASTER");
                    break;
                default: // same as pilot mode
                    settings = (TextAsset)Resources.Load("MobileSnapSHOTSettings_PILOT");
                    break;
            }

            ConfigureDisplaySettings(settings);
        }

        /// <summary>
        /// Splits the asset text on newline characters and hands each non-empty line, split at
        /// every colon, to InitDisplaySettings. A line of spaces is not empty and is passed on, and
        /// a CRLF file leaves a trailing carriage return on each value. Example: the line
        /// ButtonCount:5 becomes the pair ButtonCount and 5.
        /// </summary>
        private void ConfigureDisplaySettings(TextAsset file)
        {
            string[] lines = file.text.Split("\n"[0]);

            foreach (string line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    string[] parts = line.Split(":"[0]);
                    InitDisplaySettings(parts);
                }
            }
        }

        /// <summary>
        /// Only the first two parts are used: the key must match a case exactly, anything after a
        /// second colon is ignored, and unknown keys do nothing. A line without a colon has no
        /// second part, so reading settings[1] throws before the switch. A value that fails int,
        /// float or bool parsing also throws, stopping the remaining lines.
        /// </summary>
        private void InitDisplaySettings(string[] settings)
        {
            string setting = settings[1];
            switch (settings[0])
            {
                case "ButtonCount":
                    SnapShotStaticPanel_Instance.TopButtonCount = int.Parse(setting);
                    break;
                case "ButtonIconScale":
                    // Parsed with the invariant culture, so 1.5 reads as one and a half even where
                    // the device locale uses a decimal comma.
                    SnapShotButtonPanel_Instance.ButtonIconScale = float.Parse(setting, CultureInfo.InvariantCulture);
                    break;
                case "ToolsTabPanelEnabled":
                    // GameObject.Find sees only active objects, so this setting can switch an
                    // active Tools Tab Panel off but cannot bring back an inactive one.
                    if(GameObject.Find("Tools Tab Panel") != null)
                        GameObject.Find("Tools Tab Panel").SetActive(bool.Parse(setting));
                    break;
                case "SimulationButtonEnabled":
                    SnapShotButtonPanel_Instance.SimulationButton.SetActive(bool.Parse(setting));
                    break;
                case "GPSButtonEnabled":
                    SnapShotButtonPanel_Instance.GPSButton.SetActive(bool.Parse(setting));
                    break;
                case "PhotoPanelEnabled":
                    // Photo and navigation settings drive both the status panel object and the
                    // matching UIConfigCommands entry from the same value.
                    StatusPanel_Instance.PhotoStatusPanel.SetActive(bool.Parse(setting));
                    UIConfigCommands.Instance.ConfigPhotoPanel.IsEnabled = bool.Parse(setting);
                    break;
                case "NavigationPanelEnabled":
                    StatusPanel_Instance.NavigationStatusPanel.SetActive(bool.Parse(setting));
                    UIConfigCommands.Instance.ConfigNavigationPanel.IsEnabled = bool.Parse(setting);
                    break;
                case "HeadingPanelEnabled":
                    GagePanel_Instance.HeadingPanel.SetActive(bool.Parse(setting));
                    break;
                case "CrossTrackPanelEnabled":
                    GagePanel_Instance.CrossTrackPanel.SetActive(bool.Parse(setting));
                    break;
                case "StopRunButtonEnabled":
                    SnapShotButtonPanel_Instance.StopRunButton.SetActive(bool.Parse(setting));
                    break;
                case "PhotoFlagButtonEnabled":
                    SnapShotButtonPanel_Instance.PhotoFlagButton.SetActive(bool.Parse(setting));
                    break;
                case "TriggerCameraButtonEnabled":
                    SnapShotButtonPanel_Instance.TriggerCameraButton.SetActive(bool.Parse(setting));
                    break;
                case "CopyrightEnabled":
                    SnapShotStaticPanel_Instance.CopyrightPanel.SetActive(bool.Parse(setting));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Picks the ResolutionSettingList entry with the smallest summed width and height distance
        /// to the screen, then classifies it as medium or large, else small. Ties keep the earlier
        /// entry; if none scores below 10000, index 0 is used, and an empty list makes the lookup
        /// throw. Example: on 1080×1920, an entry 1080×1920 scores 0 and one 1440×2560 scores 1000,
        /// so the first wins.
        /// </summary>
        private void SetResolutionSetting()
        {
            int matchPanelIndex = 0;
            int prevDiff = 10000;
            for (int i = 0; i < ResolutionSettingList.Count; i++)
            {
                int width = ResolutionSettingList[i].ScreenWidth;
                int height = ResolutionSettingList[i].ScreenHeight;
                int diff = ResolutionDifference(width, height);
                if (diff < prevDiff)
                {
                    prevDiff = diff;
                    matchPanelIndex = i;
                }
            }

            PanelResolutionScript targetRes = ResolutionSettingList[matchPanelIndex];
            // 0 means small, 1 medium, 2 large; it stays 0 when the chosen entry is in neither
            // list.
            int screenSetting = 0;
            for (int i = 0; i < MediumResolutionSettings.Count; i++)
            {
                PanelResolutionScript mediumRes = MediumResolutionSettings[i];
                if (targetRes.Equals(mediumRes))
                {
                    screenSetting = 1;
                    break;
                }
            }

            // The large list is searched after the medium one, so an entry found in both ends up
            // large.
            for (int i = 0; i < LargeResolutionSettings.Count; i++)
            {
                PanelResolutionScript largeRes = LargeResolutionSettings[i];
                if (targetRes.Equals(largeRes))
                {
                    screenSetting = 2;
                    break;
                }
            }

            if (screenSetting == 0)
            {
                currentPanelSetting = SmallScreenSettings;
                CurrentScreenSetting = ScreenSettings.SMALL;
            }
            else if (screenSetting == 1)
            {
                currentPanelSetting = MediumScreenSettings;
                CurrentScreenSetting = ScreenSettings.MEDIUM;
            }
            else
            {
                currentPanelSetting = LargeScreenSettings;
                CurrentScreenSetting = ScreenSettings.LARGE;
            }
        }

        /// <summary>
        /// Manhattan distance between the current screen size and the given size; e.g. 1440×2560
        /// against a 1080×1920 screen gives 360 + 640 = 1000.
        /// </summary>
        private int ResolutionDifference(int width, int height)
        {
            int diff = Math.Abs(Screen.width - width);
            int diff2 = Math.Abs(Screen.height - height);
            return diff + diff2;
        }

        /// <summary>
        /// Re-runs the resolution choice, applies the default layout for the panels listed here,
        /// then saves the result with SaveLoadSettings.SaveMobileSettings. Unlike SetPanelConfigs,
        /// it covers fewer panel names and leaves the UIConfigCommands enabled flags unchanged.
        /// </summary>
        public void ResetPanels()
        {
            SetResolutionSetting();
            foreach (ConfigPanelInfo panelInfo in currentPanelSetting.PanelInfoContainer.DefaultConfigList)
            {
                switch (panelInfo.PanelName)
                {
                    case "Heading Panel":
                        // Heading and cross track panels keep their current active state rather
                        // than the default's Enabled value, so a panel switched off stays off.
                        currentPanelSetting.PanelInfoContainer.SetupPanel(GagePanel_Instance.HeadingPanel, panelInfo.Position, panelInfo.Scale, GagePanel_Instance.HeadingPanel.activeSelf);
                        GagePanel_Instance.HeadingPanelSize = panelInfo.Scale;
                        break;
                    case "Cross Track Panel":
                        currentPanelSetting.PanelInfoContainer.SetupPanel(GagePanel_Instance.CrossTrackPanel, panelInfo.Position, panelInfo.Scale, GagePanel_Instance.CrossTrackPanel.activeSelf);
                        GagePanel_Instance.CrossTrackPanelSize = panelInfo.Scale;
                        break;
                    case "Altitude Deviation Panel":
                        currentPanelSetting.PanelInfoContainer.SetupPanel(GagePanel_Instance.AltitudeDeviationPanel, panelInfo.Position, panelInfo.Scale, panelInfo.Enabled);
                        GagePanel_Instance.AltitudeDeviationSize = panelInfo.Scale;
                        break;
                    case "Course Deviation Panel":
                        currentPanelSetting.PanelInfoContainer.SetupPanel(GagePanel_Instance.CourseDeviationPanel, panelInfo.Position, panelInfo.Scale, panelInfo.Enabled);
                        GagePanel_Instance.CourseDeviationSize = panelInfo.Scale;
                        break;
                    case "Cross Course Panel":
                        currentPanelSetting.PanelInfoContainer.SetupPanel(GagePanel_Instance.CrossCoursePanel, panelInfo.Position, panelInfo.Scale, panelInfo.Enabled);
                        GagePanel_Instance.CrossCourseSize = panelInfo.Scale;
                        break;
                    case "Run Select Panel":
                        // The run select button is placed by pixel offset and scale rather than by
                        // position.
                        currentPanelSetting.PanelInfoContainer.SetPanelPixelOffset(RunSelectButtonScript.Instance.gameObject, panelInfo.PixelOffset);
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(RunSelectButtonScript.Instance.gameObject, panelInfo.Scale);
                        break;
                    case "Navigation Panel":
                        if(NavigationPanel_Instance != null)
                        NavigationPanel_Instance.SetPanelScale(panelInfo.Scale);
                        break;
                    case "Photo Panel":
                        if (PhotoPanel_Instance != null)
                            PhotoPanel_Instance.SetPanelScale(panelInfo.Scale);
                        break;
                    default:
                        break;
                }
            }

            // Called after the loop, so the saved state reflects the layout just applied.
            SaveLoadSettings.SaveMobileSettings();
        }

        /// <summary>
        /// Applies the default position and scale of every listed panel for the chosen screen size
        /// and records each gauge's enabled default in UIConfigCommands. Panel names are matched
        /// exactly; names not listed are ignored.
        /// </summary>
        private void SetPanelConfigs()
        {
            SetResolutionSetting();
            foreach (ConfigPanelInfo panelInfo in currentPanelSetting.PanelInfoContainer.DefaultConfigList)
            {
                switch (panelInfo.PanelName)
                {
                    case "Heading Panel":
                        // Passing activeSelf keeps the on/off state that LoadMobileSettings set
                        // from the settings asset, which Start runs just before this method.
                        currentPanelSetting.PanelInfoContainer.SetupPanel(GagePanel_Instance.HeadingPanel, panelInfo.Position, panelInfo.Scale, GagePanel_Instance.HeadingPanel.activeSelf);
                        GagePanel_Instance.HeadingPanelSize = panelInfo.Scale;
                        UIConfigCommands.Instance.ConfigHeadingPanel.IsEnabled = panelInfo.Enabled;
                        break;
                    case "Cross Track Panel":
                        currentPanelSetting.PanelInfoContainer.SetupPanel(GagePanel_Instance.CrossTrackPanel, panelInfo.Position, panelInfo.Scale, GagePanel_Instance.CrossTrackPanel.activeSelf);
                        GagePanel_Instance.CrossTrackPanelSize = panelInfo.Scale;
                        UIConfigCommands.Instance.ConfigCrossTrackPanel.IsEnabled = panelInfo.Enabled;
                        break;
                    case "Altitude Deviation Panel":
                        currentPanelSetting.PanelInfoContainer.SetupPanel(GagePanel_Instance.AltitudeDeviationPanel, panelInfo.Position, panelInfo.Scale, panelInfo.Enabled);
                        GagePanel_Instance.AltitudeDeviationSize = panelInfo.Scale;
                        UIConfigCommands.Instance.ConfigAltitudeDeviationPanel.IsEnabled = panelInfo.Enabled;
                        break;
                    case "Course Deviation Panel":
                        currentPanelSetting.PanelInfoContainer.SetupPanel(GagePanel_Instance.CourseDeviationPanel, panelInfo.Position, panelInfo.Scale, panelInfo.Enabled);
                        GagePanel_Instance.CourseDeviationSize = panelInfo.Scale;
                        UIConfigCommands.Instance.ConfigCourseDeviationPanel.IsEnabled = panelInfo.Enabled;
                        break;
                    case "Cross Course Panel":
                        currentPanelSetting.PanelInfoContainer.SetupPanel(GagePanel_Instance.CrossCoursePanel, panelInfo.Position, panelInfo.Scale, panelInfo.Enabled);
                        GagePanel_Instance.CrossCourseSize = panelInfo.Scale;
                        UIConfigCommands.Instance.ConfigCrossCoursePanel.IsEnabled = panelInfo.Enabled;
                        break;
                    case "Run Select Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelPixelOffset(RunSelectButtonScript.Instance.gameObject, panelInfo.PixelOffset);
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(RunSelectButtonScript.Instance.gameObject, panelInfo.Scale);
                        break;
                    case "Top Status Label":
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(SnapShotStaticPanel_Instance.TopStatusLabel, panelInfo.Scale);
                        break;
                    case "Gage Options Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(StatusOptionButtonScript.Instance.GagePanelOptionsMenu, panelInfo.Scale);
                        break;
                    case "Simulator Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(SimulatorPanel_Instance.gameObject, panelInfo.Scale);
                        break;
                    case "Trackup Third Person Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(TrackupView_Instance.ThirdPersonPanel, panelInfo.Scale);
                        break;
                    case "Abort Line Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelPixelOffset(SnapShotButtonPanel_Instance.AbortLineButton, panelInfo.PixelOffset);
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(SnapShotButtonPanel_Instance.AbortLineButton, panelInfo.Scale);
                        break;
                    case "Exit Confirm Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(SnapShotStaticPanel_Instance.ExitConfirmPanel, panelInfo.Scale);
                        break;
                    case "Run Select Message Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(RunSelectButtonScript.Instance.RunSelectMessage, panelInfo.Scale);
                        break;
                    case "Navigation Panel":
                        // The navigation and photo panel references are checked for null before
                        // use, so a scene without these panels skips their scaling.
                        if (NavigationPanel_Instance != null)
                        NavigationPanel_Instance.SetPanelScale(panelInfo.Scale);
                        break;
                    case "Photo Panel":
                        if (PhotoPanel_Instance != null)
                            PhotoPanel_Instance.SetPanelScale(panelInfo.Scale);
                        break;
                    case "Navigation Options Panel":
                        if (NavigationPanel_Instance != null)
                        NavigationPanel_Instance.SetPanelOptionsScale(panelInfo.Scale);
                        break;
                    case "Photo Options Panel":
                        if (PhotoPanel_Instance != null)
                            PhotoPanel_Instance.SetPanelOptionsScale(panelInfo.Scale);
                        break;
                    case "End Run Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(StatusPanel_Instance.EndRunPanel, panelInfo.Scale);
                        break;
                    case "Ferry 2D Labels Panel":
                        // FerryPlanLoader_Instance is assigned only outside demo mode, so both
                        // ferry cases do nothing there.
                        if (!IsDemoMode)
                        {
                            currentPanelSetting.PanelInfoContainer.SetPanelScale(FerryPlanLoader_Instance.parentFerryList, panelInfo.Scale);
                        }
                        break;
                    case "Ferry Load Panel":
                        if (!IsDemoMode)
                        {
                            currentPanelSetting.PanelInfoContainer.SetPanelScale(FerryPlanLoader_Instance.FerryLoadPanel, panelInfo.Scale);
                        }
                        break;
                    case "Airplane Settings Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(StatusOptionButtonScript.Instance.AirplaneSettingsMenu, panelInfo.Scale);
                        break;
                    case "Config Top Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(UIConfigCommands.Instance.ConfigTopPanel, panelInfo.Scale);
                        break;
                    case "Tooltip Panel":
                        currentPanelSetting.PanelInfoContainer.SetPanelScale(ToolTipManager.Instance.ToolTipPanel, panelInfo.Scale);
                        break;
                    default:
                        break;
                }
            }

            // Runs after the defaults, so whatever it applies is laid over the layout set above.
            SaveLoadSettings.LoadMobileSettings();

        }

        /// <summary>
        /// The counter fields have no setters, so these two methods are how callers advance the
        /// values read through TotalRuns and TotalAborts.
        /// </summary>
        public void IncrementTotalsRuns()
        {
            totalRuns++;
        }

        public void IncrementTotalAborts()
        {
            totalAborts++;
        }

        /// <summary>
        /// Filled in Awake with the thread that ran it.
        /// </summary>
        public static System.Threading.Thread mainGuiThread = null;
    }
}
