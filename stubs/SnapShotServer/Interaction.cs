// Stand-in for the SnapSHOT camera-control server: the TCP interaction channel ("Command:params" answered "Status:Command Completed:<data>").
using System;

namespace SnapShotServer
{
    public partial class Server
    {
        string HandleInteraction(string request)
        {
            int colon = request.IndexOf(':');
            string command = colon < 0 ? request : request.Substring(0, colon);
            string[] p = colon < 0 ? new string[0] : request.Substring(colon + 1).Split(',');
            string data = "";
            lock (state)
            {
                switch (command)
                {
                    case "Request Server Build Info": data = "1.4.5,1.4.0,1.4.999,4.06G"; break;
                    case "Request Client Id": data = "SRV-" + (++state.ClientCount); break;
                    case "Position Type": data = "MidMerdian"; break;
                    case "Toggle GPS": state.Gps = !state.Gps; data = state.Gps ? "True" : "False"; break;
                    case "Set Photo Flagging": state.PhotoFlag = !state.PhotoFlag; data = state.PhotoFlag ? "True" : "False"; break;
                    case "Start Simulation": state.Simulation = true; break;
                    case "Sim": if (p[0] == "start") state.Simulation = p[1].Trim() != "0"; break;
                    case "Select Flyline": SelectRun(p); break;
                    case "Abort Flyline":
                        if (state.Selected != null)
                        {
                            state.AbortedRun = state.Selected.Run;
                            state.AbortedEndOfRun = "Line " + state.Selected.Run + " aborted\n\n~" + (state.TriggerCount - state.SelTriggers) + " photos fired out of "
                                + (Math.Abs(state.SelLast - state.SelFirst) + 1) + " photos planned";
                            state.AbortedUntil = DateTime.UtcNow.AddSeconds(3);
                            state.Selected = null;
                        }
                        break;
                    case "Trigger Camera":
                        double[] plane = state.PlaneAt(Seconds);
                        state.Triggers.Add(new Trigger { Count = ++state.TriggerCount, X = (int)Math.Round(plane[0]), Y = (int)Math.Round(plane[1]), Flagged = state.PhotoFlag, Time = DateTime.UtcNow });
                        break;
                    case "Adjust Flyline By Index": AdjustRun(p); break;
                    case "Auto Sequence Run":
                        state.AutoSequence = !state.AutoSequence;
                        for (int i = 0; i < state.RunSequence.Count; i++)
                        {
                            string[] f = state.RunSequence[i];
                            f[6] = state.AutoSequence ? (i + 1).ToString() : "0";
                            f[10] = state.AutoSequence && i % 2 == 0 ? "True" : "False";
                            f[11] = state.AutoSequence && i % 2 == 1 ? "True" : "False";
                        }
                        state.SubFlightCount++;
                        break;
                    case "Move Waypoint Marker": state.Waypoint = new[] { State.Num(p[0]), State.Num(p[1]) }; state.VorCount++; break;
                    case "Manual Sequence Run": SequenceRuns(colon < 0 ? "" : request.Substring(colon + 1)); break;
                    case "Open a Flight Plan":
                        int project;
                        if (p.Length > 1 && int.TryParse(p[1], out project)) state.Project = project;
                        state.Selected = null;
                        state.CloseProjectPending = true;
                        break;
                }
            }
            return "Status:Command Completed:" + data;
        }

        // Select Flyline:run,section,leg,x,y (x,y: the tapped end of the run).
        void SelectRun(string[] p)
        {
            Strip s = state.FindStrip(int.Parse(p[0]), p.Length > 3 ? int.Parse(p[1]) : 1, p.Length > 4 ? int.Parse(p[2]) : 1);
            if (s == null) return;
            string[] seq = state.SequenceLine(s);
            state.SelFirst = seq != null ? int.Parse(seq[8]) : s.First;
            state.SelLast = seq != null ? int.Parse(seq[9]) : s.Last;
            double[] tap = { State.Num(p[p.Length - 2]), State.Num(p[p.Length - 1]) };
            state.SelOn = State.Dist(tap, state.Photos[state.SelFirst]) <= State.Dist(tap, state.Photos[state.SelLast]) ? state.SelFirst : state.SelLast;
            state.Selected = s;
            state.SelCount++;
            state.SelTriggers = state.TriggerCount;
            state.AbortedUntil = DateTime.MinValue;
        }

        // Adjust Flyline By Index:run,section,leg,photoIndex,displayPhotoIndex: moves the displayed start (photoIndex is the
        // strip's first photo) or end of the run; the client fetches the new run sequence file after SubFlight changes.
        void AdjustRun(string[] p)
        {
            Strip s = state.FindStrip(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]));
            string[] seq = s == null ? null : state.SequenceLine(s);
            if (seq == null) return;
            int index = int.Parse(p[3]);
            if (index == s.First) seq[8] = p[4].Trim();
            else if (index == s.Last) seq[9] = p[4].Trim();
            state.SubFlightCount++;
        }

        // Manual Sequence Run:run,section,leg,sequence,photoOnIndex;... for the runs given a sequence number.
        void SequenceRuns(string parameters)
        {
            foreach (string[] f in state.RunSequence) { f[6] = "0"; f[10] = "False"; f[11] = "False"; }
            foreach (string entry in parameters.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] e = entry.Split(',');
                Strip s = state.FindStrip(int.Parse(e[0]), int.Parse(e[1]), int.Parse(e[2]));
                string[] seq = s == null ? null : state.SequenceLine(s);
                if (seq == null) continue;
                seq[6] = e[3].Trim();
                seq[10] = e[4].Trim() == seq[8] ? "True" : "False";
                seq[11] = e[4].Trim() == seq[9] ? "True" : "False";
            }
            state.SubFlightCount++;
        }
    }
}
