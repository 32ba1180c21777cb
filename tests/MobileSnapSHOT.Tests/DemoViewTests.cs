using System.Linq;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using Xunit;

namespace MobileSnapSHOT.Tests
{
    /// <summary>The demo cockpit's views, zoom, centring, pan and pinch, toolbar tools and demo camera.</summary>
    public class DemoViewTests
    {
        static CameraControllerScript Cameras { get { return ConfigurationFilesLoader.CameraController_Instance; } }
        static Transform Aircraft { get { return ConfigurationFilesLoader.AirplaneController_Instance.MyTransform; } }
        static Transform PlanObject { get { return ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform; } }
        static Camera Overview1 { get { return App.Find("Overview Camera 1").GetComponent<Camera>(); } }

        /// <summary>
        /// An absolute tolerance; the message gives both values when it fails.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 0.01f)
        {
            Assert.True(Mathf.Abs(expected - actual) <= tolerance, "expected " + expected + ", got " + actual);
        }

        // The track-up camera looks straight down on the aircraft from its distance to the line.
        [Fact]
        public void TrackupButtonPutsTheTrackupCameraOverTheAircraft()
        {
            using (App app = App.InDemo())
            {
                app.Do("click 18 TrackUp Button", "wait 0.5");

                Camera camera = Cameras.CurrentCamera;
                Assert.Equal(camera_views.TRACKUP, Cameras.CurrentView);
                Assert.Equal("TrackupCamera", camera.name);
                Assert.True(camera.gameObject.activeInHierarchy);
                // Only one view camera is active, so the overview camera cannot be found in
                // track-up.
                Assert.Null(App.Find("Overview Camera 1"));
                float distance = Cameras.GetCameraDistance();
                Assert.True(distance > 0);
                // The camera sits the camera distance above the aircraft, to within 0.05.
                Near(Aircraft.position.y + distance, camera.transform.position.y, 0.05f);
                Vector3 offset = camera.transform.position - Aircraft.position;
                // Horizontally the camera stays within that distance of the aircraft.
                Assert.True(Mathf.Sqrt(offset.x * offset.x + offset.z * offset.z) <= distance);
                // An x rotation of 90 degrees looks straight down.
                Near(90f, camera.transform.eulerAngles.x, 0.5f);
            }
        }

        // The third-person camera rides on the aircraft, above and behind it.
        [Fact]
        public void ThirdPersonButtonPutsTheCameraBehindTheAircraft()
        {
            using (App app = App.InDemo())
            {
                // The third-person button is pressed from track-up, not from the overview.
                app.Do("click 18 TrackUp Button", "wait 0.3", "click 19 Third Person Button", "wait 0.5");

                Camera camera = Cameras.CurrentCamera;
                Assert.Equal(camera_views.TRACKUP_TP, Cameras.CurrentView);
                Assert.Equal("TrackupTPCamera", camera.name);
                Assert.True(ThirdPersonButtonScript.IsThirdPerson);
                // Parenting to the aircraft makes the camera follow it. A local y above 0 and z
                // below 0 put it above and behind.
                Assert.Same(Aircraft, camera.transform.parent);
                Assert.True(camera.transform.localPosition.y > 0);
                Assert.True(camera.transform.localPosition.z < 0);
            }
        }

        // Back from track-up, the orthographic overview camera frames the plan at its default height.
        [Fact]
        public void OverviewButtonBringsBackTheOverviewCamera()
        {
            using (App app = App.InDemo())
            {
                app.Do("click 18 TrackUp Button", "wait 0.3", "click 17 Overview Button", "wait 0.3");

                Assert.Equal(camera_views.OVERVIEW, Cameras.CurrentView);
                Assert.False(ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode);
                Camera camera = Overview1;
                Assert.Same(camera, Cameras.CurrentCamera);
                Assert.True(camera.orthographic);
                Assert.Same(PlanObject, camera.transform.parent);
                float height = ConfigurationFilesLoader.FlyPlanLoader_Instance.DefaultCameraHeight;
                // The same default height sets both the orthographic size and the height above the
                // plan.
                Near(height, camera.orthographicSize);
                Near(PlanObject.position.y + height, camera.transform.position.y);
                Assert.Null(App.Find("TrackupCamera"));
            }
        }

