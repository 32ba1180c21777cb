// Stand-in for the SnapSHOT camera-control server: the TCP file channel ("Request X File:params" answered with the sample project's file X).
using System.IO;
using System.Linq;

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
            if (command.StartsWith("Request ") && command.EndsWith(" File"))
            {
                string name = command.Substring(8, command.Length - 13);
                string path = Directory.GetFiles(sampleDir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
                if (path != null) return File.ReadAllText(path);
            }
            return "Error:No such command:" + command;
        }
    }
}
