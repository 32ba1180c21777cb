/*
 * Drives the help overlay: each Show...Description method points either the left or the right
 * highlight at one button or panel and sets its text. ShowHighlight reparents that highlight under
 * the control and hides the other one, so at most one is visible. DisableHighlights returns both
 * highlights to HighlightsParent and ends edit mode on the navigation and photo panels. Awake sets
 * the static Instance and Start caches the two panel scripts; the public fields must be assigned
 * before any of these methods run.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT {
    public class UserManualCommands : MonoBehaviour
    {
        // Static Instance to access this class from anywhere
        public static UserManualCommands Instance;

        public Member UserManual;

        public GameObject HighlightsParent, RHighlight, LHighlight;
        public UILabel RHighlightText, LHighlightText;

        public GameObject SequenceButton, PreselectButton, PhotoFlagButton, OverviewButton, TrackupButton, Trackup3DButton,
                          FerryModeButton, ExitButton, ZoomInButton, ZoomOutButton, ZoomResetButton, CenterAreaButton, CenterAirplaneButton,
                          RunSelectButton;

        public GameObject PhotoPanel, NavigationPanel, CrossCoursePanel, CourseDeviationPanel, AltitudeDeviationPanel;

        NavigationPanelScript _navPanelScript;
        PhotoPanelScript _photoPanelScript;

        // Use this for initialization
        void Awake()
        {
            // Keeps the first instance; any later one leaves Instance unchanged.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        void Start()
        {
            // Cached for DisableHighlights, so calling that before Start has run would use null
            // references.
            _navPanelScript = NavigationPanel.GetComponent<NavigationPanelScript>();
            _photoPanelScript = PhotoPanel.GetComponent<PhotoPanelScript>();
        }
        /// <summary>
        /// Update is called once per frame
        /// </summary>
        void Update()
        {
        }

        void EnablePanel(Member panel)
        {
            // Asks GroupManager to enable only this member within its group, using the member's
            // GroupName and Name.
            GroupManager.Instance.EnableOnlyMember(panel.GroupName, panel.Name);
        }

        public void ShowUserManualPanel()
        {
            EnablePanel(UserManual);
        }
        public void ShowPickSequenceDescription()
        {
            // The offset is half the width of the Background sprite under the first child, using
            // integer division, so 75 gives 37. Passing true selects the right highlight.
            ShowHighlight(true, SequenceButton, SequenceButton.transform.GetChild(0).gameObject.FindChildUISprite("Background").width / 2, "Toggle Pick Run Sequence");
        }
        public void ShowPreselectDescription()
        {
            ShowHighlight(true, PreselectButton, PreselectButton.transform.GetChild(0).gameObject.FindChildUISprite("Background").width / 2, "Cycle Preselect Sequences. ");
        }
        public void ShowPhotoFlagDescription()
        {
            ShowHighlight(true, PhotoFlagButton, PhotoFlagButton.transform.GetChild(0).gameObject.FindChildUISprite("Background").width / 2, "Toggle Photo Flagging");
        }
        public void ShowOverviewDescription()
        {
            ShowHighlight(true, OverviewButton, OverviewButton.transform.GetChild(0).gameObject.FindChildUISprite("Background").width / 2, "Switch to Overview Camera");
        }
        public void ShowTrackupDescription()
        {
            ShowHighlight(false, TrackupButton, TrackupButton.transform.GetChild(0).gameObject.FindChildUISprite("Background").width / 2, "Switch to Trackup View Camera");
        }
        public void ShowTrackup3DDescription()
        {
            ShowHighlight(false, Trackup3DButton, Trackup3DButton.transform.GetChild(0).gameObject.FindChildUISprite("Background").width / 2, "Switch to Trackup3D View Camera");
        }
        public void ShowFerryModeDescription()
        {
            ShowHighlight(false, FerryModeButton, FerryModeButton.transform.GetChild(0).gameObject.FindChildUISprite("Background").width / 2, "Toggle Ferry Mode\nSelect a Flight Plan from the list by tapping");
        }
        public void ShowExitDescription()
        {
            ShowHighlight(false, ExitButton, ExitButton.transform.GetChild(0).gameObject.FindChildUISprite("Background").width / 2, "Exit Mobile SnapSHOT");
        }
        public void ShowZoomInDescription()
        {
            // These buttons carry the sprite themselves, so its width is used directly.
            ShowHighlight(true, ZoomInButton, ZoomInButton.GetUISpriteComponent().width / 2, "Zoom Out from Flight Plan");
        }
        public void ShowZoomOutDescription()
        {
            ShowHighlight(true, ZoomOutButton, ZoomOutButton.GetUISpriteComponent().width / 2, "Zoom In to Flight Plan");
        }
        public void ShowZoomResetDescription()
        {
            ShowHighlight(true, ZoomResetButton, ZoomResetButton.GetUISpriteComponent().width / 2, "Toggle Between Current Zoom Distance and Previous Zoom Distance");
        }
        public void ShowCenterAreaDescription()
        {
            ShowHighlight(true, CenterAreaButton, CenterAreaButton.GetUISpriteComponent().width / 2, "Center Camera to Flight Plan");
        }
        public void ShowCenterAirplaneDescription()
        {
            ShowHighlight(true, CenterAirplaneButton, CenterAirplaneButton.GetUISpriteComponent().width / 2, "Center Camera on Airplane \nWill remain centered until deselected");
        }
        public void ShowRunSelectDescription()
        {
            // Uses the first UISprite found on the button or its children.
            ShowHighlight(true, RunSelectButton, RunSelectButton.GetComponentInChildren<UISprite>().width / 2, "Toggle Line Selection\n[1] When Green a line can be Selected to Start a Run\n[2] When Blue a line can not be Selected");
        }
        public void ShowPhotoPanelDescription()
        {
            // Panels use offset 0, so the highlight sits at the panel's own origin.
            ShowHighlight(true, PhotoPanel, 0, "Displays Photo Information");
        }
        public void ShowNavigationPanelDescription()
        {
            ShowHighlight(false, NavigationPanel, 0, "Displays Navigation Information");
        }
        public void ShowCrossCoursePanelDescription()
        {
            ShowHighlight(false, CrossCoursePanel, 0, "Displays Airplane Heading Direction");
        }
        public void ShowCourseDeviationPanelDescription()
        {
            ShowHighlight(false, CourseDeviationPanel, 0, "Displays Airplane Deviation From Selected Line");
        }
        public void ShowAltitudeDeviationPanelDescription()
        {
            ShowHighlight(true, AltitudeDeviationPanel, 0, "Displays Airplane Altitude Deviation From Selected Line");
        }

        /// <summary>
        /// Shows the control highlight with a text for the specified control.
        /// </summary>
        /// <param name="isRight">If set to <c>true</c> [is right].</param>
        /// <param name="control">The control.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="text">The text.</param>
        void ShowHighlight(bool isRight, GameObject control, int offset, string text)
        {
            if (isRight)
            {
                // The unused left highlight goes back under HighlightsParent and is hidden before
                // the right one is shown. This way only one highlight is visible, and the hidden
                // one no longer follows the control it was last attached to.
                LHighlight.transform.parent = HighlightsParent.transform;
                NGUITools.SetActive(LHighlight, false);
                NGUITools.SetActive(RHighlight, true);
                RHighlight.SetParent(control);
                RHighlight.ResetGameObject();
                // Places the highlight offset units to the right of the control's origin, in the
                // control's local space.
                RHighlight.transform.localPosition = new Vector3(offset, 0, 0);
                // Divides the current local scale by the control's scale on each axis to cancel
                // the parent's scaling. For example, a highlight at scale 1 under a control at
                // scale 2 becomes 0.5.
                RHighlight.transform.localScale = new Vector3(RHighlight.transform.localScale.x / control.transform.localScale.x, RHighlight.transform.localScale.y / control.transform.localScale.y, RHighlight.transform.localScale.z / control.transform.localScale.z);
                // Raises the highlight's draw depth so it renders above the control it now sits
                // under.
                NGUITools.BringForward(RHighlight);
                RHighlightText.text = text;
            }
            else
            {
                RHighlight.transform.parent = HighlightsParent.transform;
                NGUITools.SetActive(RHighlight, false);
                NGUITools.SetActive(LHighlight, true);
                LHighlight.SetParent(control);
                LHighlight.ResetGameObject();
                // Mirrors the right branch: the negated offset places the highlight to the left of
                // the control's origin.
                LHighlight.transform.localPosition = new Vector3(-offset, 0, 0);
                LHighlight.transform.localScale = new Vector3(LHighlight.transform.localScale.x / control.transform.localScale.x, LHighlight.transform.localScale.y / control.transform.localScale.y, LHighlight.transform.localScale.z / control.transform.localScale.z);
                NGUITools.BringForward(LHighlight);
                LHighlightText.text = text;

            }
        }
        /// <summary>
        /// Disables the highlights.
        /// </summary>
        public void DisableHighlights()
        {
            // Both highlights are returned to HighlightsParent before its children are
            // deactivated, so neither stays attached to a control.
            RHighlight.transform.parent = HighlightsParent.transform;
            LHighlight.transform.parent = HighlightsParent.transform;
            RHighlight.ResetGameObject();
            LHighlight.ResetGameObject();
            NGUITools.SetActiveChildren(HighlightsParent, false);

            // Leaving help mode also ends edit mode on both panels, using the scripts cached in
            // Start.
            _navPanelScript.TurnOffEditMode();
            _photoPanelScript.TurnOffEditMode();
        }
    }
}
