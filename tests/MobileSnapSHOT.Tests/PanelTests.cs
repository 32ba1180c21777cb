/*
 * Drives the demo cockpit, and once a live cockpit, through scripted presses, clicks, drags and
 * command calls. It then checks the panels' transforms, active flags, checkmarks, PlayerPrefs and
 * the saveUISettings.txt layout file. The Panel and SavedLayout helpers read that scene state and
 * that file. Several tests open a second App on the same data path to see what a restart restores.
 * Positions and touch points are worked from each gauge's default place, so a drag shifts both the
 * local position and the point pressed next by the same amount.
 */
using System.IO;
using System.Linq;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using Xunit;

namespace MobileSnapSHOT.Tests
{
    /// <summary>The cockpit's panels, options, colours and saved settings (demo).</summary>
    public class PanelTests
    {
        /// <summary>
        /// Command prefixes: a toggle name is appended to call that method on the named object,
        /// e.g. Config + "ToggleHeadingPanel".
        /// </summary>
        const string Config = "call UI Config Commands UIConfigCommands.";
        const string Display = "call Display Option Commands DisplayOptionCommands.";
        // The heading gauge's place in the screen's default layout, as a touch point (screen 1280x720).
        const string PressHeading = "press 190 560 ";

        /// <summary>
        /// Returns the first root-level object with that name, skipping nested children that share
        /// it. First throws if no such panel exists, which fails the test at once rather than
        /// returning null.
        /// </summary>
        static GameObject Panel(string name)
        {
            return Object.FindObjectsOfType<GameObject>().First(go => go.name == name && go.transform.parent == null);
        }

        /// <summary>
        /// Reads the layout file from the App's own data path; File.ReadAllText throws if nothing
        /// has been saved there yet.
        /// </summary>
        static string SavedLayout(App app)
        {
            return File.ReadAllText(Path.Combine(app.DataPath, "saveUISettings.txt"));
        }

        [Fact]
        public void LongPressOnAGaugeOpensItsMenuToGrowAndMoveItAndTheReleaseSavesTheLayout()
        {
            using (App app = App.InDemo())
            {
                // The appended 1 is the press length, against the 0.1 tap used later to release.
                // The gauge's title and its Highlight child show that its menu is open.
                app.Do(PressHeading + "1");
                Assert.Equal("Heading Panel", App.Label("Title Label"));
                Assert.True(Panel("Heading Panel").transform.Find("Highlight").gameObject.activeSelf);

                // The heading gauge starts at scale 3 and local (-450, 200, 0). One size step
                // gives 3 + 0.25 = 3.25, and the drag of (100, -50) moves it to (-350, 150, 0).
                app.Do("click Gage Increase Size Button", "click Gage Move Button", "drag Heading Panel 0 0 100 -50");
                Assert.Equal(3.25f, Panel("Heading Panel").transform.localScale.x);
                Assert.Equal(new Vector3(-350, 150, 0), Panel("Heading Panel").transform.localPosition);
                // Growing and moving alone write nothing; the file is only expected after the
                // release below.
                Assert.False(File.Exists(Path.Combine(app.DataPath, "saveUISettings.txt")));

                // The tap lands on the moved gauge: the start touch (190, 560) plus the drag (100,
                // -50) gives (290, 510).
                app.Do("press 290 510 0.1");
                string saved = SavedLayout(app);
                // Carriage returns are stripped so the expected XML, written with "\n", matches
                // whichever line ending the file was written with.
                Assert.Contains("<HeadingPanelData>\n    <X>-350</X>\n    <Y>150</Y>\n    <Z>0</Z>\n    <Scale>3.25</Scale>", saved.Replace("\r", ""));
                // After the release the gauge can no longer be dragged until its menu's Move is
                // chosen again.
                Assert.False(Panel("Heading Panel").GetComponent<UIDragObject>().enabled);
            }
        }

