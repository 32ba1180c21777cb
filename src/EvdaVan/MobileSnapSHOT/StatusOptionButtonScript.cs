/*
 * Drives the buttons of the photo, navigation, gage and airplane option menus with one shared
 * component: OnClick switches on the name of the GameObject the script is attached to, so each
 * button's scene name selects its action. Awake finds every panel by scene name, and the static
 * title label of the gage options menu records which of the five gage panels is selected, read by
 * the highlight, move and resize handlers. Static reset-timer fields, advanced by every instance's
 * Update, turn IsReset true once ResetTimer seconds pass after a panel action. DisableAllPanels
 * and CloseOptionsMenu undo drag, highlight and edit state and save settings.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class StatusOptionButtonScript : MonoBehaviour
    {
        /// <summary>
        /// Step passed to the panels' resize methods; increase buttons pass +ScaleAmount and
        /// decrease buttons -ScaleAmount, so with the default each click changes size by 0.25.
        /// </summary>
        public float ScaleAmount = 0.25f;
        /// <summary>
        /// Seconds the reset timer must run before IsReset turns true; static, so one value serves
        /// every instance.
        /// </summary>
        public static float ResetTimer = 0.5f;

        private PhotoPanelScript photoPanelScript;
        private NavigationPanelScript navigationPanelScript;

        private GameObject navigationPanelObject;
        private GameObject photoPanelObject;

        private GameObject navigationOptionsMenu;
        private GameObject photoOptionsMenu;
        private GameObject gagePanelOptionsMenu;
        private GameObject airplaneSettingMenu;

        private GameObject altitudeDeviationPanel;
        private GameObject courseDeviationPanel;
        private GameObject crossCoursePanel;
        private GameObject headingPanel;
        private GameObject crossTrackPanel;

        /// <summary>
        /// Set true when a move button makes a panel draggable and cleared by DisableAllPanels;
        /// static, so every instance shares it.
        /// </summary>
        public static bool IsMovePanel;
        /// <summary>
        /// Recomputed each frame: true while either the navigation or the photo options menu
        /// reports a pressed button.
        /// </summary>
        public static bool IsMoveOptionPanel;

        /// <summary>
        /// Static, so every button instance reads the same title; its text, written by
        /// EnableGagePanelMenu, is what the gage handlers test to find the selected gage panel.
        /// </summary>
        private static UILabel titlelabel;
        /// <summary>
        /// Set by the first instance to run Start; later instances leave it unchanged.
        /// </summary>
        public static StatusOptionButtonScript Instance;

        /// <summary>
        /// True once the timer has run its full ResetTimer span with no restart; cleared when the
        /// timer restarts or a menu closes.
        /// </summary>
        private static bool isReset = false;
        /// <summary>
        /// Time.time when the current timer run started; 0 doubles as the "not yet recorded"
        /// marker, which the next Update replaces with the current time.
        /// </summary>
        private static float prevResetnTime = 0;
        /// <summary>
        /// Set true to start or continue the timer; cleared when it expires.
        /// </summary>
        public static bool IsStartTimer;

        /// <summary>
        /// Per instance: lets the first CloseOptionsMenu call on this instance leave
        /// OnPanelScript.IsPressed untouched.
        /// </summary>
        private bool _isFirstPressed = true;

        public GameObject GagePanelOptionsMenu
        {
            get { return gagePanelOptionsMenu; }
        }

        public GameObject AirplaneSettingsMenu
        {
            get { return airplaneSettingMenu; }
        }

        public static bool IsReset
        {
            get { return isReset; }
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so each panel must be active when this
        /// runs. The photo and navigation scripts stay null if their panel is not found, while the
        /// gage options menu and its "Title Label" child must exist or the title lookup throws.
        /// </summary>
        void Awake()
        {
            if (GameObject.Find("Photo Panel") != null)
            {
                photoPanelScript = GameObject.Find("Photo Panel").GetComponent<PhotoPanelScript>();
            }
            photoPanelObject = GameObject.Find("Photo Clipped Panel");

            if (GameObject.Find("Navigation Panel") != null)
            {
                navigationPanelScript = GameObject.Find("Navigation Panel").GetComponent<NavigationPanelScript>();
            }

            navigationPanelObject = GameObject.Find("Navigation Clipped Panel");


            navigationOptionsMenu = GameObject.Find("Navigation Options Panel");
            photoOptionsMenu = GameObject.Find("Photo Options Panel");
            gagePanelOptionsMenu = GameObject.Find("Gage Options Panel");
            airplaneSettingMenu = GameObject.Find("Airplane Settings Panel");

            altitudeDeviationPanel = GameObject.Find("Altitude Deviation Panel");
            courseDeviationPanel = GameObject.Find("Course Deviation Panel");
            crossCoursePanel = GameObject.Find("Cross Course Panel");
            headingPanel = GameObject.Find("Heading Panel");
            crossTrackPanel = GameObject.Find("Cross Track Panel");

            titlelabel = gagePanelOptionsMenu.transform.FindChild("Title Label").GetComponent<UILabel>();

            // Every instance's Awake clears the shared move flag.
            IsMovePanel = false;
        }

        // Use this for initialization
        void Start()
        {
            // Only the first instance to start is kept as Instance.
            if (Instance == null)
            {
                Instance = GetComponent<StatusOptionButtonScript>();
                if (Instance == null) { Debug.Log("StatusOptionButtonScript not found! May need to attached script to object"); }
            }
            // Hides the gage menu's children and disables its collider but leaves the menu object
            // itself active, so it stays findable by name and is still passed to the bounds check
            // in Update.
            HideOptionsPanel(gagePanelOptionsMenu);
        }

        // Update is called once per frame
        void Update()
        {
            // Every instance calls this on the same static timer; once the first call in a frame
            // has updated it, later calls in that frame find nothing left to change.
            UpdateResetnTimer();
            UpdateOptionMenu();
        }

        void OnClick()
        {
            // Each button in the menus carries this same script, so the GameObject's scene name
            // picks the action; a name matching no case makes the click do nothing.
            switch (this.gameObject.name)
            {
                case "Photo Move Button":
                case "Navigation Move Button":
                    HandleMoveButton(this.gameObject.name);
                    break;
                // ToggleEditMode runs before the label is set, so the label reflects the new
                // state: leaving edit mode shows "Configuration" and restores highlights, entering
                // it offers "Apply Changes".
                case "Photo Configuration Button":
                    photoPanelScript.ToggleEditMode();
                    photoPanelScript.SetActiveList();

                    if (!photoPanelScript.isEdit)
                    {
                        this.transform.FindChild("Label").GetComponent<UILabel>().text = "Configuration";
                        photoPanelScript.EnableHighlights(true);
                    }
                    else
                    {
                        this.transform.FindChild("Label").GetComponent<UILabel>().text = "Apply Changes";
                    }

                    // Photo and navigation actions restart the reset timer, so IsReset goes false
                    // and turns true again ResetTimer seconds after this click; the gage and
                    // airplane actions below leave the timer alone.
                    ResetResetTimer();
                    break;
                // Edit mode is switched off before grouping flips; the label then names the next
                // action, showing "Ungroup" while grouped.
                case "Photo Group Button":
                    photoPanelScript.TurnOffEditMode();

                    photoPanelScript.isGrouped = !photoPanelScript.isGrouped;

                    if (!photoPanelScript.isGrouped)
                    {
                        this.transform.FindChild("Label").GetComponent<UILabel>().text = "Group";
                    }
                    else
                    {
                        this.transform.FindChild("Label").GetComponent<UILabel>().text = "Ungroup";
                    }

                    ResetResetTimer();
                    break;

                case "Photo Increase Size Button":
                    photoPanelScript.ChangePanelSize(ScaleAmount);
                    ResetResetTimer();
                    break;
                case "Photo Decrease Size Button":
                    photoPanelScript.ChangePanelSize(-ScaleAmount);
                    ResetResetTimer();
                    break;

                case "Navigation Configuration Button":
                    navigationPanelScript.ToggleEditMode();
                    navigationPanelScript.SetActiveList();

                    if (!navigationPanelScript.isEdit)
                    {
                        this.transform.FindChild("Label").GetComponent<UILabel>().text = "Configuration";
                        navigationPanelScript.EnableHighlights(true);
                    }
                    else
                    {
                        this.transform.FindChild("Label").GetComponent<UILabel>().text = "Apply Changes";
                    }

                    ResetResetTimer();
                    break;
                case "Navigation Group Button":
                    navigationPanelScript.TurnOffEditMode();

                    navigationPanelScript.isGrouped = !navigationPanelScript.isGrouped;

                    if (!navigationPanelScript.isGrouped)
                    {
                        this.transform.FindChild("Label").GetComponent<UILabel>().text = "Group";
                    }
                    else
                    {
                        this.transform.FindChild("Label").GetComponent<UILabel>().text = "Ungroup";
                    }

                    ResetResetTimer();
                    break;
                case "Navigation Increase Size Button":
                    navigationPanelScript.ChangePanelSize(ScaleAmount);
                    ResetResetTimer();
                    break;
                case "Navigation Decrease Size Button":
                    navigationPanelScript.ChangePanelSize(-ScaleAmount);
                    ResetResetTimer();
                    break;

                // Gage buttons act on whichever gage panel the title label names, as set by
                // EnableGagePanelMenu.
                case "Gage Move Button":
                    SetMovePanel();
                    break;

                case "Gage Increase Size Button":
                    ChangeGagePanelSize(ScaleAmount);
                    break;
                case "Gage Decrease Size Button":
                    ChangeGagePanelSize(-ScaleAmount);
                    break;
                case "Airplane Increase Circle Size Button":
                    ConfigurationFilesLoader.TurnRadidus_Instance.IncreaseRadiusCircleSize();
                    break;
                case "Airplane Decrease Circle Size Button":
                    ConfigurationFilesLoader.TurnRadidus_Instance.DecreaseRadiusCircleSize();
                    break;

                case "Gage Close Button":
                case "Airplane Close Button":
                    CloseOptionsMenu();
                    break;
            }
        }

        /// <summary>
        /// Closes the menu holding this button, then makes the photo or navigation panel draggable;
        /// CloseMenuPanel clears every highlight first, so only the moved panel is lit afterwards.
        /// The switch reads this object's name.
        /// </summary>
        private void HandleMoveButton(string name)
        {
            CloseMenuPanel();

            switch (this.gameObject.name)
            {
                case "Photo Move Button":
                    MovePhotoPanel(true);
                    break;
                case "Navigation Move Button":
                    MoveNavigationPanel(true);
                    break;
            }
        }

        public void ToggleAirplaneSmoothing()
        {
        }

        /// <summary>
        /// Clears all highlights, deactivates this button's parent (the menu it sits in) and clears
        /// IsReset.
        /// </summary>
        private void CloseMenuPanel()
        {
            DisableHighlights();
            transform.parent.gameObject.SetActive(false);
            isReset = false;
        }


        /// <summary>
        /// Shows the navigation panel alone for configuration: navigation is reset and lit, photo
        /// is hidden and unlit. Setting IsStartTimer without zeroing prevResetnTime starts the
        /// timer if idle but lets a running timer keep its start time.
        /// </summary>
        public void EnableNavigationPanelMenu()
        {
            navigationPanelScript.ResetPanel();
            photoPanelScript.HidePanel();

            photoPanelScript.EnableHighlights(false);
            navigationPanelScript.EnableHighlights(true);

            IsStartTimer = true;
            UIConfigCommands.Instance.DisableAllPanels();
        }

        /// <summary>
        /// Mirror of EnableNavigationPanelMenu with the photo panel shown and lit and navigation
        /// hidden.
        /// </summary>
        public void EnablePhotoPanelMenu()
        {
            navigationPanelScript.HidePanel();
            photoPanelScript.ResetPanel();

            photoPanelScript.EnableHighlights(true);
            navigationPanelScript.EnableHighlights(false);

            IsStartTimer = true;
            UIConfigCommands.Instance.DisableAllPanels();
        }

        /// <summary>
        /// Opens the gage menu at local origin and titles it, so name "Heading" gives "Heading
        /// Panel"; the title must be written before HighlightGagePanel, which reads the title
        /// rather than name.
        /// </summary>
        public void EnableGagePanelMenu(string name)
        {
            ResetOptionsPanel(gagePanelOptionsMenu, Vector3.zero);

            titlelabel.text = name + " Panel";

            HighlightGagePanel(name);

            IsStartTimer = true;
            UIConfigCommands.Instance.DisableAllPanels();
        }

        /// <summary>
        /// Opens the airplane menu shifted down by the height of its "Background 0" sprite, so a
        /// sprite 120 high gives local position (0, -120, 0).
        /// </summary>
        public void EnableAirplaneSettingPanelMenu()
        {
            int bgHeight = airplaneSettingMenu.FindChildUISprite("Background 0").height;

            ResetOptionsPanel(airplaneSettingMenu, new Vector3(0,-bgHeight,0));

            IsStartTimer = true;
            UIConfigCommands.Instance.DisableAllPanels();
        }

        /// <summary>
        /// Tests the title by substring in a fixed order and lights only the first matching gage
        /// panel's Highlight child; a title matching none lights nothing. SetMovePanel and
        /// ChangeGagePanelSize repeat the same five tests, so adding a gage means updating all
        /// three chains.
        /// </summary>
        private void HighlightGagePanel(string name)
        {
            if (titlelabel.text.Contains("Altitude"))
            {
                altitudeDeviationPanel.transform.FindChild("Highlight").gameObject.SetActive(true);
            }
            else if (titlelabel.text.Contains("Course Deviation"))
            {
                courseDeviationPanel.transform.FindChild("Highlight").gameObject.SetActive(true);
            }
            else if (titlelabel.text.Contains("Cross Course"))
            {
                crossCoursePanel.transform.FindChild("Highlight").gameObject.SetActive(true);
            }
            else if (titlelabel.text.Contains("Heading"))
            {
                headingPanel.transform.FindChild("Highlight").gameObject.SetActive(true);
            }
            else if (titlelabel.text.Contains("Cross Track"))
            {
                crossTrackPanel.transform.FindChild("Highlight").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Turns dragging and highlighting of the photo panel on or off together and records the
        /// state in IsMovePanel.
        /// </summary>
        private void MovePhotoPanel(bool enable)
        {
            photoPanelScript.SetDraggable(enable);
            photoPanelScript.EnableHighlights(enable);

            IsMovePanel = enable;
        }

        private void MoveNavigationPanel(bool enable)
        {
            navigationPanelScript.SetDraggable(enable);
            navigationPanelScript.EnableHighlights(enable);

            IsMovePanel = enable;
        }

        /// <summary>
        /// Sets the altitude panel's UIDragObject to enable but switches its highlight on for
        /// either value, so callers turning move off must clear highlights afterwards, as
        /// DisableAllPanels does. The other gage move methods below work the same way.
        /// </summary>
        private void MoveAltitudeDeviationPanel(bool enable)
        {
            altitudeDeviationPanel.GetComponent<UIDragObject>().enabled = enable;
            altitudeDeviationPanel.transform.FindChild("Highlight").gameObject.SetActive(true);

            IsMovePanel = enable;
        }

        private void MoveCourseDeviationPanel(bool enable)
        {
            courseDeviationPanel.GetComponent<UIDragObject>().enabled = enable;
            courseDeviationPanel.transform.FindChild("Highlight").gameObject.SetActive(true);

            IsMovePanel = enable;
        }

        private void MoveCrossCoursePanel(bool enable)
        {
            crossCoursePanel.GetComponent<UIDragObject>().enabled = enable;
            crossCoursePanel.transform.FindChild("Highlight").gameObject.SetActive(true);

            IsMovePanel = enable;
        }

        private void MoveHeadingPanel(bool enable)
        {
            headingPanel.GetComponent<UIDragObject>().enabled = enable;
            headingPanel.transform.FindChild("Highlight").gameObject.SetActive(true);

            IsMovePanel = enable;
        }

        private void MoveCrossTrackPanel(bool enable)
        {
            crossTrackPanel.GetComponent<UIDragObject>().enabled = enable;
            crossTrackPanel.transform.FindChild("Highlight").gameObject.SetActive(true);

            IsMovePanel = enable;
        }

        /// <summary>
        /// Closes the menu holding this button, which clears highlights, then puts the gage panel
        /// named by the title into move mode, which lights that panel again.
        /// </summary>
        private void SetMovePanel()
        {
            CloseMenuPanel();

            if (titlelabel.text.Contains("Altitude"))
            {
                MoveAltitudeDeviationPanel(true);
            }
            else if (titlelabel.text.Contains("Course Deviation"))
            {
                MoveCourseDeviationPanel(true);
            }
            else if (titlelabel.text.Contains("Cross Course"))
            {
                MoveCrossCoursePanel(true);
            }
            else if (titlelabel.text.Contains("Heading"))
            {
                MoveHeadingPanel(true);
            }
            else if (titlelabel.text.Contains("Cross Track"))
            {
                MoveCrossTrackPanel(true);
            }
        }

        /// <summary>
        /// Routes a resize step, ScaleAmount or its negative, to the gage-panel method matching the
        /// title; a title matching none resizes nothing.
        /// </summary>
        private void ChangeGagePanelSize(float amount)
        {
            if (titlelabel.text.Contains("Altitude"))
            {
                ConfigurationFilesLoader.GagePanel_Instance.ChangeAltitudeDeviationPanelSize(amount);
            }
            else if (titlelabel.text.Contains("Course Deviation"))
            {
                ConfigurationFilesLoader.GagePanel_Instance.ChangeCourseDeviationPanelSize(amount);
            }
            else if (titlelabel.text.Contains("Cross Course"))
            {
                ConfigurationFilesLoader.GagePanel_Instance.ChangeCrossCoursePanelSize(amount);
            }
            else if (titlelabel.text.Contains("Heading"))
            {
                ConfigurationFilesLoader.GagePanel_Instance.ChangeHeadingPanelSize(amount);
            }
            else if (titlelabel.text.Contains("Cross Track"))
            {
                ConfigurationFilesLoader.GagePanel_Instance.ChangeCrossTrackPanelSize(amount);
            }
        }

        /// <summary>
        /// DisableHighlights must follow the Move calls, because the gage Move methods switch
        /// highlights on even when disabling drag. Settings are then saved through
        /// SaveLoadSettings.
        /// </summary>
        public void DisableAllPanels()
        {
            MovePhotoPanel(false);
            MoveNavigationPanel(false);
            MoveAltitudeDeviationPanel(false);
            MoveCourseDeviationPanel(false);
            MoveCrossCoursePanel(false);
            MoveHeadingPanel(false);
            MoveCrossTrackPanel(false);
            DisableHighlights();
            SaveLoadSettings.SaveMobileSettings();
            IsMovePanel = false;
        }

        public void DisableHighlights()
        {
            photoPanelScript.EnableHighlights(false);
            navigationPanelScript.EnableHighlights(false);

            altitudeDeviationPanel.transform.FindChild("Highlight").gameObject.SetActive(false);
            courseDeviationPanel.transform.FindChild("Highlight").gameObject.SetActive(false);
            crossCoursePanel.transform.FindChild("Highlight").gameObject.SetActive(false);
            headingPanel.transform.FindChild("Highlight").gameObject.SetActive(false);
            crossTrackPanel.transform.FindChild("Highlight").gameObject.SetActive(false);
        }

        /// <summary>
        /// Full teardown: ends drag and highlight on every panel and saves, hides the gage menu's
        /// children, leaves edit mode and deactivates both the navigation and photo options menus.
        /// </summary>
        public void CloseOptionsMenu()
        {
            DisableAllPanels();
            HideOptionsPanel(gagePanelOptionsMenu);

            navigationPanelScript.TurnOffEditMode();
            navigationPanelScript.SetDraggable(false);
            navigationPanelScript.EnableHighlights(false);
            navigationOptionsMenu.SetActive(false);

            photoPanelScript.TurnOffEditMode();
            photoPanelScript.SetDraggable(false);
            photoPanelScript.EnableHighlights(false);
            photoOptionsMenu.SetActive(false);

            isReset = false;

            // On this instance's first call only _isFirstPressed is cleared and
            // OnPanelScript.IsPressed is left as it is; on later calls a set IsPressed is cleared.
            if (OnPanelScript.IsPressed && !_isFirstPressed)
            {
                OnPanelScript.IsPressed = false;
            }
            else
            {
                _isFirstPressed = false;
            }
        }

        /// <summary>
        /// Two-step timer: the first Update after a start records Time.time, and once more than
        /// ResetTimer seconds have passed the run ends and IsReset turns true. With ResetTimer 0.5
        /// and a start recorded at 12.0, IsReset becomes true on the first frame after 12.5.
        /// </summary>
        private void UpdateResetnTimer()
        {
            if (IsStartTimer && prevResetnTime == 0)
            {
                prevResetnTime = Time.time;
                isReset = false;
            }

            if (IsStartTimer && (Time.time - prevResetnTime) > ResetTimer)
            {
                IsStartTimer = false;
                prevResetnTime = 0;
                isReset = true;
            }
        }

        /// <summary>
        /// Restarts the timer from the next Update even if a run is in progress, and clears IsReset
        /// until it expires again.
        /// </summary>
        private void ResetResetTimer()
        {
            IsStartTimer = true;
            prevResetnTime = 0;
            isReset = false;
        }

        /// <summary>
        /// Needs OnPanelScript components on both the navigation and photo options menus. The gage
        /// menu is passed to NGUIPanelHelper.CheckPanelBounds every frame, whether or not it is
        /// shown.
        /// </summary>
        private void UpdateOptionMenu()
        {
            if (navigationOptionsMenu.GetComponent<OnPanelScript>().IsPressButton ||
                photoOptionsMenu.GetComponent<OnPanelScript>().IsPressButton)
            {
                IsMoveOptionPanel = true;
            }
            else
            {
                IsMoveOptionPanel = false;
            }

            NGUIPanelHelper.CheckPanelBounds(gagePanelOptionsMenu.transform);
        }

        /// <summary>
        /// Places the panel, activates it and all its children, and turns its collider on; the
        /// panel must have a BoxCollider.
        /// </summary>
        private void ResetOptionsPanel(GameObject panel, Vector3 position)
        {
            panel.transform.localPosition = position;
            panel.SetActive(true);
            NGUITools.SetActiveChildren(panel, true);
            panel.GetComponent<BoxCollider>().enabled = true;
        }

        /// <summary>
        /// Leaves the panel object active and its position unchanged, only hiding its children and
        /// disabling its collider so it takes no clicks.
        /// </summary>
        private void HideOptionsPanel(GameObject panel)
        {
            NGUITools.SetActiveChildren(panel, false);
            panel.GetComponent<BoxCollider>().enabled = false;
        }
    }
}
