using System;
using System.Linq;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using Xunit;

namespace MobileSnapSHOT.Tests
{
    /// <summary>Runs in the demo cockpit: select, fly, abort, flag photos, the simulator panel.</summary>
    public class DemoRunTests : IDisposable
    {
        // Strip 2 (z = -1.5) in the demo overview: a finger held just beside it, left of the centre.
        const string HoldNearLine2 = "press 600 310 1";

        static SnapShotInteraction Interaction { get { return ConfigurationFilesLoader.SnapShotInteraction_Instance; } }
        static AirplaneControllerScript Airplane { get { return ConfigurationFilesLoader.AirplaneController_Instance; } }
        static string EndOfRun { get { return ConfigurationFilesLoader.StatusPanel_Instance.EndOfRunLabel.text; } }

        [Fact]
        public void HoldingNearAStripSelectsItsLineAndEntersTheRun()
        {
            using (App app = App.InDemo())
            {
                // After 0.2 s the countdown shows one second left; 2.5 s more is past it.
                app.Do("click Run Select Button", HoldNearLine2, "wait 0.2");
                Assert.Equal("Line 2 will be selected in 1", App.Label("Message Label"));
                app.Do("wait 2.5");
                App.AssertRunEntered(2);
            }
        }

        [Fact]
        public void LeavingRunSelectionDuringTheCountdownSelectsNoLine()
        {
            using (App app = App.InDemo())
            {
                // A second click on Run Select during the countdown cancels the selection, so no
                // run and no track-up follow.
                app.Do("click Run Select Button", HoldNearLine2, "wait 0.2", "click Run Select Button", "wait 2.5");
                Assert.False(Interaction.IsRunStarted);
                Assert.False(ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode);
            }
        }

        [Fact]
        public void TheAircraftFliesTheLineFiresEachPhotoAndGoesBackToItsCircle()
        {
            using (App app = App.InDemo())
            {
                // Three seconds covers the countdown. In the run the circling waypoints are off.
                app.Do("click Run Select Button", HoldNearLine2, "wait 3");
                Assert.False(Airplane.GetComponent<WaypointsScript>().enabled);
                // Thirty seconds in all is enough to fly the whole strip and fire all five photos.
                app.Do("wait 27");
                Assert.Equal(5, ConfigurationFilesLoader.DemoManager_Instance.DemoRunCount);
                Assert.Equal("Line 2 completed\n\n5 photos fired out of 5 photos planned", EndOfRun);
                Assert.False(Interaction.IsRunStarted);
                Assert.True(Airplane.GetComponent<WaypointsScript>().enabled);
            }
        }

        [Fact]
        public void AbortEndsTheLineWithTheCountsAndGoesBackToTheOverview()
        {
            using (App app = App.InDemo())
            {
                // Aborting just after entering the line fires none of its five photos.
                app.Do("click Run Select Button", HoldNearLine2, "wait 3", "click Snap Shot Abort Line Button", "wait 0.5");
                Assert.Equal("Line 2 aborted\n\n0 photos fired out of 5 photos planned", EndOfRun);
                // The overview comes back only some seconds after the abort.
                app.Do("wait 3.5");
                Assert.False(Interaction.IsRunStarted);
                Assert.False(ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode);
                Assert.True(ConfigurationFilesLoader.Overview_Instance.enabled);
            }
        }

        [Fact]
        public void PhotosFiredAfterTheFlagButtonAreFlagged()
        {
            using (App app = App.InDemo())
            {
                // Flagging is switched on before the run, so every photo fired after it must be
                // flagged.
                app.Do("click 16 Photo Flagging Button");
                Assert.True(Interaction.IsFlag);
                Assert.True(ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("mark").toggled);
                app.Do("click Run Select Button", HoldNearLine2, "wait 7");
                // Assert.All passes on an empty list, so at least one photo must have been fired
                // for the flags to be checked.
                Assert.NotEmpty(ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions);
                Assert.All(ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions, p => Assert.True(p.flagged));
            }
        }

        [Fact]
        public void DraggingAStripsStartPointOntoItsSecondPhotoMakesThatPhotoItsFirst()
        {
            using (App app = App.InDemo())
            {
                // In the demo overview strip 2's start point (x -5.5) is at (445, 302), just above the photo row, and
                // its second photo (x -2.5) is at x 552.
                app.Do("click 9 Adjust Line Button", "drag Gestures 445 302 552 302", "wait 0.5");
                FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(2);
                // The first photo is dropped, leaving four displayed, 7 to 10.
                Assert.Equal(7, strip.displayedFirstPhotoIndex);
                Assert.Equal(10, strip.displayedLastPhotoIndex);
                // The start point ends at -3.0, not at -2.5 where the finger let go; the check is
                // to one decimal place.
                Assert.Equal(-3.0, strip.StartEndPoints.StartPoint.transform.position.x, 1);
            }
        }

        [Fact]
        public void TheSimulatorPanelSwitchesTheAircraftToFreeFlightTurnsItAndBackToItsCircle()
        {
            using (App app = App.InDemo())
            {
                app.Do("call Simulator Panel SimulatorPanelScript.ShowSimulatorPanel");
                // The autopilot's state is the panel's (static): first switch it on, whatever it was.
                if (!SimulatorControlButtonScript.AutoPilotStarted)
                    app.Do("click TOGGLE_AUTO_PILOT Button");
                // From "on", this click gives free flight, which turns off the circling waypoints.
                app.Do("click TOGGLE_AUTO_PILOT Button");
                Assert.False(Airplane.GetComponent<WaypointsScript>().enabled);
                float heading = Airplane.transform.eulerAngles.y;
                Vector3 from = Airplane.transform.position;
                app.Do("wait 1");
                Vector3 moved = Airplane.transform.position - from;
                // Under the stub's Vector3.Angle an aircraft that did not move also fails this
                // check, since a zero vector gives 90 degrees.
                Assert.True(Vector3.Angle(moved, Airplane.transform.forward) < 1, "flies straight ahead");
                app.Do("click RIGHT_ONE Button");
                // RIGHT_ONE adds 10 degrees. The modulo matches eulerAngles.y, which stays in 0 to
                // 360, so a heading of 355 becomes 5.
                Assert.Equal((heading + 10) % 360, Airplane.transform.eulerAngles.y, 1);
                app.Do("click TOGGLE_AUTO_PILOT Button");
                Assert.True(Airplane.GetComponent<WaypointsScript>().enabled);
            }
        }

        /// <summary>The run's state is the scripts' statics: a new app starts without a run or an adjusted line, as a new process would.</summary>
        public void Dispose()
        {
            // xUnit makes a new instance per test and disposes it afterwards, so these statics are
            // reset after every test.
            GlobalVariables.runInProgress = false;
            SnapShotInteraction.IsAbortLineFromServer = false;
            AirPlaneFlyer.IsComplete = false;
            // The adjust line's end points stay tappable (their flag is a static) until the button is pressed again.
            FlyPlanStrip.endPointCollidersEnabled = false;
        }
    }
}
