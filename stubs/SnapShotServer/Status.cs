// Stand-in for the SnapSHOT camera-control server: the UDP status stream (one datagram of '\b'-separated "header|data" packets, twice a second).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using static System.FormattableString;

namespace SnapShotServer
{
    public partial class Server
    {
        double Seconds { get { return (DateTime.UtcNow - started).TotalSeconds; } }

        // The client binds RemoteSeverIp:RemoteSeverPort (loopback) and keeps only datagrams whose source address is
        // RemoteSeverIp, so the datagrams go there from that address and another port.
        void SendStatusLoop()
        {
            using (UdpClient udp = new UdpClient(new IPEndPoint(udpIp, 0)))
            {
                IPEndPoint client = new IPEndPoint(udpIp, udpPort);
                while (running)
                {
                    try
                    {
                        byte[] datagram = Encoding.UTF8.GetBytes(StatusDatagram());
                        udp.Send(datagram, datagram.Length, client);
                    }
                    catch (Exception) { }
                    Thread.Sleep(500);
                }
            }
        }

        // The whole state in one datagram: the client resets its run and panel state on each one.
        string StatusDatagram()
        {
            List<string> p = new List<string>();
            lock (state)
            {
                DateTime now = DateTime.UtcNow;
                double[] plane = state.PlaneAt(Seconds);
                int x = (int)Math.Round(plane[0]), y = (int)Math.Round(plane[1]), hdg = (int)Math.Round(plane[2]) % 360;
                Strip run = state.ReferenceStrip(plane);
                double[][] ends = state.RunEnds(run, plane);
                int alt = (int)Math.Round(run.Alt + 15 * Math.Sin(Seconds / 8));
                int runHdg = (int)Math.Round(State.Heading(ends[0], ends[1])) % 360;
                double xtk = state.CrossTrack(run, plane);
                double distKm = State.Dist(plane, ends[0]) / 1000;
                double ms = State.MetresPerSecond;
                int interval = (int)(State.PhotoSpacing / ms * 1000);
                int turnRadius = (int)(ms * ms / (9.81 * Math.Tan(25 * Math.PI / 180)));
                bool fired = state.Triggers.Count > 0 && (now - state.Triggers.Last().Time).TotalSeconds < 2;

                p.Add(Invariant($"ProjStatus|{state.Project},-1"));
                p.Add(Invariant($"plane|{x},{y},{hdg},{turnRadius},{alt},False,{State.SpeedKt},0,{State.MinIntervalMs},{interval}"));
                p.Add("Drift|3,-3,0");
                // Toolbar by Tb1 position: abort cursors exit teci overview mark preselect fotoindex pick-run sequence simulator
                // single trackup reduce enlarge restore.
                p.Add("tb1Enables|" + string.Join(",", Enumerable.Repeat("1", 16)));
                p.Add(Invariant($"tb1Values|0,0,0,{B(state.Gps)},0,{B(state.PhotoFlag)},{B(state.AutoSequence)},0,0,0,{B(state.Simulation)},0,0,0,0,0"));
                p.Add(Invariant($"SubFlight|{state.SubFlightCount}"));
                if (state.Selected != null)
                    p.Add(Invariant($"selRunType|{state.SelCount},{state.Selected.Run},{state.Selected.Sec},{state.Selected.Leg},0,{state.SelFirst},{state.SelLast},{state.SelOn}"));
                if (now < state.AbortedUntil)
                    p.Add(Invariant($"RunAborted|{state.AbortedRun}"));
                foreach (Trigger t in state.Triggers.Where(t => (now - t.Time).TotalSeconds < 3))
                    p.Add(Invariant($"trigger|{t.X},{t.Y},{(t.Flagged ? "True" : "False")},0,{t.Count}"));

                // Status panels, computed from the aircraft and the run it is on (or the selected run).
                p.Add(Invariant($"P01|0,{(int)run.Alt},GPS,{alt},GPS"));
                p.Add(Invariant($"P03|CAM 1,{(fired ? "FIRED" : "READY")},{state.TriggerCount},,,0,0,0,255,255,255"));
                p.Add(Invariant($"P05|{(int)Math.Round(State.Turn(runHdg, hdg))},0"));
                p.Add(Invariant($"P06|{hdg},{runHdg}"));
                p.Add(Invariant($"P07|{Math.Abs(xtk):0}m,{(xtk < 0 ? "L" : "R")}"));
                p.Add(Invariant($"P14|HDG,{hdg:000}"));
                p.Add(Invariant($"P19|HDG,{hdg:000},GS,{State.SpeedKt},ALT,{alt},DIST,{distKm:0.0}"));
                p.Add(fired ? "P20|FIRED,0,255,0" : "P20|READY,64,64,64");
                p.Add(Invariant($"P21|PH,{state.TriggerCount},INT,{interval / 1000.0:0.0},FLAG,{(state.PhotoFlag ? "True" : "False")},CAM,{(fired ? "FIRED" : "READY")}"));
                // The client shows the three texts run together.
                p.Add(Invariant($"P23|POS ,{x} ,{y}"));
                string small = Invariant($"MSL {alt},XTK {Math.Abs(xtk):0}");
                if (small != state.LastSmallPanel) { state.LastSmallPanel = small; state.SmallPanelCount++; }
                p.Add(Invariant($"P29|{state.SmallPanelCount},{small},0"));
                string top = state.Selected != null ? "RUN " + state.Selected.Run + " SELECTED" : "NO RUN SELECTED";
                p.Add("P32|" + top + "~255~255~255~0~0~128");
                p.Add(Invariant($"P50|{distKm:0.0},km"));
                if (state.CloseProjectPending)
                {
                    p.Add("CloseProject|1");
                    state.CloseProjectPending = false;
                }
            }
            return string.Join("\b", p);
        }

        static int B(bool b) { return b ? 1 : 0; }
    }
}
