// The host: plays Unity's part for the scripts. Here: each scene's root scripts with the settings
// the scene would give them. Everything else the scripts look up comes from the engine's placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using Object = UnityEngine.Object;
using ButtonType = EvdaVan.MobileSnapSHOT.SnapSHOTScreenButtonScript.screen_button_types;

namespace MobileSnapSHOT.Host
{
    public static class Scenes
    {
        /// <summary>The boot scene (scene 0): the splash screen.</summary>
        public const string Boot = "SplashScene";

        /// <summary>With --auto-demo the title scene also carries TitleScreenScript.</summary>
        public static bool AutoDemo;

        /// <summary>The text of the title's version label, as the scene shows it.</summary>
        public const string AppVersion = "v1.5.5h";

        public static void Setup(string sceneName)
        {
            // Only the title scene has the title screen object that the screen buttons look for.
            if (sceneName != "TitleScene")
                Engine.Absent.Add("Title Screen Object");
            switch (sceneName)
            {
                case Boot:
                    Root("Splash Screen Object").AddComponent<SnapSHOTScreenScript>().ScreenType = SnapSHOTScreenScript.screen_types.SPLASH_SCREEN;
                    break;
                case "TitleScene":
                    Title();
                    break;
                case "DemoSnapSHOTScene":
                case "SnapShotScene":
                    Cockpit(sceneName == "DemoSnapSHOTScene");
                    break;
                case "WaitingScene":
                    Waiting();
                    break;
                case "Test Connection Scene":
                    Root("Test Connection Panel").AddComponent<TestConnectionPanel>();
                    ScreenButton(Root("Back Button"), ButtonType.TO_TITLE_SCREEN);
                    break;
                case "Weather Conditions Scene":
                case "Warning Scene":
                    ScreenButton(Root("Back Button"), ButtonType.TO_TITLE_SCREEN);
                    break;
            }
        }

        static void Title()
        {
            // Must be active before the buttons' Awake finds it; child 0 is OK, child 1 Cancel.
            GameObject message = Root("Is Connected Message");
            Child(message, "Ok Button");
            Child(message, "Cancel Button");
            Root("UI Root (2D)/Camera/Anchor/Panel/Version Label").GetComponent<UILabel>().text = AppVersion;

            GameObject titleObject = Root("Title Screen Object");
            SnapSHOTScreenScript screen = titleObject.AddComponent<SnapSHOTScreenScript>();
            screen.ScreenType = SnapSHOTScreenScript.screen_types.TITLE_SCREEN;
            GameObject panel = screen.TitleButtonPanel;
            ScreenButton(Child(panel, "Demo Button"), ButtonType.DEMO);
            ScreenButton(Child(panel, "Mobile SnapSHOT Button"), ButtonType.MOBILE_SNAPSHOT);
            ScreenButton(Child(panel, "Mobile SnapSHOT Local Button"), ButtonType.MOBILE_SNAPSHOT_LOCAL);
            ScreenButton(Child(panel, "Test Connection Button"), ButtonType.TEST_CONNECTION);
            ScreenButton(Child(panel, "Weather Button"), ButtonType.WEATHER);
            ScreenButton(Child(panel, "Exit Button"), ButtonType.EXIT_TITLE_SCREEN);
            ScreenButton(Child(panel, "Updates Button"), ButtonType.CHECK_FOR_UPDATES);
            if (AutoDemo)
                titleObject.AddComponent<TitleScreenScript>();
        }

        static void Waiting()
        {
            // "Network" is not kept by the waiting screen's Awake (its name), so it ends with the scene.
            UdpPacketProcessor udp = Root("Network").GetComponent<UdpPacketProcessor>();
            // The waiting UI is kept into the cockpit as a loading overlay, so it exists before Awake.
            Root("UI Root (2D)/Camera/Anchor/Progress Bar");
            // Its references are set before it wakes; the unused ones are left unassigned.
            GameObject waitingObject = Root("Waiting Object");
            waitingObject.SetActive(false);
            WaitingScreenScript waiting = waitingObject.AddComponent<WaitingScreenScript>();
            waiting.upd = Swap(waiting.upd, udp);
            waiting.tcpI = Swap(waiting.tcpI, null);
            waiting.tcpF = Swap(waiting.tcpF, null);
            waiting.network = Swap(waiting.network, null);
            waitingObject.SetActive(true);
            GameObject exit = Root("Exit Button");
            ScreenButton(exit, ButtonType.TO_TITLE_SCREEN);
            waiting.ExitButton = Swap(waiting.ExitButton, exit);
        }

