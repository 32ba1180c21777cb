// Stand-in for the SnapSHOT camera-control server: configuration, start and stop, TCP listeners, the log of received commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SnapShotServer
{
    public partial class Server
    {
        State state;
        string sampleDir;
        IPAddress udpIp;
        int udpPort;
        readonly List<TcpListener> listeners = new List<TcpListener>();
        readonly List<Socket> connections = new List<Socket>();
        readonly List<string> received = new List<string>();
        volatile bool running;
        Thread statusThread;
        DateTime started;

        // Every interaction command and file request received, in order, as the client sent it ("Command:params").
        public IReadOnlyList<string> ReceivedCommands
        {
            get { lock (received) return received.ToArray(); }
        }

        // configPath/sampleDir null: Assets/Resources/networkConfigurations.xml in the working directory or the copy beside
        // the program, and the SampleProject folder beside the program.
        public void Start(string configPath, string sampleDir)
        {
            if (configPath == null)
            {
                configPath = Path.Combine("Assets", "Resources", "networkConfigurations.xml");
                if (!File.Exists(configPath)) configPath = Path.Combine(AppContext.BaseDirectory, "networkConfigurations.xml");
            }
            this.sampleDir = sampleDir ?? Path.Combine(AppContext.BaseDirectory, "SampleProject");
            state = new State(this.sampleDir);
            XElement config = XElement.Load(configPath);
            started = DateTime.UtcNow;
            running = true;
            Listen(config, "TcpInteraction", HandleInteraction);
            Listen(config, "TcpFileRequester", HandleFileRequest);
            Setting(config, "UdpPacketProcessor", out udpIp, out udpPort);
            statusThread = new Thread(SendStatusLoop) { IsBackground = true };
            statusThread.Start();
            Console.WriteLine("SnapSHOT server stand-in: config " + configPath + ", sample project " + this.sampleDir + ", status to udp " + udpIp + ":" + udpPort);
        }

        public void Stop()
        {
            running = false;
            foreach (TcpListener l in listeners) l.Stop();
            lock (connections) foreach (Socket s in connections) s.Close();
            listeners.Clear();
            if (statusThread != null) statusThread.Join();
        }

        // Sends CloseProject in the next status datagram: the client goes back to its waiting screen.
        public void CloseProject()
        {
            lock (state) state.CloseProjectPending = true;
        }

        static void Setting(XElement config, string name, out IPAddress ip, out int port)
        {
            XElement c = config.Descendants("Configuration").First(e => (string)e.Element("ObjectName") == name);
            ip = IPAddress.Parse(((string)c.Element("RemoteSeverIp")).Trim());
            port = int.Parse(((string)c.Element("RemoteSeverPort")).Trim());
            if (!IPAddress.IsLoopback(ip)) throw new ArgumentException(name + ": the server stand-in runs on loopback only, not " + ip);
        }

        void Listen(XElement config, string name, Func<string, string> handler)
        {
            IPAddress ip;
            int port;
            Setting(config, name, out ip, out port);
            // No ReuseAddress: on Linux it lets a second server listen on the same port and share the connections
            // (a port held by closed connections in TIME_WAIT can be listened on without it).
            TcpListener listener = new TcpListener(ip, port);
            listener.Start();
            listeners.Add(listener);
            Console.WriteLine("SnapSHOT server stand-in: " + name + " on " + ip + ":" + port);
            new Thread(() => Accept(listener, handler)) { IsBackground = true }.Start();
        }

        void Accept(TcpListener listener, Func<string, string> handler)
        {
            while (running)
            {
                Socket s;
                try { s = listener.AcceptSocket(); }
                catch (Exception) { return; }
                lock (connections) connections.Add(s);
                new Thread(() => Serve(s, handler)) { IsBackground = true }.Start();
            }
        }

        // The client sends one request (no terminator) and waits for the reply, so each read is one request.
        void Serve(Socket s, Func<string, string> handler)
        {
            byte[] buffer = new byte[65536];
            try
            {
                int n;
                while (running && (n = s.Receive(buffer)) > 0)
                {
                    string request = Encoding.ASCII.GetString(buffer, 0, n);
                    lock (received) received.Add(request);
                    Console.WriteLine("recv: " + request);
                    string reply;
                    try { reply = handler(request); }
                    catch (Exception e) { reply = "Error:" + e.Message; }
                    s.Send(Encoding.UTF8.GetBytes(reply + "<EOF>"));
                }
            }
            catch (Exception) { }
            lock (connections) connections.Remove(s);
            s.Close();
        }
    }
}
