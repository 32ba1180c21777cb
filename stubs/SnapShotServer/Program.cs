// Stand-in for the SnapSHOT camera-control server: the console program (dotnet run --project stubs/SnapShotServer [--config PATH]).
using System;
using System.Threading;

namespace SnapShotServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            string config = null;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--config") config = args[i + 1];
            Server server = new Server();
            server.Start(config, null);
            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            // Runs until standard input closes or Ctrl+C; the line "close" sends CloseProject.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    if (line.Trim() == "close") server.CloseProject();
                done.Set();
            }) { IsBackground = true }.Start();
            done.WaitOne();
            server.Stop();
        }
    }
}