        static void StatusRowPrefab(GameObject prefab, string tag, GameObject prefabs)
        {
            prefab.tag = tag;
            prefab.transform.SetParent(prefabs.transform, false);
            prefab.AddComponent<StatusButtonScript>();
            // A row's tick box shows in the panel's configuration only.
            Child(prefab, "Status Toggle").SetActive(false);
        }

        static void Cockpit(bool demo)
        {
            // The object scaler starts before the flight plan loader, whose Start already scales the cursor it finds.
            Root("Object Scaler").AddComponent<ObjectScaleScript>();
            MapCameras();
            // The live loader's Awake draws the ferry plans' pins, whose parts it looks up on the pin prefab's clones.
            if (!demo)
                foreach (string part in new[] { "Ferry Pin Base", "Ferry Pin Number", "Ferry 3D Label", "Background" })
                    Child(Root("Ferry Plan Loader").GetComponent<FerryPlanLoader>().Ferry3DPinPrefab, part);
            // First, as the project's script execution order had it: its Awake finds or makes the rest.
            ConfigurationFilesLoader loader = Root("Configuration Files Loader").AddComponent<ConfigurationFilesLoader>();
            if (demo)
                loader.SaveDemoFile = false;
            else
                // In the scene the plan loader wakes after the loader has fetched the plan (script execution
                // order), so its Awake gives the legs the downloaded strips; here it woke when first looked up.
                ConfigurationFilesLoader.FlyPlanLoader_Instance.InitSubFlightPlans();
            // The scene's one screen-resolution preset (the layout presets stay the placeholders').
            PanelResolutionScript resolution = Child(loader.gameObject, "Screen Resolution").AddComponent<PanelResolutionScript>();
            resolution.ScreenWidth = Screen.width;
            resolution.ScreenHeight = Screen.height;
            loader.ResolutionSettingList.Add(resolution);
            // The prefabs' content that the scripts look up on their clones: the labels' "Background"
            // child (found by walking the children, so no placeholder makes it) and the ground's tag.
            Child(ConfigurationFilesLoader.FlyPlanLoader_Instance.Preselect_SeqNumberPrefab, "Background");
            Child(ConfigurationFilesLoader.AirspaceLoader_Instance.AirspaceInfoPrefab.GetComponent<AirspaceInfoScript>().LabelPrefab, "Background");
            ConfigurationFilesLoader.BackgroundLoader_Instance.GroundPrefab.tag = "Ground";
            // The ground prefab is a plane: its mesh gives the clone's mesh collider, which a finger on the map meets.
            GameObject plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
            ConfigurationFilesLoader.BackgroundLoader_Instance.GroundPrefab.GetComponent<MeshFilter>().sharedMesh = plane.GetComponent<MeshFilter>().sharedMesh;
            Object.Destroy(plane);
            // A prefab is an asset, not an object of the scene: kept under an inactive holder, tag and name
            // lookups meet only its clone (the visible ground), which comes out active.
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            ConfigurationFilesLoader.BackgroundLoader_Instance.GroundPrefab.transform.SetParent(prefabs.transform, false);
            // The status rows' prefabs: their script, and the tags that their clones are set up and counted by.
            StatusRowPrefab(ConfigurationFilesLoader.PhotoPanel_Instance.StatusInfoPrefab, "PhotoStatusInfo", prefabs);
            StatusRowPrefab(ConfigurationFilesLoader.NavigationPanel_Instance.StatusInfoPrefab, "NavStatusInfo", prefabs);
            // The end point being dragged and the photos nearest it are set at run time; the scene leaves
            // them unassigned. In the leg's prefab the strips parent is the first child and the end points
            // parent the second (the scripts take them by index).
            FlyPlanLoader plan = ConfigurationFilesLoader.FlyPlanLoader_Instance;
            foreach (SubFlightPlan leg in new[] { plan.SubFlightPlan1, plan.SubFlightPlan2, plan.SubFlightPlan3 })
            {
                leg.endPointTexture = Swap(leg.endPointTexture, null);
                leg.closest = Swap(leg.closest, null);
                leg.closestOther = Swap(leg.closestOther, null);
                Child(leg.parentStripsGameObject, "Strips Parent").transform.SetSiblingIndex(0);
                Child(leg.parentStripsGameObject, "Strips End Points Parent").transform.SetSiblingIndex(1);
            }
            // The demo's 3D aircraft model is hidden until the demo camera shows it.
            if (demo)
                Child(ConfigurationFilesLoader.AirplaneController_Instance.gameObject, "Cesna").SetActive(false);

            // The toolbar: one button per script, named "<number> <name>" as SetupSnapShotButton parses.
            GameObject panel = ConfigurationFilesLoader.SnapShotButtonPanel_Instance.gameObject;
            List<SnapShotButtonScript> toolbar = new List<SnapShotButtonScript> { ConfigurationFilesLoader.SnapShotButtonPanel_Instance };
            Toolbar<ExitButtonScript>(toolbar, panel, "1 Exit Button");
            GameObject gps = Toolbar<GPSButtonScript>(toolbar, panel, "2 GPS Button").gameObject;
            Toolbar<ZoomOutButtonScript>(toolbar, panel, "3 Zoom Out Button");
            Toolbar<ZoomInButtonScript>(toolbar, panel, "4 Zoom In Button");
            Toolbar<ZoomResetButtonScript>(toolbar, panel, "5 Zoom Reset Button");
            GameObject trigger = Toolbar<TriggerCameraButtonScript>(toolbar, panel, "6 Trigger Camera Button").gameObject;
            Toolbar<CenterAreaButtonScript>(toolbar, panel, "7 Center Area Button");
            CenterAirplaneButtonScript centerAirplane = Toolbar<CenterAirplaneButtonScript>(toolbar, panel, "8 Center Airplane Button");
            Toolbar<AdjustLineButtonScript>(toolbar, panel, "9 Adjust Line Button");
            Toolbar<PreselectButtonScript>(toolbar, panel, "10 Preselect Button");
            Toolbar<SequenceButtonScript>(toolbar, panel, "11 Sequence Button");
            Toolbar<ResetExistingButtonScript>(toolbar, panel, "12 Reset Existing Button");
            // The run list's rows sit in its clipped panel, inside the list panel that the button shows and hides.
            SelectRunFromListButtonScript pickRun = Toolbar<SelectRunFromListButtonScript>(toolbar, panel, "13 Pick Run Button");
            pickRun.ClippedPanel.transform.SetParent(pickRun.ListPanel.transform, false);
            GameObject simulation = Toolbar<SimulationButtonScript>(toolbar, panel, "14 Simulation Button").gameObject;
            Toolbar<FerryModeButtonScript>(toolbar, panel, "15 Ferry Mode Button");
            GameObject photoFlag = Toolbar<PhotoFlaggingButtonScript>(toolbar, panel, "16 Photo Flagging Button").gameObject;
            OverviewButtonScript overview = Toolbar<OverviewButtonScript>(toolbar, panel, "17 Overview Button");
            TrackUpButtonScript trackup = Toolbar<TrackUpButtonScript>(toolbar, panel, "18 TrackUp Button");
            ThirdPersonButtonScript thirdPerson = Toolbar<ThirdPersonButtonScript>(toolbar, panel, "19 Third Person Button");
            GameObject abort = Root("Snap Shot Abort Line Button");
            toolbar.Add(abort.AddComponent<AbortLineButtonScript>());

            // Their scene references (read on the button panel) point at those buttons.
            foreach (SnapShotButtonScript b in toolbar)
            {
                b.AbortLineButton = Swap(b.AbortLineButton, abort);
                b.OverviewButton = Swap(b.OverviewButton, overview);
                b.TrackupButton = Swap(b.TrackupButton, trackup);
                b.CenterAirplaneButton = Swap(b.CenterAirplaneButton, centerAirplane);
                b.ThirdPersonButton = Swap(b.ThirdPersonButton, thirdPerson);
                b.PhotoFlagButton = Swap(b.PhotoFlagButton, photoFlag);
                b.GPSButton = Swap(b.GPSButton, gps);
                b.TriggerCameraButton = Swap(b.TriggerCameraButton, trigger);
                b.SimulationButton = Swap(b.SimulationButton, simulation);
            }

            Root("Run Select Button").AddComponent<RunSelectButtonScript>();
            GameObject tools = Root("Tools Tab Panel");
            Child(tools, "Tools Tab Button").AddComponent<ToolButtonScript>().ButtonType = ToolButtonScript.types.TOOL_TAB_BUTTON;
            Child(tools, "Select Strip Button").AddComponent<ToolButtonScript>().ButtonType = ToolButtonScript.types.SELECT_STRIP_BUTTON;
            // Each row of the strip list (a clone of this prefab) is a button that picks its strip.
            tools.GetComponent<ToolPanelScript>().SelectStripLabelPrefab.AddComponent<ToolButtonScript>().ButtonType = ToolButtonScript.types.SELECT_STRIP_LIST_BUTTON;

            // The exit confirmation's buttons; OK acts by the dialog's name ("Exit").
            GameObject exitConfirm = ConfigurationFilesLoader.SnapShotStaticPanel_Instance.ExitConfirmPanel;
            Dialog(Child(exitConfirm, "OK Button"), DialogButtonScript.dialog_button_types.OK, exitConfirm);
            Dialog(Child(exitConfirm, "Cancel Button"), DialogButtonScript.dialog_button_types.CANCEL, exitConfirm);
            // The ferry plan load confirmation likewise ("Ferry Plan").
            if (!demo)
            {
                GameObject ferryLoad = ConfigurationFilesLoader.FerryPlanLoader_Instance.FerryLoadPanel;
                ferryLoad.name = "Ferry Plan Load Panel";
                Dialog(Child(ferryLoad, "OK Button"), DialogButtonScript.dialog_button_types.OK, ferryLoad);
                Dialog(Child(ferryLoad, "Cancel Button"), DialogButtonScript.dialog_button_types.CANCEL, ferryLoad);
            }

            // The simulator panel: one button per control.
            GameObject simulator = ConfigurationFilesLoader.SimulatorPanel_Instance.simulatorPanel;
            foreach (simulator_controls control in Enum.GetValues(typeof(simulator_controls)))
                if (control != simulator_controls.NONE)
                    Child(simulator, control + " Button").AddComponent<SimulatorControlButtonScript>().Control = control;
            if (demo)
                DemoAircraft();
            else
            {
                // The demo flyer that moves the aircraft along a run is off in the live scene (the demo switches it on),
                // and the aircraft's airspace trigger is on the Ignore Raycast layer: a finger on the map goes through it.
                ConfigurationFilesLoader.AirplaneController_Instance.GetComponent<AirPlaneFlyer>().enabled = false;
                ConfigurationFilesLoader.AirplaneController_Instance.AirspaceCollider.gameObject.layer = 2;
            }

            // The options menus' buttons: each acts by its own name.
            foreach (string name in new[] { "Photo Move", "Photo Configuration", "Photo Group", "Photo Increase Size", "Photo Decrease Size" })
                Child(Root("Photo Options Panel"), name + " Button").AddComponent<StatusOptionButtonScript>();
            foreach (string name in new[] { "Navigation Move", "Navigation Configuration", "Navigation Group", "Navigation Increase Size", "Navigation Decrease Size" })
                Child(Root("Navigation Options Panel"), name + " Button").AddComponent<StatusOptionButtonScript>();
            foreach (string name in new[] { "Gage Move", "Gage Increase Size", "Gage Decrease Size", "Gage Close" })
                Child(Root("Gage Options Panel"), name + " Button").AddComponent<StatusOptionButtonScript>();
            foreach (string name in new[] { "Airplane Increase Circle Size", "Airplane Decrease Circle Size", "Airplane Close" })
                Child(Root("Airplane Settings Panel"), name + " Button").AddComponent<StatusOptionButtonScript>();

            // The panel groups that the commands below show and hide.
            Root("Group Manager").AddComponent<GroupManager>();
            // The tooltip the pick-sequence button shows.
            Root("Tool Tip Manager").AddComponent<ToolTipManager>();
            // The objects whose public methods the scene's buttons call (their onClick lists).
            // UIConfigCommands.Start uses the other two's Instance, so they come first.
            Root("Sub Flight Plan Commands").AddComponent<SubFlightPlanCommands>();
            UserManualCommands manual = Root("User Manual Commands").AddComponent<UserManualCommands>();
            manual.NavigationPanel = Swap(manual.NavigationPanel, ConfigurationFilesLoader.NavigationPanel_Instance.gameObject);
            manual.PhotoPanel = Swap(manual.PhotoPanel, ConfigurationFilesLoader.PhotoPanel_Instance.gameObject);
            Root("UI Config Commands").AddComponent<UIConfigCommands>();
            Root("Display Option Commands").AddComponent<DisplayOptionCommands>();
            Root("View Button Commands").AddComponent<ViewButtonCommands>();
            // The panels they open are one group: showing one hides the others.
            foreach (Member member in Object.FindObjectsOfType<Member>())
            {
                member.GroupName = "Options";
                member.Name = member.gameObject.name;
            }
            InstrumentPanels(loader);
            Colours();
            Airspaces();
            // In the scene these two panels hold their rows alone (each child's "Name" is read as a row's): the
            // placeholders of their other references sit beside them.
            foreach (MonoBehaviour status in new MonoBehaviour[] { ConfigurationFilesLoader.PhotoPanel_Instance, ConfigurationFilesLoader.NavigationPanel_Instance })
                foreach (Transform child in status.transform.Cast<Transform>().ToArray())
                    child.SetParent(status.transform.parent, false);

            // The touch gestures' receivers (FingerGestures sends its messages to this object).
            GameObject gestures = Root("Gestures");
            gestures.AddComponent<DragScript>();
            gestures.AddComponent<PinchToZoom>();
            gestures.AddComponent<TapScript>();
        }

