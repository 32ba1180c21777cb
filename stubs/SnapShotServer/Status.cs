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
                int bank = 25, turnRadius = (int)(ms * ms / (9.81 * Math.Tan(bank * Math.PI / 180))), drift = 3, wca = -3;
                bool fired = state.Triggers.Count > 0 && (now - state.Triggers.Last().Time).TotalSeconds < 2;

                p.Add(Invariant($"ProjStatus|{state.Project},-1"));
                p.Add(Invariant($"plane|{x},{y},{hdg},{turnRadius},{alt},True,{State.SpeedKt},0,{State.MinIntervalMs},{interval}"));
                p.Add(Invariant($"Drift|{drift},{wca},0"));
                // Toolbar by Tb1 position: abort cursors exit teci overview mark preselect fotoindex pick-run sequence simulator
                // single trackup reduce enlarge restore.
                p.Add("tb1Enables|" + string.Join(",", Enumerable.Repeat("1", 16)));
                p.Add(Invariant($"tb1Values|0,0,0,{B(state.Gps)},0,{B(state.PhotoFlag)},{B(state.AutoSequence)},0,0,0,{B(state.Simulation)},0,0,0,0,0"));
                p.Add(Invariant($"SubFlight|{state.SubFlightCount}"));
                if (state.VorCount > 0)
                    p.Add(Invariant($"VOR|{state.VorCount}"));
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
                p.Add(Counted("P29", small) + ",0");
                string top = state.Selected != null ? "RUN " + state.Selected.Run + " SELECTED" : "NO RUN SELECTED";
                p.Add("P32|" + top + "~255~255~255~0~0~128");
                p.Add(Invariant($"P50|{distKm:0.0},km"));
                p.Add(Invariant($"P02|MOUNT ACTIVATED\nWCA {wca},DRIFT {drift},0,128,0,255,255,255"));
                p.Add("P11|" + (now < state.AbortedUntil ? state.AbortedEndOfRun : "~") + "~0~0~0~255~255~0~");
                // The turn circles either side of the aircraft: the aircraft, the circles' far points, their centres.
                double hr = plane[2] * Math.PI / 180;
                p.Add(Invariant($"P51|{State.SpeedKt},{bank},") + Points(new[] { 0, 2, -2, 1, -1 }.Select(k => new[] { plane[0] + Math.Cos(hr) * turnRadius * k, plane[1] - Math.Sin(hr) * turnRadius * k })));

                // The trackup overlays: all outlines shown, photo MSL in use; established on the selected run within half its
                // strip width and 30 degrees of its heading; the run's outline, the photo footprint and the approach markers.
                bool established = state.Selected != null && Math.Abs(xtk) <= run.Width / 2 && Math.Abs(State.Turn(runHdg, hdg)) <= 30;
                p.Add(Counted("MHide", "00"));
                p.Add(Counted("Bool", established ? "001" : "000"));
                p.Add(Counted("ConfNav", "10,3,2,5"));
                if (state.Selected != null)
                {
                    double len = State.Dist(ends[0], ends[1]);
                    double[] u = { (ends[1][0] - ends[0][0]) / len, (ends[1][1] - ends[0][1]) / len }, f = { Math.Sin(hr) * run.Base / 2, Math.Cos(hr) * run.Base / 2 };
                    double along = (plane[0] - ends[0][0]) * u[0] + (plane[1] - ends[0][1]) * u[1];
                    string outline = Points(Corners(ends[0], ends[1], run.Width / 2));
                    p.Add(Counted("RunOffTrk", outline));
                    p.Add("P52|" + outline);
                    p.Add("P53|" + Points(Corners(new[] { plane[0] - f[0], plane[1] - f[1] }, new[] { plane[0] + f[0], plane[1] + f[1] }, run.Width / 2)) + ",w");
                    p.Add("P54|" + Points(new[] { 1, 2, 3 }.Select(k => new[] { ends[0][0] - u[0] * 1000 * k, ends[0][1] - u[1] * 1000 * k })));
                    p.Add("Pos Status|" + (established && along >= 0 && along <= len ? 5 : established && along >= -2000 && along < 0 ? 4 : 3));
                }
                if (state.CloseProjectPending)
                {
                    p.Add("CloseProject|1");
                    state.CloseProjectPending = false;
                }
            }
            return string.Join("\b", p);
        }

        static int B(bool b) { return b ? 1 : 0; }

        // A packet with an update count: it starts at 1 and steps each time the content changes.
        string Counted(string header, string content)
        {
            string last;
            int count;
            if (!state.Counted.TryGetValue(header, out last) || last != content)
            {
                state.Counted[header] = content;
                state.Counts[header] = state.Counts.TryGetValue(header, out count) ? count + 1 : 1;
            }
            return Invariant($"{header}|{state.Counts[header]},{content}");
        }

        // The rectangle along a to b, half wide either side, in perimeter order.
        static double[][] Corners(double[] a, double[] b, double half)
        {
            double len = State.Dist(a, b), nx = (b[1] - a[1]) / len * half, ny = -(b[0] - a[0]) / len * half;
            return new[] { new[] { a[0] + nx, a[1] + ny }, new[] { b[0] + nx, b[1] + ny }, new[] { b[0] - nx, b[1] - ny }, new[] { a[0] - nx, a[1] - ny } };
        }

        static string Points(IEnumerable<double[]> points)
        {
            return string.Join(",", points.Select(q => Invariant($"{Math.Round(q[0])},{Math.Round(q[1])}")));
        }
    }
}
