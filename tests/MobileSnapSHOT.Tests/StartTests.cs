/*
 * Checks the start-up path from splash to title to the demo cockpit, and what the demo loads. The
 * load checks compare counts read from the demo resources with the objects built from them: strips
 * per "<Run>", ticks per non-blank photo line, and points per "<mmXY>". The aircraft is stepped
 * frame by frame to show it keeps moving within its circle. Other tests check the console stays
 * free of "Error:" lines, that auto-demo starts by itself, and that Exit ends the host.
 */
using System;
using System.IO;
using System.Linq;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace MobileSnapSHOT.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashGivesWayToTheTitleWithItsButtons()
        {
            using (App app = new App())
            {
                Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
                // The splash lasts under 3.5 seconds; later tests use the same wait to reach the
                // title.
                app.Do("wait 3.5");
                Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
                Assert.NotNull(App.Find("Demo Button"));
                Assert.NotNull(App.Find("Exit Button"));
                // The "loading" label shows only once the demo is chosen.
                SnapSHOTScreenScript title = App.Find("Title Screen Object").GetComponent<SnapSHOTScreenScript>();
                Assert.False(title.DemoLoadLabel.activeSelf);
                Assert.True(title.TitleButtonPanel.activeSelf);
            }
        }

        [Fact]
        public void DemoLoadsTheDemoPlanAndTheAircraftCircles()
        {
            using (App app = App.InDemo())
            {
                Assert.Equal("DemoSnapSHOTScene", SceneManager.GetActiveScene().name);
                Assert.Equal("Demo Mode", App.Label("TopStatusLabel"));

                // One strip per run of the plan, one tick per photo position.
                string strips = Resource("Demo Flight Plan Strips");
                string photos = Resource("Demo Flight Plan Photos");
                SubFlightPlan leg = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1;
                // Counting "<Run>" occurrences: a text with two runs yields two children under
                // "Strips Parent".
                Assert.Equal(Count(strips, "<Run>"), leg.parentStripsGameObject.transform.Find("Strips Parent").childCount);
                // Blank or whitespace-only lines are not counted, so a trailing newline adds no
                // tick.
                Assert.Equal(photos.Split('\n').Count(l => l.Trim().Length > 0), leg.parentPlannedPhotosGameObject.transform.childCount);

                // The airspace: its outline through its points, its ICAO and limits labels.
                string airspaces = Resource("Demo Flight Plan Airspaces");
                Airspace airspace = ConfigurationFilesLoader.AirspaceLoader_Instance.airspaces.Single();
                Assert.Equal(Count(airspaces, "<mmXY>"), airspace.AirspacePoints.points3.Length);
                Assert.True(airspace.AirspacePoints.vectorObject.activeInHierarchy);
                Assert.Equal("KDMO", airspace.icaoLabel.GetComponent<TextMesh>().text);
                // Only checks that the limits label is not empty; its exact text is not fixed
                // here.
                Assert.NotEqual("", airspace.lowupperlimitLabel.GetComponent<TextMesh>().text);

                // The GIS line, kept for the background display.
                string gis = Resource("Demo Flight Plan GIS");
                Assert.Equal(Count(gis, "<mmXY>"), ConfigurationFilesLoader.BackgroundLoader_Instance.lines.Single().positions.Count);

                // The aircraft moves every frame, round the circle of waypoints about the plan's centre.
                Transform aircraft = ConfigurationFilesLoader.AirplaneController_Instance.transform;
                Vector3 centre = ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterPos;
                float radius = ConfigurationFilesLoader.DemoManager_Instance.DemoWPDistance;
                // Ten single frames: the position must change on each one.
                for (int frame = 0; frame < 10; frame++)
                {
                    Vector3 before = aircraft.position;
                    Engine.RunFrame();
                    Assert.NotEqual(before, aircraft.position);
                    Vector3 flat = aircraft.position - centre;
                    // Height is dropped so only the horizontal distance from the plan's centre is
                    // measured. One unit of slack above the waypoint distance is allowed.
                    flat.y = 0;
                    Assert.True(flat.magnitude <= radius + 1f, "off the circle: " + flat.magnitude);
                }
            }
        }

        [Fact]
        public void TheDemoCockpitRunsWithoutErrors()
        {
            using (App app = App.InDemo())
            {
                // Console output is captured for one second of running and then searched for
                // "Error:".
                TextWriter console = Console.Out;
                StringWriter printed = new StringWriter();
                Console.SetOut(printed);
                try
                {
                    app.Do("wait 1");
                }
                finally
                {
                    // Restored in finally so a throwing Do does not leave later tests writing into
                    // this StringWriter.
                    Console.SetOut(console);
                }
                Assert.DoesNotContain("Error:", printed.ToString());
            }
        }

        [Fact]
        public void AutoDemoTitleReadsTheVersionAndStartsTheDemo()
        {
            using (App app = new App(autoDemo: true))
            {
                // No click is made: after four seconds the autoDemo start must already be in the
                // demo scene.
                app.Do("wait 4");
                Assert.Equal("v1.5.5h", BuildRequirement.appBuildVersion);
                Assert.Equal("DemoSnapSHOTScene", SceneManager.GetActiveScene().name);
                Assert.Equal("Demo Mode", App.Label("TopStatusLabel"));
            }
        }

        [Fact]
        public void ExitFromTheTitleEndsTheProgram()
        {
            using (App app = App.AtTitle())
            {
                app.Do("click Exit Button");
                // The host's Done flag shows the program asked to end.
                Assert.True(app.Host.Done);
            }
        }

        static string Resource(string name)
        {
            // Throws if the resource is missing, because Resources.Load then gives null and .text
            // is read from it.
            return ((TextAsset)Resources.Load(name)).text;
        }

        static int Count(string text, string tag)
        {
            // Splitting on the tag gives one more piece than there are tags: "a<Run>b<Run>c"
            // splits into 3 pieces, which counts 2. Matches do not overlap.
            return text.Split(new[] { tag }, StringSplitOptions.None).Length - 1;
        }
    }
}