        /// <summary>
        /// The gauges: the panels the gauge script sizes are the ones the options menu finds by name and
        /// the configuration toggles show; each takes a long press (a collider on the UI layer), moves only
        /// in move mode, and has its place in the default layout of the one screen size. The UI camera
        /// sees the UI one pixel a unit, from the centre of the screen.
        /// </summary>
        static void InstrumentPanels(ConfigurationFilesLoader loader)
        {
            GagePanelScript gage = ConfigurationFilesLoader.GagePanel_Instance;
            UIConfigCommands config = UIConfigCommands.Instance;
            gage.HeadingPanel = Swap(gage.HeadingPanel, Gauge(loader, "Heading Panel", new Vector3(-450, 200, 0), 3));
            gage.CrossTrackPanel = Swap(gage.CrossTrackPanel, Gauge(loader, "Cross Track Panel", new Vector3(-450, -150, 0), 3));
            gage.CrossCoursePanel = Swap(gage.CrossCoursePanel, Gauge(loader, "Cross Course Panel", new Vector3(450, 200, 0), 3));
            gage.CourseDeviationPanel = Swap(gage.CourseDeviationPanel, Gauge(loader, "Course Deviation Panel", new Vector3(0, -250, 0), 3));
            gage.AltitudeDeviationPanel = Swap(gage.AltitudeDeviationPanel, Gauge(loader, "Altitude Deviation Panel", new Vector3(450, -150, 0), 1));
            config.ConfigHeadingPanel.Panel = Swap(config.ConfigHeadingPanel.Panel, gage.HeadingPanel);
            config.ConfigCrossTrackPanel.Panel = Swap(config.ConfigCrossTrackPanel.Panel, gage.CrossTrackPanel);
            config.ConfigCrossCoursePanel.Panel = Swap(config.ConfigCrossCoursePanel.Panel, gage.CrossCoursePanel);
            config.ConfigCourseDeviationPanel.Panel = Swap(config.ConfigCourseDeviationPanel.Panel, gage.CourseDeviationPanel);
            config.ConfigAltitudeDeviationPanel.Panel = Swap(config.ConfigAltitudeDeviationPanel.Panel, gage.AltitudeDeviationPanel);
            config.ConfigPhotoPanel.Panel = Swap(config.ConfigPhotoPanel.Panel, ConfigurationFilesLoader.PhotoPanel_Instance.gameObject);
            config.ConfigNavigationPanel.Panel = Swap(config.ConfigNavigationPanel.Panel, ConfigurationFilesLoader.NavigationPanel_Instance.gameObject);
            config.ConfigMountPanel.Panel = Swap(config.ConfigMountPanel.Panel, ConfigurationFilesLoader.StatusPanel_Instance.CameraMountPanel);

            GameObject uiCamera = Root("UI Root (2D) Main/Camera");
            uiCamera.layer = UILayer;
            Camera camera = uiCamera.GetComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = Screen.height / 2f;
            uiCamera.transform.localPosition = new Vector3(0, 0, -100);
            uiCamera.AddComponent<UICamera>().eventReceiverMask = new LayerMask { value = 1 << UILayer };
        }

