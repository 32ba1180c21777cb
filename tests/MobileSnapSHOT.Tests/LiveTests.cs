using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace MobileSnapSHOT.Tests
{
    /// <summary>
    /// The app at its title with the SnapSHOT server stand-in at hand (on the ports of the shipped configuration), run in
    /// a temporary working directory: the live cockpit writes Assets/Resources/Demo Flight Plan *.xml there.
    /// </summary>
    public sealed class Live : IDisposable
    {
        public readonly SnapShotServer.Server Server = new SnapShotServer.Server();
        public readonly App App;
        /// <summary>The scenes loaded since the app started, in order.</summary>
        public readonly List<string> Scenes = new List<string>();
        readonly string workDir, previousDir;
        bool serverRunning;

        Live()
        {
            previousDir = Directory.GetCurrentDirectory();
            workDir = Path.Combine(Path.GetTempPath(), "mss-live-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(workDir, "Assets", "Resources"));
            Directory.SetCurrentDirectory(workDir);
            SceneManager.sceneLoaded += Loaded;
            App = App.AtTitle();
        }

        void Loaded(Scene scene, LoadSceneMode mode) { lock (Scenes) Scenes.Add(scene.name); }

        public static Live AtTitle() { return new Live(); }

        /// <summary>The server running, the title's live button tapped and the cockpit loaded.</summary>
        public static Live InCockpit()
        {
            Live live = new Live();
            try
            {
                live.StartServer();
                live.App.Do("click Mobile SnapSHOT Button", "wait 7");
                Assert.Equal("SnapShotScene", SceneManager.GetActiveScene().name);
                return live;
            }
            catch
            {
                live.Dispose();
                throw;
            }
        }

        public void StartServer()
        {
            serverRunning = true;
            Server.Start(null, null);
        }

        public void Dispose()
        {
            // Unity destroys every object on quit: the sockets close and the file requester's thread ends.
            if (!App.Host.Done)
                App.Do("quit");
            Engine.RunFrame();
            App.Dispose();
            SceneManager.sceneLoaded -= Loaded;
            if (serverRunning)
                Server.Stop();
            Directory.SetCurrentDirectory(previousDir);
            try { Directory.Delete(workDir, true); } catch (IOException) { }
        }
    }

    public class LiveTests
    {
        static GameObject Named(string name, Func<GameObject, bool> where = null)
        {
            return UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(go => go.name == name && go.activeInHierarchy && (where == null || where(go)));
        }

        // The live button shows the waiting screen until the server's status arrives, then the progress and the cockpit.
        [Fact]
        public void LiveButtonWaitsForTheServerThenLoadsTheCockpit()
        {
            using (Live live = Live.AtTitle())
            {
                live.App.Do("click Mobile SnapSHOT Button", "wait 1");
                Assert.Equal("WaitingScene", SceneManager.GetActiveScene().name);
                Assert.StartsWith("Waiting for SnapSHOT server\n", App.Label("StatusLabel"));
                Assert.Null(App.Find("Progress Bar"));

                live.StartServer();
                live.App.Do("wait 1.2");
                Assert.Equal("WaitingScene", SceneManager.GetActiveScene().name);
                Assert.Contains(App.Label("StatusLabel"), new[] { "Establishing Connection", "Getting FlightPlan From Server" });
                Assert.InRange(App.Find("Progress Bar").GetComponent<UIProgressBar>().value, 0.01f, 0.9f);

                live.App.Do("wait 4");
                Assert.Equal("SnapShotScene", SceneManager.GetActiveScene().name);
            }
        }

        // The handshake and the file requests; the plan shows once the run sequence file arrives.
        [Fact]
        public void TheCockpitLoadsTheServersProjectAndShowsTheLivePlan()
        {
            using (Live live = Live.InCockpit())
            {
                IReadOnlyList<string> received = live.Server.ReceivedCommands;
                // The app version at the end is the title's version label once an auto-demo title has read it.
                Assert.StartsWith("Submit Client Build Info:1.4.2,1.4.0,1.4.999,", received[0]);
                Assert.Contains("Request Flight Plan File:", received);
                Assert.Contains("Request Run Sequence File:", received);

                // The strips (shown by the run sequence file), their photo ticks and numbers.
                GameObject strips = Named("Strips Parent");
                Assert.Equal(4, strips.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
                Assert.NotNull(Named("Photo id:20,legId:1,stripId:4"));
                Assert.NotNull(Named("Strip Number id:4,sectionId:1,legId:1,userId:4-End"));
                // The VORs at their positions: (x - centre) / 100.
                Vector3 bravo = Named("VOR BRAVO").transform.position;
                Assert.Equal(30f, bravo.x, 2);
                Assert.Equal(20f, bravo.z, 2);
                // The toolbar from Tb1 and tb1Values: the GPS button (teci) is toggled on.
                Assert.True(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive);
                Assert.True(Named("2 GPS Button").GetComponent<BoxCollider>().enabled);
                // The server's colour file sets the deviation outlines' colours (VB6 BBGGRR: 00FFFF is yellow).
                Assert.Equal(new Color32(255, 255, 0, 255), ConfigurationFilesLoader.CourseDeviationDisplayer_Instance.displayColor);
            }
        }

        // The aircraft follows the plane packets and the panels show the streamed status.
        [Fact]
        public void TheAircraftAndTheStatusFollowTheServersStream()
        {
            using (Live live = Live.InCockpit())
            {
                Transform aircraft = ConfigurationFilesLoader.AirplaneController_Instance.transform;
                Vector3 before = aircraft.position;
                live.App.Do("wait 1");
                Vector3 after = aircraft.position;
                // On the first strip (mid-meridian y 199550: z -4.5), flying east.
                Assert.Equal(-4.5f, after.z, 1);
                Assert.True(after.x > before.x + 0.3f, before + " -> " + after);

                Assert.Equal("GSPD: 120kt", App.Label("GSPDlabel"));
                Assert.Equal("NO RUN SELECTED", App.Label("TopStatusLabel"));
                Assert.Equal("READY", App.Label("PhotoLEDLabel"));
                Assert.Equal("CAM 1", App.Label("CameraLabel1"));
                Assert.Equal("090", App.Label("HeadingPanelLabel2"));
                // The navigation panel's entries come from the display-panel file, their values from P19.
                GameObject gs = Named("Navigation Status Info", go => go.transform.Find("Name").GetComponent<UILabel>().text == "GS");
                Assert.NotNull(gs);
                Assert.Equal("120", gs.transform.Find("Value").GetComponent<UILabel>().text);
            }
        }

        // While the server flies a run the waiting screen holds; when the run ends the cockpit loads.
        [Fact]
        public void WhileTheServerFliesARunTheWaitingScreenHolds()
        {
            using (Live live = Live.AtTitle())
            {
                live.StartServer();
                Assert.StartsWith("Status:Command Completed:", Command("Select Flyline:1,1,1,498900,199550"));
                live.App.Do("click Mobile SnapSHOT Button", "wait 1.5");
                Assert.Equal("WaitingScene", SceneManager.GetActiveScene().name);
                Assert.StartsWith("Please wait while run is in progress at server\n", App.Label("StatusLabel"));

                Command("Abort Flyline:");
                live.App.Do("wait 6");
                Assert.Equal("SnapShotScene", SceneManager.GetActiveScene().name);
            }
        }

        // The server's trackup packets for a selected run: the turn circles (shown outside the run's view), the
        // deviation outlines while the aircraft is established on the line, the off-track limit, the MSL profile and triangles.
        [Fact]
        public void ASelectedRunsTrackupShowsTheServersOverlaysWhileTheAircraftIsOnTheLine()
        {
            using (Live live = Live.InCockpit())
            {
                Assert.NotNull(Named("TurnRadius 1"));
                Assert.Equal("R 120/25", ConfigurationFilesLoader.TurnRadidus_Instance.radiusLabel1.GetComponent<TextMesh>().text);

                // Line 1, which the aircraft flies east 4 m right of it from the server's start.
                live.App.Do("click Run Select Button", "press 600 279 1", "wait 5");
                App.AssertRunEntered(1);
                string[] established = { "Cross Track Deviation", "Course Deviation", "Upcoming Photo Guide" };
                Assert.All(established, outline => Assert.NotNull(Named(outline)));
                // The guide stands at the next photo ahead of the aircraft; line 1's photos are 5 apart.
                float aircraft = ConfigurationFilesLoader.AirplaneController_Instance.transform.position.x;
                float guide = Named("Upcoming Photo Guide").GetComponent<MeshFilter>().mesh.vertices.Average(v => v.x);
                Assert.InRange(guide - aircraft, 0f, 5f);
                foreach (string outline in new[] { "Cross Track Deviation", "Course Deviation", "Left Altitude Deviation", "Right Altitude Deviation" })
                    Assert.True(Named(outline) != null && Named(outline).GetComponent<MeshFilter>().mesh.vertices.Length > 0, outline);
                // The strip (z -4.5, x -10 to 10) with half its 300 m width either side.
                OffTrackLimitDisplayer limit = ConfigurationFilesLoader.OffTrackLimitDisplayer_Instance;
                Vector3[] corners = { limit.corner1, limit.corner2, limit.corner3, limit.corner4 };
                Assert.Equal(new[] { -10f, 10f, 10f, -10f, -6f, -6f, -3f, -3f }, corners.Select(c => c.x).Concat(corners.Select(c => c.z)).Select(v => (float)Math.Round(v, 2)));
                Assert.NotNull(Named("Run Off Track Limit"));
                Assert.NotNull(Named("Side Profile Panel"));
                Assert.Equal(5, Named("Up Triangle Parent").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));

                // Past the line's end the aircraft turns away: no longer established.
                live.App.Do("wait 21");
                Assert.All(established, outline => Assert.Null(Named(outline)));
            }
        }

        // The server's end-of-run panel after an abort, closed again when the server empties it; the triangles go.
        [Fact]
        public void AnAbortedRunShowsTheServersEndOfRunPanelUntilTheServerClosesIt()
        {
            using (Live live = Live.InCockpit())
            {
                live.App.Do("click Run Select Button", "press 600 279 1", "wait 3", "click 6 Trigger Camera Button", "wait 1", "click Snap Shot Abort Line Button", "wait 1");
                Assert.Equal("Line 1 aborted\n\n1 photos fired out of 5 photos planned", App.Label("EndOfRunLabel"));
                live.App.Do("wait 4");
                Assert.Equal("", App.Label("EndOfRunLabel"));
                Assert.False(ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode);
                Assert.Equal(0, Named("Up Triangle Parent").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            }
        }

        // What another client of the server (its operator's console) sends on the interaction channel.
        static string Command(string command)
        {
            string ip = "";
            int port = -1;
            NetworkConfigurations.RetrieveSettings("TcpInteraction", ref ip, ref port);
            using (TcpClient client = new TcpClient(ip, port))
            {
                NetworkStream stream = client.GetStream();
                byte[] request = Encoding.ASCII.GetBytes(command);
                stream.Write(request, 0, request.Length);
                byte[] reply = new byte[256];
                return Encoding.UTF8.GetString(reply, 0, stream.Read(reply, 0, reply.Length));
            }
        }

        // The server closing the project sends the client back to the waiting screen, which reconnects.
        [Fact]
        public void ClosingTheProjectGoesBackToTheWaitingScreenAndReconnects()
        {
            using (Live live = Live.InCockpit())
            {
                int commands = live.Server.ReceivedCommands.Count;
                live.Server.CloseProject();
                live.App.Do("wait 1");
                Assert.Equal("WaitingScene", SceneManager.GetActiveScene().name);
                live.App.Do("wait 5");
                Assert.Equal(new[] { "WaitingScene", "SnapShotScene", "WaitingScene", "SnapShotScene" }, live.Scenes.SkipWhile(s => s != "WaitingScene").ToArray());
                Assert.Contains("Request Flight Plan File:", live.Server.ReceivedCommands.Skip(commands));
            }
        }
    }
}
