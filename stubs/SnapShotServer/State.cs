// Stand-in for the SnapSHOT camera-control server: its state (sample plan, aircraft, toggles, selected run, triggers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SnapShotServer
{
    class Strip
    {
        public int Run, Sec, Leg, First, Last;
        public double X1, Y1, X2, Y2, Alt, Width, Base;
    }

    class Trigger
    {
        public int Count, X, Y;
        public bool Flagged;
        public DateTime Time;
    }

    class State
    {
        // The aircraft keeps OffTrack metres right of its path.
        public const double SpeedKt = 120, PhotoSpacing = 500, MinIntervalMs = 2000, OffTrack = 4;
        public readonly List<Strip> Strips = new List<Strip>();
        public readonly List<double[]> Photos = new List<double[]>();
        public readonly List<string[]> RunSequence = new List<string[]>();
        readonly List<double[]> path = new List<double[]>();

        public int Project = 1, ClientCount, SubFlightCount = 1, SelCount, TriggerCount;
        public bool Gps = true, PhotoFlag, Simulation, AutoSequence, CloseProjectPending;
        public Strip Selected;
        public int SelFirst, SelLast, SelOn, AbortedRun, SelTriggers;
        public DateTime AbortedUntil;
        public string AbortedEndOfRun;
        // Update-counted packets: header -> count, and the content the count was taken for.
        public readonly Dictionary<string, int> Counts = new Dictionary<string, int>();
        public readonly Dictionary<string, string> Counted = new Dictionary<string, string>();
        public readonly List<Trigger> Triggers = new List<Trigger>();
        public double[] Waypoint;
        public int VorCount;

        public State(string sampleDir)
        {
            XElement plan = XElement.Load(Path.Combine(sampleDir, "Flight Plan.xml"));
            foreach (XElement r in plan.Descendants("Run"))
                Strips.Add(new Strip
                {
                    Run = (int)r.Element("run_id"), Sec = (int)r.Element("sec_id"), Leg = (int)r.Element("leg_id"),
                    First = (int)r.Element("firstfoto"), Last = (int)r.Element("lastfoto"),
                    X1 = (double)r.Element("start.mmX"), Y1 = (double)r.Element("start.mmY"),
                    X2 = (double)r.Element("last.mmX"), Y2 = (double)r.Element("last.mmY"), Alt = (double)r.Element("alt1"),
                    Width = (double)r.Element("spex.stripwidth"), Base = (double)r.Element("spex.pbase")
                });
            foreach (string line in File.ReadAllLines(Path.Combine(sampleDir, "PhotoPosition.txt")).Where(l => l.Trim().Length > 0))
            {
                string[] f = line.Split(',');
                Photos.Add(new[] { Num(f[1]), Num(f[2]) });
            }
            foreach (string line in File.ReadAllLines(Path.Combine(sampleDir, "Run Sequence.txt")).Where(l => l.Trim().Length > 0))
                RunSequence.Add(line.Trim().Split(','));
            // The aircraft flies the strips in turn, alternating direction, then back to the first.
            for (int i = 0; i < Strips.Count; i++)
            {
                Strip s = Strips[i];
                path.Add(i % 2 == 0 ? new[] { s.X1, s.Y1 } : new[] { s.X2, s.Y2 });
                path.Add(i % 2 == 0 ? new[] { s.X2, s.Y2 } : new[] { s.X1, s.Y1 });
            }
            path.Add(path[0]);
        }

        public static double Num(string s) { return double.Parse(s.Trim(), CultureInfo.InvariantCulture); }

        public static double MetresPerSecond { get { return SpeedKt * 1852 / 3600; } }

        // Aircraft position (mid-meridian metres) and heading (degrees from north) after t seconds.
        public double[] PlaneAt(double t)
        {
            double total = 0;
            for (int i = 1; i < path.Count; i++) total += Dist(path[i - 1], path[i]);
            double d = (t * MetresPerSecond) % total;
            for (int i = 1; i < path.Count; i++)
            {
                double len = Dist(path[i - 1], path[i]);
                if (d <= len && len > 0)
                {
                    double[] a = path[i - 1], b = path[i];
                    double k = d / len, right = OffTrack / len;
                    return new[] { a[0] + (b[0] - a[0]) * k + (b[1] - a[1]) * right, a[1] + (b[1] - a[1]) * k - (b[0] - a[0]) * right, Heading(a, b) };
                }
                d -= len;
            }
            return new[] { path[0][0], path[0][1], 0.0 };
        }

        public static double Dist(double[] a, double[] b) { return Math.Sqrt((b[0] - a[0]) * (b[0] - a[0]) + (b[1] - a[1]) * (b[1] - a[1])); }

        public static double Heading(double[] a, double[] b)
        {
            double h = Math.Atan2(b[0] - a[0], b[1] - a[1]) * 180 / Math.PI;
            return h < 0 ? h + 360 : h;
        }

        public Strip FindStrip(int run, int sec, int leg)
        {
            return Strips.FirstOrDefault(s => s.Run == run && s.Sec == sec && s.Leg == leg);
        }

        public string[] SequenceLine(Strip s)
        {
            return RunSequence.FirstOrDefault(f => int.Parse(f[0]) == s.Run && int.Parse(f[1]) == s.Sec && int.Parse(f[2]) == s.Leg);
        }

        public string RunSequenceFile()
        {
            return string.Concat(RunSequence.Select(f => string.Join(",", f) + "\n"));
        }

        // The strip whose run the gauges refer to: the selected one, else the one nearest the aircraft.
        public Strip ReferenceStrip(double[] plane)
        {
            if (Selected != null) return Selected;
            return Strips.OrderBy(s => Math.Abs(CrossTrack(s, plane, false))).First();
        }

        // Entry and exit of the strip: from the photo the run starts on, or in the aircraft's direction.
        public double[][] RunEnds(Strip s, double[] plane)
        {
            double[] a = { s.X1, s.Y1 }, b = { s.X2, s.Y2 };
            bool reverse = s == Selected ? SelOn == SelLast : Math.Abs(Turn(plane[2], Heading(b, a))) < Math.Abs(Turn(plane[2], Heading(a, b)));
            return reverse ? new[] { b, a } : new[] { a, b };
        }

        // Signed distance of the aircraft from the strip's line, right of the run direction positive.
        public double CrossTrack(Strip s, double[] plane, bool directed = true)
        {
            double[][] e = directed ? RunEnds(s, plane) : new[] { new[] { s.X1, s.Y1 }, new[] { s.X2, s.Y2 } };
            double len = Dist(e[0], e[1]);
            if (len == 0) return Dist(e[0], plane);
            return ((e[1][1] - e[0][1]) * (plane[0] - e[0][0]) - (e[1][0] - e[0][0]) * (plane[1] - e[0][1])) / len;
        }

        public static double Turn(double from, double to)
        {
            double d = (to - from) % 360;
            if (d > 180) d -= 360;
            if (d < -180) d += 360;
            return d;
        }
    }
}