        const int UILayer = 8;

        /// <summary>
        /// The colour panel (the panel manager opens it): the theme's mode buttons, alpha slider and label,
        /// and swatches (a swatch's colour is its sprite's, its button's default colour); a ground colour
        /// button; the colour picker with its swatches under "Color Picker Panel" and the RGB sliders. The
        /// status panels take the theme's colours.
        /// </summary>
        static void Colours()
        {
            SnapShotPanelManagerScript manager = ConfigurationFilesLoader.SnapShotPanelManager_Instance;
            GameObject panel = manager.SnapShotColorPanel.gameObject;
            CustomSnapShotPanelScript theme = manager.CustomSnapShotPanel;
            theme.BackgroundColorButton = Swap(theme.BackgroundColorButton, Child(panel, "Background Color Button"));
            theme.AccentColorButton = Swap(theme.AccentColorButton, Child(panel, "Accent Color Button"));
            theme.LabelColorButton = Swap(theme.LabelColorButton, Child(panel, "Label Color Button"));
            theme.SnapShotColorAlphaSlider = Swap(theme.SnapShotColorAlphaSlider, Child(panel, "Alpha Slider"));
            theme.SnapShotColorAlphaLabel = Swap(theme.SnapShotColorAlphaLabel, Child(panel, "Alpha Value"));
            Swatch<CustomSnapShotScript>(panel, "Red Swatch", new Color(0.8f, 0.1f, 0.1f, 1f));
            Swatch<CustomSnapShotScript>(panel, "Blue Swatch", new Color(0.1f, 0.2f, 0.8f, 1f));
            Swatch<CustomSnapShotScript>(panel, "Grey Swatch", new Color(0.3f, 0.3f, 0.3f, 1f));
            Swatch<CustomGroundScript>(panel, "Ground Color Button", new Color(0.4f, 0.5f, 0.3f, 1f));
            GameObject picker = Child(Child(panel, "Select Color Panel"), "Color Picker Panel");
            picker.transform.parent.gameObject.AddComponent<SelectColorPanelScript>();
            Child(picker, "Sand").AddComponent<SelectableColorScript>().SelectableColor = new Color(0.8f, 0.7f, 0.5f, 1f);
            Child(picker, "Forest").AddComponent<SelectableColorScript>().SelectableColor = new Color(0.1f, 0.4f, 0.1f, 1f);
            ColorRGBSelectorScript rgb = Child(panel, "Color RGB Selector").AddComponent<ColorRGBSelectorScript>();
            rgb.RPanel = Swap(rgb.RPanel, Sliders(rgb, "R"));
            rgb.GPanel = Swap(rgb.GPanel, Sliders(rgb, "G"));
            rgb.BPanel = Swap(rgb.BPanel, Sliders(rgb, "B"));
            rgb.APanel = Swap(rgb.APanel, Sliders(rgb, "A"));
            ConfigurationFilesLoader.NavigationPanel_Instance.gameObject.AddComponent<BackgroundPanelScript>();
            ConfigurationFilesLoader.PhotoPanel_Instance.gameObject.AddComponent<BackgroundPanelScript>();
        }