        // Live, the photo panel holds the server's status rows: its configuration shows a tick box on each row,
        // and a row unticked hides when the change is applied; a gauge's long press opens its menu as in the demo.
        [Fact]
        public void LivePhotoPanelConfigurationHidesAnUntickedRow()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click Photo Configuration Button");
                // Four tick boxes, one per status row, appear only while the configuration is
                // open.
                Assert.Equal(4, Object.FindObjectsOfType<UIToggle>().Count(t => t.name == "Status Toggle" && t.transform.parent.name == "Photo Status Info"));
                // Unticks the first row found by that path, then clicks the same button again to
                // apply.
                live.App.Do("click Photo Status Info/Status Toggle", "click Photo Configuration Button");
                // 4 rows minus the unticked one leaves 3, and applying removes every tick box.
                Assert.Equal(3, Object.FindObjectsOfType<GameObject>().Count(go => go.name == "Photo Status Info"));
                Assert.Empty(Object.FindObjectsOfType<UIToggle>().Where(t => t.name == "Status Toggle"));
                // The long press still opens the gauge menu in the live cockpit, as it does in the
                // demo.
                live.App.Do(PressHeading + "1");
                Assert.Equal("Heading Panel", App.Label("Title Label"));
            }
        }

        [Fact]
        public void PhotoPanelMenuGroupsAndConfiguresThePanel()
        {
            using (App app = App.InDemo())
            {
                // After Group and then Configuration are clicked, the panel is expected to be
                // ungrouped and in edit mode.
                app.Do("click Photo Group Button", "click Photo Configuration Button");
                Assert.False(ConfigurationFilesLoader.PhotoPanel_Instance.isGrouped);
                Assert.True(ConfigurationFilesLoader.PhotoPanel_Instance.isEdit);
                Transform menu = Panel("Photo Options Panel").transform;
                Assert.Equal("Group", menu.Find("Photo Group Button/Label").GetComponent<UILabel>().text);
                // While in edit mode, the configuration button's label reads "Apply Changes".
                Assert.Equal("Apply Changes", menu.Find("Photo Configuration Button/Label").GetComponent<UILabel>().text);
            }
        }

        [Fact]
        public void ConfigurationPanelHidesAGaugeKeepsTheMountPanelAndResetsTheLayout()
        {
            using (App app = App.InDemo())
            {
                GameObject heading = Panel("Heading Panel");
                // Hides the heading gauge, turns the mount panel on, and flips the orientation
                // once.
                app.Do(Config + "ToggleHeadingPanel", Config + "ToggleMountPanel", Config + "ToggleOrientation");
                Assert.False(heading.activeSelf);
                Assert.Null(App.Find("HeadingPanelCheckmark"));
                Assert.NotNull(App.Find("MountPanelCheckmark"));
                // The mount panel's choice is kept as the PlayerPrefs int "mountPanel", 1 when
                // shown.
                Assert.Equal(1, PlayerPrefs.GetInt("mountPanel"));
                string orientation = PlayerPrefs.GetString("Orientation");
                // The check holds whichever orientation the flip reached: the stored string
                // decides which screen orientation is expected.
                Assert.Equal(orientation == "Portrait" ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft, Screen.orientation);
                app.Do(Config + "ToggleOrientation");
                // A second flip must store a different string, so the setting goes back and forth
                // rather than sticking.
                Assert.NotEqual(orientation, PlayerPrefs.GetString("Orientation"));

                // The cross-course gauge moved away through its menu, then the layout reset.
                app.Do("press 1090 560 1", "click Gage Move Button", "drag Cross Course Panel 0 0 -100 -100", "press 990 460 0.1");
                // The cross-course default (450, 200, 0) moved by (-100, -100) gives (350, 100,
                // 0). The release tap is (1090, 560) plus the same offset, giving (990, 460).
                Assert.Equal(new Vector3(350, 100, 0), Panel("Cross Course Panel").transform.localPosition);
                app.Do(Config + "ResetPanels");
                // The reset puts the moved gauge back at its default but leaves the hidden heading
                // gauge hidden.
                Assert.Equal(new Vector3(450, 200, 0), Panel("Cross Course Panel").transform.localPosition);
                Assert.False(heading.activeSelf);
                // The saved heading entry is the default place and scale with IsEnabled false, so
                // the reset keeps the hide choice.
                Assert.Contains("<HeadingPanelData>\n    <X>-450</X>\n    <Y>200</Y>\n    <Z>0</Z>\n    <Scale>3</Scale>\n    <IsEnabled>false</IsEnabled>", SavedLayout(app).Replace("\r", ""));
                Assert.Contains("<CrossCourseData>\n    <X>450</X>\n    <Y>200</Y>", SavedLayout(app).Replace("\r", ""));
            }
        }

        [Fact]
        public void DisplayOptionsSwitchTheirLayersAndTheKeptOnesComeBackAtTheNextStart()
        {
            // The data path outlives the first App so a second App can start on the same saved
            // files, as after a restart.
            string dataPath;
            using (App app = App.InDemo())
            {
                dataPath = app.DataPath;
                app.Do(Display + "ToggleAirspace", Display + "ToggleBackground", Display + "ToggleGSPD", Display + "ToggleInterval", Display + "ToggleGpsBlink");
                Assert.False(ConfigurationFilesLoader.AirspaceLoader_Instance.Line2DParent.activeSelf);
                // The background layer ends up shown after one toggle, so it starts hidden in the
                // demo.
                Assert.True(ConfigurationFilesLoader.BackgroundLoader_Instance.LineParent.activeSelf);
                Assert.False(ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf);
                Assert.False(ConfigurationFilesLoader.StatusPanel_Instance.IntervalPanel.activeSelf);
                Assert.Null(App.Find("GpsBlinkCheckmark"));
            }
            using (App app = new App(dataPath: dataPath))
            {
                // "wait 3.5" gets past the splash to the title screen before the demo is chosen
                // again.
                app.Do("wait 3.5", "click Demo Button", "wait 1");
                // Airspace, switched off in the first run, is shown again at this start. Ground
                // speed and interval stay off, so only those choices are kept.
                Assert.True(ConfigurationFilesLoader.AirspaceLoader_Instance.Line2DParent.activeSelf);
                Assert.False(ConfigurationFilesLoader.StatusPanel_Instance.GSPDpanel.activeSelf);
                Assert.False(ConfigurationFilesLoader.StatusPanel_Instance.IntervalPanel.activeSelf);
                Assert.Null(App.Find("DisplayGroundSpeedCheckmark"));
                Assert.Null(App.Find("DisplayIntervalCheckmark"));
            }
        }

        [Fact]
        public void DisplayPhotoPositionsSwitchesThePlannedPhotoTicks()
        {
            using (App app = App.InDemo())
            {
                // The renderers are captured once; both toggles act on these same objects.
                MeshRenderer[] ticks = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.plannedPhotosRenderer;
                Assert.NotEmpty(ticks);
                app.Do(Display + "ToggleDisplayPhotoPos");
                // The first toggle turns every tick on and the second turns every tick off, and
                // the checkmark is gone after the second.
                Assert.All(ticks, r => Assert.True(r.enabled));
                app.Do(Display + "ToggleDisplayPhotoPos");
                Assert.All(ticks, r => Assert.False(r.enabled));
                Assert.Null(App.Find("DisplayPhotoPosCheckmark"));
            }
        }

        [Fact]
        public void ASecondRunRestoresTheSavedPanelsAndTheMountPanel()
        {
            string dataPath;
            using (App app = App.InDemo())
            {
                dataPath = app.DataPath;
                app.Do(Config + "ToggleCrossTrackPanel", Config + "ToggleMountPanel");
                // One decrease step from the default scale 3 gives 3 - 0.25 = 2.75. The move and
                // release reach the same (-350, 150, 0) as in the first test.
                app.Do(PressHeading + "1", "click Gage Decrease Size Button", "click Gage Move Button", "drag Heading Panel 0 0 100 -50", "press 290 510 0.1");
            }
            using (App app = new App(dataPath: dataPath))
            {
                app.Do("wait 3.5", "click Demo Button", "wait 1");
                Assert.Equal(new Vector3(-350, 150, 0), Panel("Heading Panel").transform.localPosition);
                Assert.Equal(2.75f, Panel("Heading Panel").transform.localScale.x);
                // The cross-track panel, hidden before the restart, is still hidden, and the mount
                // panel is still on.
                Assert.False(ConfigurationFilesLoader.GagePanel_Instance.CrossTrackPanel.activeSelf);
                Assert.Null(App.Find("CrossTrackPanelCheckmark"));
                Assert.NotNull(App.Find("MountPanelCheckmark"));
            }
        }

        [Fact]
        public void AMalformedSavedLayoutLeavesTheDefaults()
        {
            string dataPath;
            using (App app = App.InDemo())
            {
                dataPath = app.DataPath;
                // Truncated XML stands in place of a saved layout so the next start has to parse a
                // broken file.
                File.WriteAllText(Path.Combine(dataPath, "saveUISettings.txt"), "<SaveLoadMobileSettings><HeadingPanelData><X>oops");
            }
            using (App app = new App(dataPath: dataPath))
            {
                app.Do("wait 3.5", "click Demo Button", "wait 1");
                // The heading gauge keeps its default place (-450, 200, 0) and stays shown despite
                // the broken file.
                Assert.Equal(new Vector3(-450, 200, 0), Panel("Heading Panel").transform.localPosition);
                Assert.True(ConfigurationFilesLoader.GagePanel_Instance.HeadingPanel.activeSelf);
            }
        }

        [Fact]
        public void UserManualShowsItsPanelAndEachDescriptionBesideItsControl()
        {
            using (App app = App.InDemo())
            {
                app.Do("call User Manual Commands UserManualCommands.ShowUserManualPanel");
                Assert.NotNull(App.Find("UserManual"));

                // A left-side highlight is placed as a child of the control it describes, with its
                // text beside it.
                app.Do("call User Manual Commands UserManualCommands.ShowExitDescription");
                GameObject left = App.Find("LHighlight");
                Assert.Equal("ExitButton", left.transform.parent.name);
                Assert.Equal("Exit Mobile SnapSHOT", App.Label("LHighlightText"));

                app.Do("call User Manual Commands UserManualCommands.ShowPhotoPanelDescription");
                // Choosing a right-side description removes the left highlight and places the
                // right one on the photo panel.
                Assert.Null(App.Find("LHighlight"));
                Assert.Equal("Photo Panel", App.Find("RHighlight").transform.parent.name);
                Assert.Equal("Displays Photo Information", App.Label("RHighlightText"));
            }
        }
    }
}