        // The toolbar's zoom buttons and the view widget's commands change the overview camera's height.
        [Fact]
        public void ZoomButtonsChangeTheOverviewHeight()
        {
            using (App app = App.InDemo())
            {
                float start = Cameras.GetCameraDistance();
                app.Do("click 4 Zoom In Button", "wait 0.2");
                // Zoom In adds 10 units to the distance. Size and height move together.
                Near(start + 10, Cameras.GetCameraDistance());
                Near(start + 10, Overview1.orthographicSize);
                Near(PlanObject.position.y + start + 10, Overview1.transform.position.y);

                app.Do("click 3 Zoom Out Button", "wait 0.2");
                // Zoom Out keeps a quarter of the distance: 40 → 50 after Zoom In, then 12.5.
                float zoomedOut = start + 10 - (start + 10) * 0.75f;
                Near(zoomedOut, Cameras.GetCameraDistance());

                app.Do("click 5 Zoom Reset Button", "wait 0.2");
                Near(ConfigurationFilesLoader.FlyPlanLoader_Instance.DefaultCameraHeight, Cameras.GetCameraDistance());
                // A second reset goes back to the distance from before the first one.
                app.Do("click 5 Zoom Reset Button", "wait 0.2");
                Near(zoomedOut, Cameras.GetCameraDistance());

                // The view widget's command adds the same 10 units as the toolbar button.
                app.Do("call View Button Commands ViewButtonCommands.ZoomInCommand", "wait 0.2");
                Near(zoomedOut + 10, Cameras.GetCameraDistance());
            }
        }

        // Centre on the aircraft follows it; centre on the area puts the camera back over the plan's centre.
        [Fact]
        public void CentreButtonsPutTheCameraOnTheAircraftOrThePlan()
        {
            using (App app = App.InDemo())
            {
                app.Do("click 8 Center Airplane Button", "wait 0.5");
                Camera camera = Overview1;
                // The camera is parented to the aircraft, so it keeps following it.
                Assert.Same(Aircraft, camera.transform.parent);
                Near(Aircraft.position.x, camera.transform.position.x);
                Near(Aircraft.position.z, camera.transform.position.z);

                app.Do("click 7 Center Area Button", "wait 0.2");
                Vector3 centre = ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterPos;
                Assert.Same(PlanObject, camera.transform.parent);
                Near(centre.x, camera.transform.position.x);
                Near(centre.z, camera.transform.position.z);
            }
        }

        // A drag on the map moves the plan with the finger; a pinch zooms in.
        [Fact]
        public void DragPansAndPinchZoomsTheMap()
        {
            using (App app = App.InDemo())
            {
                Vector3 before = PlanObject.position;
                float distance = Cameras.GetCameraDistance();
                app.Do("drag Gestures 100 100 200 100", "wait 0.2");
                // The orthographic view is 2 × size high and size equals the distance. With 50
                // units and 1000 pixels that is 0.1 per pixel, so a 100-pixel drag moves the plan
                // 10 units along -x.
                float unitsPerPixel = 2 * distance / Screen.height;
                Near(before.x - 100 * unitsPerPixel, PlanObject.position.x, 0.02f);
                Near(before.z, PlanObject.position.z);

                app.Do("pinch 10", "wait 0.2");
                // A pinch of 10 leaves 90% of the distance.
                Near(distance * 0.9f, Cameras.GetCameraDistance());
            }
        }