        /// <summary>A channel's panel: its slider ("R Slider") with the slider's "Label".</summary>
        static GameObject Sliders(ColorRGBSelectorScript rgb, string channel)
        {
            GameObject channelPanel = Child(rgb.gameObject, channel + " Panel");
            Child(Child(channelPanel, channel + " Slider"), "Label");
            return channelPanel;
        }

        static void Swatch<T>(GameObject panel, string name, Color colour) where T : Component
        {
            GameObject swatch = Child(panel, name);
            swatch.AddComponent<UISprite>().color = colour;
            swatch.AddComponent<UIButton>();
            swatch.AddComponent<T>();
        }

        /// <summary>
        /// The airspaces: their centre icon, labels and label offset keep one size on screen (the camera distance
        /// times each scaler, clamped at the overview's zooms 1 and 500000). The options panel's menu holds the
        /// loader's toggles (the 2D one on, as the outlines are drawn) and its 3D scale slider with its labels.
        /// </summary>
        static void Airspaces()
        {
            AirspacesLoader loader = ConfigurationFilesLoader.AirspaceLoader_Instance;
            loader.Center2DScaler = loader.Center2DScalerMIN = 0.03f;
            loader.Center2DScalerMAX = 0.03f * 500000;
            loader.LabelScaler = loader.LabelScalerMIN = 0.002f;
            loader.LabelScalerMAX = 0.002f * 500000;
            loader.LabelOffset = loader.LabelOffsetMIN = 0.04f;
            loader.LabelOffsetMAX = 0.04f * 500000;
            GameObject panel = Root("Airspace Menu Panel");
            panel.AddComponent<AirspaceMenuPanelScript>();
            GameObject menu = Child(panel, "Airspace Menu");
            loader.Reset2DToggle.name = "Reset 2D Airspaces Toggle";
            loader.Reset3DToggle.name = "Reset 3D Airspaces Toggle";
            loader.Scale3DSlider.name = "Airspace 3D Scale Slider";
            foreach (Component c in new Component[] { loader.Reset2DToggle, loader.Reset3DToggle, loader.Scale3DSlider })
                c.transform.SetParent(menu.transform, false);
            loader.Reset2DToggle.value = true;
            loader.Scale3DSlider.gameObject.AddComponent<MenuSliderScript>().NameLabel.text = "Airspace 3D Scale";
        }

