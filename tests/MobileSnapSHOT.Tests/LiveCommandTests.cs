using System;
using System.Linq;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace MobileSnapSHOT.Tests
{
    /// <summary>The live cockpit's commands: what the server stand-in receives and what the client then shows.</summary>
    public class LiveCommandTests : IDisposable
    {
        // Strip 2 (z = -1.5) in the live overview: a finger held just beside it, left of the centre.
        const string HoldNearLine2 = "press 600 310 1";
        // Line 2's (red) sequence number on the map.
        const string SeqNumber2 = "Strip id:2,sectionId:1,legId:1,userId:2-Seq Number";

        static SnapShotInteraction Interaction { get { return ConfigurationFilesLoader.SnapShotInteraction_Instance; } }
        static FlyPlanLoader Plan { get { return ConfigurationFilesLoader.FlyPlanLoader_Instance; } }
        static ToolBar1 Toolbar { get { return ConfigurationFilesLoader.ToolBar_Instance; } }

        static UILabel GpsLabel { get { return App.Find("2 GPS Button").GetComponent<GPSButtonScript>().ButtonLabel; } }

        static int Count(Live live, string command)
        {
            return live.Server.ReceivedCommands.Count(c => c == command);
        }

        // The held line is sent to the server; its run (selRunType) enters the track-up view.
        [Fact]
        public void ASelectedLineIsSentAndTheServersRunEntersTheTrackup()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click Run Select Button", HoldNearLine2, "wait 3");
                // The nearer displayed end of line 2: its first photo, in mid-meridian metres.
                Assert.Contains("Select Flyline:2,1,1,499000,199850", live.Server.ReceivedCommands);
                App.AssertRunEntered(2);
            }
        }

        // The trigger button sends the command; the server's trigger packet adds the photo where the aircraft is.
        [Fact]
        public void TheTriggerButtonFiresAPhotoAtTheAircraft()
        {
            using (Live live = Live.InCockpit())
            {
                int photos = Plan.photoUpdatePositions.Count;
                live.App.Do("click 6 Trigger Camera Button", "wait 1");
                Assert.Equal(1, Count(live, "Trigger Camera:"));
                Assert.Equal(photos + 1, Plan.photoUpdatePositions.Count);
                FlightPlanPhotoPosition photo = Plan.photoUpdatePositions.Last();
                Vector3 aircraft = ConfigurationFilesLoader.AirplaneController_Instance.transform.position;
                Assert.Equal(-4.5f, photo.position.z, 1);
                Assert.InRange(aircraft.x - photo.position.x, 0f, 1.5f);
                Assert.False(photo.flagged);
            }
        }

        // One tap on abort sends the command on press, release and click; the server ends the run.
        [Fact]
        public void AbortSendsThreeCommandsAndTheServerEndsTheRun()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click Run Select Button", HoldNearLine2, "wait 3");
                Assert.True(Interaction.IsRunStarted);
                live.App.Do("click Snap Shot Abort Line Button", "wait 1.5");
                Assert.Equal(3, Count(live, "Abort Flyline:"));
                Assert.False(Interaction.IsRunStarted);
                Assert.False(GlobalVariables.runInProgress);
                Assert.False(ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode);
                Assert.False(App.Find("Snap Shot Abort Line Button").transform.Find("Label").gameObject.activeInHierarchy);
            }
        }

        // Dragging a strip's start point onto its second photo asks the server to move it; the server's new run
        // sequence file moves the strip's start there.
        [Fact]
        public void DraggingAStartPointAsksTheServerWhoseSequenceFileMovesIt()
        {
            using (Live live = Live.InCockpit())
            {
                // The overview camera comes after the loading screen's three seconds. Strip 2's start point (x -11) is then
                // at (442, 333), its second photo (x -5, index 7) at (550, 333).
                live.App.Do("wait 1.5", "click 9 Adjust Line Button", "drag Gestures 442 333 550 333", "wait 1.5");
                Assert.Equal(1, Count(live, "Adjust Flyline By Index:2,1,1,6,7"));
                Assert.Equal(2, Count(live, "Request Run Sequence File:"));
                FlyPlanStrip strip = Plan.GetStripByID(2);
                Assert.Equal(7, strip.displayedFirstPhotoIndex);
                Assert.Equal(10, strip.displayedLastPhotoIndex);
                Assert.Equal(-6.0, strip.StartEndPoints.StartPoint.transform.position.x, 1);
            }
        }

        // Preselect asks the server for a sequence; the run sequence file it serves numbers the strips.
        [Fact]
        public void PreselectNumbersTheStripsFromTheServersSequence()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click 10 Preselect Button", "wait 1.5");
                Assert.Equal(1, Count(live, "Auto Sequence Run:"));
                Assert.Equal(new[] { 1, 2, 3, 4 }, Plan.strips.Select(s => s.sequenceNumber).ToArray());
                Assert.Equal("2", App.Find(SeqNumber2).GetComponent<TextMesh>().text);
                Assert.True(Interaction.IsPreselectActive);
                Assert.True(Toolbar.GetButtonByName("preselect").toggled);
            }
        }

        // The sequence button shows the instructions and clears the numbers; a tap on a strip adds it, numbered, with the
        // photo at its nearer end (a tap beside the strips adds nothing); tapped again the button sends the picked sequence,
        // and the server's run sequence file numbers those strips.
        [Fact]
        public void PickSequenceShowsTheInstructionsThenSendsTheTappedStrips()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click 10 Preselect Button", "wait 1.5", "click 11 Sequence Button", "wait 0.2");
                Assert.True(Interaction.IsPickSequence);
                Assert.Equal("Pick-Sequence Instructions", ToolTipManager.Instance.ToolTipTitle.text);
                Assert.All(Plan.strips, s => Assert.Equal(0, s.sequenceNumber));
                Assert.Null(App.Find(SeqNumber2));

                // Strips run from x -11 to 11 (screen x 442 to 838); line 1 is at screen y 279, line 3 at 387.
                live.App.Do("tap 640 360", "tap 460 387", "tap 820 279");
                Assert.False(ToolTipManager.Instance.ToolTipPanel.GetComponent<BoxCollider>().enabled);
                live.App.Do("click 11 Sequence Button", "wait 1.5");
                Assert.False(Interaction.IsPickSequence);
                Assert.Equal(new[] { "Manual Sequence Run:1,1,1,2,5;3,1,1,1,11;" }, live.Server.ReceivedCommands.Where(c => c.StartsWith("Manual Sequence Run:")).ToArray());
                Assert.Equal(new[] { 2, 0, 1, 0 }, Plan.strips.Select(s => s.sequenceNumber).ToArray());
                Assert.True(Interaction.IsPreselectActive);
            }
        }

        // A tap on the map sends the waypoint marker to the server; with the VOR waypoint display on, the server's texts
        // file shows the "Waypoint" triangle there with the text to the nearest VOR. A second tap moves them; one request a tap.
        [Fact]
        public void ATapOnTheMapMovesTheWaypointMarker()
        {
            using (Live live = Live.InCockpit())
            {
                Transform texts = ConfigurationFilesLoader.VorWaypointTexts_Instance.transform;
                // After the loading screen's three seconds, the overview camera: x = (700 - 640) / 18, z = (300 - 360) / 18.
                live.App.Do("call Display Option Commands DisplayOptionCommands.ToggleVorWaypoint", "wait 1.5", "tap 700 300", "wait 1.5");
                Assert.Equal(1, Count(live, "Move Waypoint Marker:500333,199666"));
                Assert.True(texts.Find("Waypoint").gameObject.activeInHierarchy && texts.Find("Text to Nearest VOR").gameObject.activeInHierarchy);
                Vector3 triangle = texts.Find("Waypoint").position;
                Assert.Equal(3.33f, triangle.x, 1);
                Assert.Equal(-3.33f, triangle.z, 1);
                // VOR BRAVO (503000,202000) is north-east of the marker.
                Assert.Equal("BRAVO 049 deg 3.5 km", texts.Find("Text to Nearest VOR").GetComponent<TextMesh>().text);

                live.App.Do("tap 580 420", "wait 1.5");
                triangle = texts.Find("Waypoint").position;
                Assert.Equal(-3.33f, triangle.x, 1);
                Assert.Equal(3.33f, triangle.z, 1);
                Assert.Equal("ALPHA 229 deg 3.5 km", texts.Find("Text to Nearest VOR").GetComponent<TextMesh>().text);
                Assert.Equal(2, Count(live, "Request VOR Texts File:"));
            }
        }

        // The photos taken in earlier sessions get hidden markers; the reset-existing button shows and hides them.
        [Fact]
        public void ResetExistingShowsAndHidesThePhotosTakenBefore()
        {
            using (Live live = Live.InCockpit())
            {
                Renderer[] taken = Plan.parentTakenPhotosGameObject.GetComponentsInChildren<Renderer>().Where(r => r.name == "Taken ").ToArray();
                Assert.Equal(new[] { -10f, -5f, 0f, 5f, 10f }, taken.Select(r => r.transform.position.x).ToArray());
                Assert.All(taken, r => Assert.False(r.enabled));
                live.App.Do("click 12 Reset Existing Button", "click 12 Reset Existing Button");
                Assert.All(taken, r => Assert.True(r.enabled));
                live.App.Do("click 12 Reset Existing Button");
                Assert.All(taken, r => Assert.False(r.enabled));
            }
        }

        // Flagging asks the server, which answers the new state; photos fired afterwards are flagged.
        [Fact]
        public void PhotoFlaggingFollowsTheServerAndFlagsTheNextPhoto()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click 16 Photo Flagging Button", "wait 1");
                Assert.Equal(1, Count(live, "Set Photo Flagging:"));
                Assert.True(Interaction.IsFlag);
                Assert.True(Toolbar.GetButtonByName("mark").toggled);
                live.App.Do("click 6 Trigger Camera Button", "wait 1");
                Assert.True(Plan.photoUpdatePositions.Last().flagged);

                live.App.Do("click 16 Photo Flagging Button", "wait 1");
                Assert.False(Interaction.IsFlag);
                Assert.False(Toolbar.GetButtonByName("mark").toggled);
            }
        }

        // The GPS button toggles the server's GPS; its toolbar state hides the aircraft and whitens the label.
        [Fact]
        public void GpsFollowsTheServersToolbarState()
        {
            using (Live live = Live.InCockpit())
            {
                Assert.True(Interaction.IsGPSActive);
                live.App.Do("click 2 GPS Button", "wait 1");
                Assert.Equal(1, Count(live, "Toggle GPS:"));
                Assert.False(Toolbar.GetButtonByName("teci").toggled);
                Assert.False(Interaction.IsGPSActive);
                Assert.Equal(Color.white, GpsLabel.color);

                live.App.Do("click 2 GPS Button", "wait 1");
                Assert.True(Interaction.IsGPSActive);
                Assert.Equal(Color.black, GpsLabel.color);
            }
        }

        // The simulation button starts the server's simulation once; tapped again it only switches off locally.
        [Fact]
        public void TheSimulationButtonStartsTheServersSimulation()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click 14 Simulation Button", "wait 1");
                Assert.Equal(1, Count(live, "Start Simulation:"));
                Assert.True(Interaction.IsSimulationActive);
                Assert.True(Toolbar.GetButtonByName("simulator").toggled);

                live.App.Do("click 14 Simulation Button", "wait 0.2");
                Assert.False(Interaction.IsSimulationActive);
                Assert.Equal(1, Count(live, "Start Simulation:"));

                // The simulator panel (its Sim: commands) is the demo's: live it is switched off at once.
                live.App.Do("call Simulator Panel SimulatorPanelScript.ShowSimulatorPanel");
                Assert.False(ConfigurationFilesLoader.SimulatorPanel_Instance.simulatorPanel.activeSelf);
            }
        }

        // Each leg and photography command of the sub flight plan panels.
        [Fact]
        public void EachLegAndPhotographyCommandIsSent()
        {
            using (Live live = Live.InCockpit())
            {
                string[] methods =
                {
                    "SendShowBlueLegCommand", "SendShowRedLegCommand", "SendShowBlackLegCommand", "SendShowAllLegsCommand",
                    "SendResetBlueLegCommand", "SendResetRedLegCommand", "SendResetBlackLegCommand", "SendResetDefaultLegsCommand",
                    "SendBringToFrontBlueLegCommand", "SendBringToFrontRedLegCommand", "SendBringToFrontBlackLegCommand", "SendBringToFrontAllLegsCommand",
                    "SendSaveSuspendPhotographyCommand", "SendResetSuspendPhotographyCommand", "SendSaveSkipEverySecondPhoto", "SendResetSkipEverySecondPhoto",
                };
                int before = live.Server.ReceivedCommands.Count;
                foreach (string method in methods)
                    live.App.Do("call Sub Flight Plan Commands SubFlightPlanCommands." + method);
                // Leg 1 is shown (so the button hides it), legs 2 and 3 are not; "all to front" sends the default-legs reset.
                Assert.Equal(new[]
                {
                    "Show Legs:1,False", "Show Legs:2,True", "Show Legs:3,True", "Show All Legs:",
                    "Reset Legs:1", "Reset Legs:2", "Reset Legs:3", "Reset Default Blue Legs:",
                    "Bring Legs to Front:1", "Bring Legs to Front:2", "Bring Legs to Front:3", "Reset Default Blue Legs:",
                    "Save suspend photograpy:", "Reset suspend photograpy:", "Save skip photo:", "Reset skip photo:",
                }, live.Server.ReceivedCommands.Skip(before).Where(c => !c.StartsWith("Request ")).ToArray());
            }
        }

        // Ferry mode lists the server's ferry plans; choosing another and confirming opens it, and the
        // server's project change takes the client back through the waiting screen.
        [Fact]
        public void FerryModeOpensAnotherPlanAndTheClientReloads()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click 15 Ferry Mode Button", "wait 0.5");
                Assert.True(ConfigurationFilesLoader.FerryPlanLoader_Instance.IsFerryMode);
                Assert.Equal(new[] { "1. Block A", "2. Block B" },
                    ConfigurationFilesLoader.FerryPlanLoader_Instance.parent2DLabels.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray());

                live.App.Do("click \"2. Block B\"", "wait 0.2");
                // Leaving ferry mode with another plan chosen hides its load confirmation.
                Transform ok = ConfigurationFilesLoader.FerryPlanLoader_Instance.FerryLoadPanel.transform.Find("OK Button");
                Assert.True(ok.gameObject.activeInHierarchy);
                live.App.Do("click 15 Ferry Mode Button", "wait 0.5");
                Assert.False(ok.gameObject.activeInHierarchy);
                live.App.Do("click 15 Ferry Mode Button", "wait 0.5", "click \"2. Block B\"", "wait 0.2");
                Assert.Equal("Load \"2. Block B\"?", App.Label("Ferry Plan Label"));
                live.App.Do("click Ferry Plan Load Panel/OK Button", "wait 1");
                Assert.Contains("Open a Flight Plan:Sample,1,Block B,2", live.Server.ReceivedCommands);
                Assert.Equal("WaitingScene", SceneManager.GetActiveScene().name);
                live.App.Do("wait 5");
                Assert.Equal("SnapShotScene", SceneManager.GetActiveScene().name);
            }
        }

        // Exit asks for confirmation; OK logs off from the server and ends the program.
        [Fact]
        public void ExitLogsOffAndEndsTheProgram()
        {
            using (Live live = Live.InCockpit())
            {
                Transform confirm = ConfigurationFilesLoader.SnapShotStaticPanel_Instance.ExitConfirmPanel.transform;
                // Cancel only hides the confirmation.
                live.App.Do("click 1 Exit Button");
                Assert.True(confirm.Find("OK Button").gameObject.activeInHierarchy);
                live.App.Do("click ExitConfirmPanel/Cancel Button");
                Assert.False(confirm.Find("OK Button").gameObject.activeInHierarchy);
                Assert.Equal(0, Count(live, "Client Log Off:"));
                Assert.False(live.App.Host.Done);

                live.App.Do("click 1 Exit Button", "click ExitConfirmPanel/OK Button");
                Assert.Equal(1, Count(live, "Client Log Off:"));
                Assert.True(live.App.Host.Done);
            }
        }

        // Run selection needs the GPS: with the server's GPS off, a held line is not sent.
        [Fact]
        public void NoLineIsSelectedWhileTheGpsIsOff()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click 2 GPS Button", "wait 1", "click Run Select Button", HoldNearLine2, "wait 3");
                Assert.False(Interaction.IsGPSActive);
                Assert.DoesNotContain(live.Server.ReceivedCommands, c => c.StartsWith("Select Flyline:"));
                Assert.False(Interaction.IsRunStarted);
            }
        }

        // The server's abort is taken once per run: the next selection (a new selRunType count) enters its run again.
        [Fact]
        public void AfterAnAbortTheNextSelectionEntersItsRun()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click Run Select Button", HoldNearLine2, "wait 3", "click Snap Shot Abort Line Button", "wait 1.5");
                Assert.False(Interaction.IsRunStarted);
                live.App.Do("click Run Select Button", HoldNearLine2, "wait 3");
                Assert.Equal(2, Count(live, "Select Flyline:2,1,1,499000,199850"));
                Assert.True(Interaction.IsRunStarted);
                Assert.True(ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode);
            }
        }

        /// <summary>The run's state is the scripts' statics: a new app starts without a run or an adjusted line, as a new process would.</summary>
        public void Dispose()
        {
            GlobalVariables.runInProgress = false;
            SnapShotInteraction.IsAbortLineFromServer = false;
            // The adjust line's end points stay tappable (their flag is a static) until the button is pressed again.
            FlyPlanStrip.endPointCollidersEnabled = false;
        }
    }
}