        // The reset-existing button switches the taken photos off and on; the button shows it.
        [Fact]
        public void ResetExistingButtonTogglesTheTakenPhotos()
        {
            using (App app = App.InDemo())
            {
                UISprite background = App.Find("12 Reset Existing Button").GetComponent<ResetExistingButtonScript>().ButtonBackground;
                // Green shows that taken photos are reset; the panel's primary colour shows that
                // they are not.
                Assert.Equal(Color.green, background.color);

                app.Do("click 12 Reset Existing Button", "wait 0.2");
                Assert.False(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsResetExisting);
                Assert.Equal(ConfigurationFilesLoader.SnapShotButtonPanel_Instance.PrimaryButtonColor, background.color);

                app.Do("click 12 Reset Existing Button", "wait 0.2");
                Assert.True(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsResetExisting);
                Assert.Equal(Color.green, background.color);
            }
        }

        // The pick-run button shows and hides the list of the plan's runs.
        [Fact]
        public void PickRunButtonShowsTheListOfRuns()
        {
            using (App app = App.InDemo())
            {
                GameObject list = App.Find("13 Pick Run Button").GetComponent<SelectRunFromListButtonScript>().ListPanel;
                Assert.False(list.activeInHierarchy);

                app.Do("click 13 Pick Run Button", "wait 0.2");
                Assert.True(list.activeInHierarchy);
                // Labels of hidden rows are left out, so only the shown runs count, in their
                // order.
                string[] rows = list.GetComponentsInChildren<UILabel>().Where(l => l.gameObject.activeInHierarchy).Select(l => l.text).ToArray();
                Assert.Equal(new[] { "id:1,sId:1,lId:1,uId:1", "id:2,sId:1,lId:1,uId:2", "id:3,sId:1,lId:1,uId:3", "id:4,sId:1,lId:1,uId:4" }, rows);

                app.Do("click 13 Pick Run Button", "wait 0.2");
                Assert.False(list.activeInHierarchy);
            }
        }

        // The tools tab's strip list: the chosen strip's information, the camera on its middle.
        [Fact]
        public void ToolsTabShowsTheChosenStripsInformation()
        {
            using (App app = App.InDemo())
            {
                // The waits let the strip list appear before its first row is clicked.
                app.Do("click Tools Tab Button", "click Select Strip Button", "wait 0.8", "click StripListPanel/SelectStripLabelPrefab(Clone)", "wait 0.1");

                Assert.Equal("Strip#: 1\nPhoto Count: 5\nSingleshot: N\nLine Adjusted: N", App.Label("SelectStripInfoLabel"));
                // The camera is put over the flat midpoint of strip 1, the first strip.
                Vector3 middle = ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[0].GetFlatCurrentMidPoint();
                Near(middle.x, Overview1.transform.position.x);
                Near(middle.z, Overview1.transform.position.z);
                // With the tab open, the overview camera's viewport starts at 0.25 of the screen
                // height.
                Near(0.25f, Overview1.rect.y);
            }
        }

        // The demo camera shows the aircraft's 3D model instead of its top-down sprite, and back.
        [Fact]
        public void DemoCameraSwapsTheAircraftModelAndBack()
        {
            using (App app = App.InDemo())
            {
                AirplaneControllerScript aircraft = ConfigurationFilesLoader.AirplaneController_Instance;
                Assert.False(aircraft.Demo3DModel.activeSelf);

                app.Do("call Demo Manager DemoManagerScript.ToggleDemoCamera", "wait 0.2");
                Assert.Equal("Cesna", aircraft.Demo3DModel.name);
                Assert.True(aircraft.Demo3DModel.activeSelf);
                Assert.False(aircraft.AirplaneTopDownObject.GetComponent<SpriteRenderer>().enabled);

                app.Do("call Demo Manager DemoManagerScript.ToggleDemoCamera", "wait 0.2");
                Assert.False(aircraft.Demo3DModel.activeSelf);
                Assert.True(aircraft.AirplaneTopDownObject.GetComponent<SpriteRenderer>().enabled);
            }
        }