        static GameObject Gauge(ConfigurationFilesLoader loader, string name, Vector3 position, float scale)
        {
            GameObject panel = Root(name);
            panel.layer = UILayer;
            panel.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
            panel.AddComponent<UIDragObject>().enabled = false;
            panel.AddComponent<OnPanelScript>();
            loader.SmallScreenSettings.PanelInfoContainer.AddDefaultPanelInfo(name, position, scale, true);
            return panel;
        }

        /// <summary>
        /// The map's cameras, before the loader wakes the camera controller: its overview camera is the
        /// scene's "Overview Camera 1" (the one the overview scripts move and hand over to camera 2);
        /// both overview cameras are main cameras (one is enabled at a time) looking down orthographically,
        /// camera 1 zooms up to 100000 and camera 2 on to 500000; the track-up cameras' zoom ranges, the track-up
        /// camera orthographic (its script looks straight down and sizes it by its distance).
        /// </summary>
        static void MapCameras()
        {
            GameObject controllerObject = Root("Camera Controller");
            controllerObject.SetActive(false);
            CameraControllerScript controller = controllerObject.AddComponent<CameraControllerScript>();
            controller.OverviewCamera = Swap(controller.OverviewCamera, OverviewCamera("Overview Camera 1", 1, 100000));
            OverviewCamera("Overview Camera 2", 100000, 500000);
            TrackupCameraScript trackup = controller.TrackupCamera.GetComponent<TrackupCameraScript>();
            trackup.ZoomMin = 1;
            trackup.ZoomMax = 100000;
            trackup.GetComponent<Camera>().orthographic = true;
            TrackupTPScript thirdPerson = controller.TrackupTPCamera.GetComponent<TrackupTPScript>();
            thirdPerson.ZoomMin = TrackupTPScript.ZoomMinCopyTP;
            thirdPerson.ZoomMax = 100000;
            controllerObject.SetActive(true);
        }

