// The host: plays Unity's part for the scripts (see README). Starts the app, then runs the
// commands read from standard input, one a line, until quit, the end of input, or the app quits.
using System;
using System.Linq;

namespace MobileSnapSHOT.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            HostRunner host = new HostRunner();
            host.Start(args.Contains("--auto-demo"));
            string line;
            while (!host.Done && (line = Console.ReadLine()) != null)
                host.Execute(line);
            if (!host.Done)
                host.Execute("quit");
            // The player's process ends with the app, socket threads and all.
            Environment.Exit(0);
            return 0;
        }
    }
}