        // The airspace's labels keep their size on screen as the camera zooms; its options panel opens with the 2D toggle
        // (on) and the 3D scale slider, whose label the loader takes, and closes.
        [Fact]
        public void AirspaceLabelsFollowTheZoomAndItsOptionsPanelSetsTheDisplay()
        {
            using (App app = App.InDemo())
            {
                AirspacesLoader loader = ConfigurationFilesLoader.AirspaceLoader_Instance;
                Airspace airspace = loader.airspaces.Single();
                Assert.Equal("KDMO", airspace.icaoLabel.GetComponent<TextMesh>().text);
                float start = Cameras.GetCameraDistance(), scale = airspace.icaoLabel.transform.localScale.x;
                Assert.True(scale > 0);
                app.Do("click 4 Zoom In Button", "wait 0.2");
                // Label scale grows in proportion to the distance: a distance of 40 → 50 takes a
                // scale of 2 → 2.5, so the labels keep their size on screen.
                Near(scale * Cameras.GetCameraDistance() / start, airspace.icaoLabel.transform.localScale.x, 0.0001f);
                // Both labels must have exactly the same scale.
                Near(airspace.icaoLabel.transform.localScale.x, airspace.lowupperlimitLabel.transform.localScale.x, 0);

                app.Do("call Airspace Menu Panel AirspaceMenuPanelScript.ResetAirspaceOptionsPanel", "call Airspace 3D Scale Slider UISlider.set_value 0.5",
                    "call AirspaceLoader AirspacesLoader.Set3DAirspaceScale");
                // The loader takes the value from the label, so the label and Scale3D must match
                // exactly.
                Assert.Equal("0.0005", App.Label("ValueLabel"));
                Near(0.0005f, loader.Scale3D, 0);
                Renderer outline = airspace.AirspacePoints.vectorObject.GetComponent<Renderer>();
                Assert.True(outline.enabled);
                // The click turns the toggle off; the loader's call applies it and hides the 2D
                // outline.
                app.Do("click Reset 2D Airspaces Toggle", "call AirspaceLoader AirspacesLoader.ToggleAirspace2DDisplay");
                Assert.False(outline.enabled);
                app.Do("call Airspace Menu Panel AirspaceMenuPanelScript.HideAirspaceOptionsPanel");
                Assert.Null(App.Find("Airspace Menu"));
            }
        }

        // Beyond camera 1's range the second overview camera takes over.
        [Fact]
        public void ZoomingOutPastCameraOnesRangeHandsOverToCameraTwo()
        {
            using (App app = App.InDemo())
            {
                // Each large pinch zooms far out. After four, the distance ends at 100000, beyond
                // camera 1's range.
                app.Do("pinch -1000", "pinch -1000", "pinch -1000", "pinch -1000", "wait 0.2");

                Assert.Null(App.Find("Overview Camera 1"));
                GameObject second = App.Find("Overview Camera 2");
                Assert.NotNull(second);
                Assert.Same(second.GetComponent<Camera>(), Cameras.OverviewCamera);
                Near(100000, Cameras.GetCameraDistance());
            }
        }

        // For a second after a pinch a drag does not move the plan.
        [Fact]
        public void DragRightAfterAPinchLeavesThePlan()
        {
            using (App app = App.InDemo())
            {
                app.Do("pinch 1");
                Vector3 before = PlanObject.position;
                app.Do("drag Gestures 100 100 200 100", "wait 0.2");
                // A drag within a second of a pinch must leave the plan exactly where it was.
                Assert.Equal(before, PlanObject.position);

                app.Do("wait 1", "drag Gestures 100 100 200 100", "wait 0.2");
                // Once the second has passed, the same drag moves the plan more than a unit along
                // -x.
                Assert.True(PlanObject.position.x < before.x - 1);
            }
        }
    }
}