        static Camera OverviewCamera(string name, float zoomMin, float zoomMax)
        {
            GameObject go = Root(name);
            OverviewCameraScript overview = go.GetComponent<OverviewCameraScript>();
            overview.ZoomMin = zoomMin;
            overview.ZoomMax = zoomMax;
            go.tag = "MainCamera";
            Camera camera = go.GetComponent<Camera>();
            camera.orthographic = true;
            return camera;
        }

        /// <summary>
        /// The aircraft's settings for the demo flight: its collider is its own box (the one the demo
        /// takes in SetDemoMode), sized by its marker, a tenth of the camera distance; the airspace box
        /// that the script sizes is off (airspaces are found by distance, FlightPlanTrigger), so only the
        /// aircraft's box fires the photo ticks. A run is flown at the circle's speed with a lead-in of a
        /// fifth of the strip ("slightly" before the first photo); a one-step turn of the simulator panel is 10°.
        /// </summary>
        static void DemoAircraft()
        {
            AirplaneControllerScript airplane = ConfigurationFilesLoader.AirplaneController_Instance;
            airplane.AirplaneCollider = Swap(airplane.AirplaneCollider, airplane.GetComponent<BoxCollider>());
            airplane.Scaler = 0.1f;
            airplane.AirspaceCollider.enabled = false;
            airplane.DemoRunSpeed = airplane.DemoCircleSpeed;
            ConfigurationFilesLoader.DemoManager_Instance.DemoRunStartOffset = 0.2f;
            airplane.GetComponent<AirPlaneFlyer>().TurnRateSpeed = 10;
        }

