// Stand-in for the SnapSHOT camera-control server: the TCP file channel ("Request X File:params" answered with the sample project's file X).
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static System.FormattableString;

namespace SnapShotServer
{
    public partial class Server
    {
        string HandleFileRequest(string request)
        {
            int colon = request.IndexOf(':');
            string command = colon < 0 ? request : request.Substring(0, colon);
            if (command == "Request Run Sequence File")
                lock (state) return state.RunSequenceFile();
            if (command == "Request VOR Texts File")
                lock (state) return VorTextsFile();
            if (command.StartsWith("Request ") && command.EndsWith(" File"))
            {
                string name = command.Substring(8, command.Length - 13);
                string path = Directory.GetFiles(sampleDir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
                if (path != null) return File.ReadAllText(path);
            }
            return "Error:No such command:" + command;
        }

        // The waypoint marker's texts: the project's nearest VOR with its bearing (from north) and distance from the marker.
        // No client command selects a VOR, so there is no selected one.
        string VorTextsFile()
        {
            double[] w = state.Waypoint;
            string[] vor = File.ReadAllLines(Path.Combine(sampleDir, "VOR.txt")).Where(l => l.Trim().Length > 0).Select(l => l.Split(','))
                .OrderBy(f => State.Dist(w, new[] { State.Num(f[1]), State.Num(f[2]) })).First();
            double[] v = { State.Num(vor[1]), State.Num(vor[2]) };
            string nearest = Invariant($"{vor[3].Trim()} {State.Heading(w, v):000} deg {State.Dist(w, v) / 1000:0.0} km");
            return new XElement("vor_texts",
                new XElement("waypoint_marker_position", Invariant($"{w[0]} {w[1]}")),
                new XElement("show_nearest", "True"),
                new XElement("show_selected", "False"),
                new XElement("waypoint_marker_to_nearest_VOR", nearest),
                new XElement("waypoint_marker_to_selected_VOR", ""),
                new XElement("infobar_msg", "Nearest VOR " + nearest)).ToString();
        }
    }
}