        static T Toolbar<T>(List<SnapShotButtonScript> toolbar, GameObject panel, string name) where T : SnapShotButtonScript
        {
            T button = Child(panel, name).AddComponent<T>();
            toolbar.Add(button);
            return button;
        }

        static void ScreenButton(GameObject go, ButtonType type)
        {
            go.AddComponent<SnapSHOTScreenButtonScript>().ScreenButtonType = type;
        }

        static void Dialog(GameObject go, DialogButtonScript.dialog_button_types type, GameObject parent)
        {
            DialogButtonScript dialog = go.AddComponent<DialogButtonScript>();
            dialog.Type = type;
            dialog.Parent = Swap(dialog.Parent, parent);
        }

        /// <summary>A scene object: found, or made as a placeholder (with the parents of a path).</summary>
        static GameObject Root(string nameOrPath)
        {
            return GameObject.Find(nameOrPath);
        }

        /// <summary>A child of a scene object, made as a placeholder when it is not there.</summary>
        static GameObject Child(GameObject parent, string name)
        {
            return parent.transform.Find(name).gameObject;
        }

        /// <summary>Points a scene reference at the scene's object (or none), dropping the placeholder made for it.</summary>
        static T Swap<T>(T placeholder, T sceneObject) where T : Object
        {
            if (placeholder != null && placeholder != sceneObject)
            {
                Component c = placeholder as Component;
                GameObject go = c != null ? c.gameObject : placeholder as GameObject;
                go.SetActive(false);
                Object.Destroy(go);
            }
            return sceneObject;
        }
    }
}
