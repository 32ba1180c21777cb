/*
 * Sends named text commands with comma- or semicolon-joined parameters to a server and turns the
 * results into ErrorCode values plus out or ref strings, as a Unity component. Every command
 * method builds its parameter string and goes through the private SendCommand overloads. These
 * refuse to send unless the caller is on the main GUI thread recorded by ConfigurationFilesLoader,
 * and otherwise hand the call to a connection component added to the same GameObject. Replies
 * shaped like "header:data" are split by extractHeaderAndData before their data part is parsed.
 * connectToTcpServer must run before any command, because it creates both the connection and the
 * list of unrecognized commands that recordErrorCommand and OnDestroy use. Apart from commands,
 * static flags and a counter track socket health: a keep-alive test updates them, and a coroutine
 * follows UDP packet success.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using System.Collections;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Each command is sent and answered synchronously on the calling thread, so a slow reply holds
    /// up the frame that issued it.
    /// </summary>
    public class TcpInteraction : MonoBehaviour
    {
        /// <summary>
        /// Every command method returns one of these codes. NoError is 0 and NoReply is 1, and the
        /// remaining members follow on from 2 to 7. In this class ClientError always means an
        /// exception was caught locally, and NotMainGuiThread means nothing was sent.
        /// </summary>
        public enum ErrorCode
        {
            NoError = 0,
            NoReply = 1,
            ServerError,
            ClientError,
            WaitingForPreviousCommand,
            WaitForInput,
            NotMainGuiThread,
            BufferNotClean
        };

        private List<Command> commands;

        // Collect commands that the server does not recognized
        // Used for generating a list of commands the server recognize during debugging
        private List<string> unrecognizedCommands;
      
        /// <summary>
        /// Stays null until connectToTcpServer runs, so SendCommand and OnDestroy both depend on
        /// that call having happened first.
        /// </summary>
        private TcpInteractionConnectionForOtherPlatforms connection;

        // for tcpReceive
        private string savedSocketReceiveMsg;

        /// <summary>
        /// Shared by every instance because it is static. The polling coroutine and
        /// SendReceiveTest1 set it to false when traffic fails, and set it back to true after
        /// recovery or before a keep-alive send.
        /// </summary>
        public static Boolean clientSocket = true;
        /// <summary>
        /// Holds the socket taken from TcpFileConnectionForOtherPlatforms.client. It is read in
        /// Start and read again each time UDP packets recover, so it follows whatever that field
        /// holds at those moments.
        /// </summary>
        public System.Net.Sockets.Socket clientos;

        /// <summary>
        /// Counts consecutive SendReceiveTest1 failures. The counter rises by one for each
        /// SocketException and drops back to 0 after a send and receive both succeed.
        /// </summary>
        public static int reconnectTimeout;

        // Use this for initialization
        public void connectToTcpServer()
        {
            // AddComponent creates a new connection on every call, so a second call adds another
            // component and this field then points only at the newest one.
            connection = gameObject.AddComponent<TcpInteractionConnectionForOtherPlatforms>();
            connection.connectToTcpServer();

            // The list is created after connecting, so recordErrorCommand and
            // printCommandsUnrecognizedByServer need this method to have run first.
            unrecognizedCommands = new List<string>();
        }
        /// <summary>
        /// Runs when Unity destroys the component. It closes the connection first and only then
        /// logs the commands the server rejected during the session.
        /// </summary>
        void OnDestroy()
        {
            // In demo mode the method returns at once, so it neither disconnects nor prints the
            // report.
            if (ConfigurationFilesLoader.IsDemoMode)
            {
                return;
            }
            connection.disconnectFromServer();
            printCommandsUnrecognizedByServer();
        }
        /// <summary>
        /// Splits a message box request on '~' into prompt, numeric style and title, in that order,
        /// and writes the results back through the ref parameters.
        /// </summary>
        public void parseMsgBoxRequest(string msg, ref string prompt, ref int style, ref string title)
        {
            try
            {
                char[] delimiters = { '~' };

                string[] packets = msg.Split(delimiters);


                // GetUpperBound(0) gives the last index, which is one less than the field count.
                // For example "Save?~4~Confirm" yields last index 2, giving prompt "Save?", style
                // 4 and title "Confirm".
                int lastIndex = packets.GetUpperBound(0);
                // Only requests with a last index from 1 to 3 get past this check. A message with
                // no '~' (index 0) or with five or more fields is logged, and the outputs are
                // reset to empty strings and style -1.
                if (lastIndex > 3 || lastIndex <= 0)
                {
                    FileLogger.outputDebugLog("There is an error in parsing the following msgBox request: " + msg);
                    prompt = string.Empty;
                    style = -1;
                    title = String.Empty;
                    return;
                }

                prompt = packets[0];
                // TryParse sets style to 0 when the middle field is not an integer, so a
                // non-numeric style reads as 0 and not as the -1 failure marker.
                int.TryParse(packets[1], out style);
                title = packets[2];
            }
            catch (Exception ex)
            {
                // Any exception is only logged, so ref values already assigned before the failing
                // step keep their new values and the rest keep what the caller passed in.
                FileLogger.outputDebugError(ex);
                FileLogger.outputDebugError(ex.StackTrace);
            }
        }

        void Start()
        {
            // Takes the current socket once at startup. waitPollingSeconds refreshes it later
            // after a UDP outage.
            clientos = TcpFileConnectionForOtherPlatforms.client;
        }
        /// <summary>
        /// Waits five seconds and then starts the polling loop as a separate coroutine, so the loop
        /// begins with that delay.
        /// </summary>
        IEnumerator waitPollingSecondsStartTimer()
        {
            yield return new WaitForSeconds(5);
            StartCoroutine(waitPollingSeconds()); 
        }

        //Background Interval check
        IEnumerator waitPollingSeconds()
        {
           // A short 0.1 second pause before the loop starts checking.
           yield return new WaitForSeconds(0.1f);
          // The loop never exits on its own and yields every frame, so it lasts as long as the
          // coroutine keeps running on this object.
          while (true)
            {
                // listen for a successful UDP datagram
                if (UdpPacketProcessor.isSuccessFullPackets == false)          
                {
                    // Marks the socket as down as soon as UDP packets stop succeeding, before
                    // waiting for them to come back.
                    clientSocket = false;
                    // Suspends the coroutine until UdpPacketProcessor reports successful packets
                    // again, with no timeout.
                    yield return new WaitUntil(() => UdpPacketProcessor.isSuccessFullPackets == true);
                    // After recovery it waits 2 seconds. If nothing else has set clientSocket back
                    // to true by then, it waits 1 more second and takes the socket again, so the
                    // refresh comes about 3 seconds after UDP recovers.
                    yield return new WaitForSeconds(2);
                   if (clientSocket == false)
                    {
                        yield return new WaitForSeconds(1);
                       clientos = TcpFileConnectionForOtherPlatforms.client;                    
                       clientSocket = true;
                      }

                }
                yield return null;
            
            }

        }
        //To check the connection is open
        public static int SendReceiveTest1(Socket client)
        {
            // Both timeouts are 8000 ms. A peer that stops answering therefore makes Send or
            // Receive throw a SocketException after about 8 seconds, so the call does not block
            // indefinitely.
            client.ReceiveTimeout = 8000;
            client.SendTimeout = 8000;
            //Send a Keep alive message and receive a packet from the Server
            byte[] sendmsg = System.Text.Encoding.UTF8.GetBytes("Keep Alive Test");
            // The reply buffer holds 64 bytes. Only that much of a longer reply is read, and the
            // unused tail of the buffer is decoded along with the text.
            byte[] Receivemsg = new byte[64];

            int result;
            while (true)

            {
                try
                {
                    // While a run is in progress or the snapshot interaction is in its exit
                    // cooldown, nothing goes over the socket and the method returns 0, the same
                    // value as a successful exchange.
                    if (GlobalVariables.runInProgress || ConfigurationFilesLoader.SnapShotInteraction_Instance.IsExitCooldown)
                    {

                        print("RunisInProgress, no data being sent");
                       
                    }
                    else
                    {
                        // The flag is set to true before the send is tried, and the catch below
                        // sets it back to false if the send or receive fails.
                        TcpInteraction.clientSocket = true;
                        result = client.Send(sendmsg);
                        print("Sent {0} bytes." + result);
                        result = client.Receive(Receivemsg);
                        print(System.Text.Encoding.UTF8.GetString(Receivemsg));
                        // Resets the failure counter only after both the send and the receive have
                        // completed without an exception.
                        reconnectTimeout = 0;
                    }                                                                   
                }
                catch (SocketException e)
                {
                    // A socket failure clears the shared flag, adds one to reconnectTimeout, and
                    // returns the socket error code in place of 0, so callers can tell failure
                    // from success or a skipped send.
                    TcpInteraction.clientSocket = false;
                    print("{0} Error code: {1}. " + e.Message + " " + e.ErrorCode);
                    //Communication break, count the reconnect attempt
                    reconnectTimeout = reconnectTimeout + 1;
                    result = e.ErrorCode;
                    break;
                }
               
                return 0;
            }
            return result;
        }
        //For testing
        public void testing()
        {
            try
            {
                String response = string.Empty;
                bool gpsStatus = false;
                bool photoFlaggingStatus = false;
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugLog("An exception occurs before finish testing");
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
            }
        }

        // test the interface of the new vbMsgBox
        public void testingMsgBox()
        {
            // Sends the "Testing GUI" command, then blocks the calling thread for 60 seconds
            // before replying "1" as a message box response. SendCommand only proceeds on the main
            // GUI thread, so that thread is the one held for those 60 seconds.
            try
            {
                SendCommand("Testing GUI", string.Empty);
                processCommandFromServer();

                Thread.Sleep(60000);

                SendCommand("vbMsgBox Response", "1");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
            }

        }


        /// <summary>
        /// Sends a command with no parameters and throws away the reply text, keeping only the
        /// ErrorCode.
        /// </summary>
        private ErrorCode SendCommand(string requestCommand)
        {
            string response = string.Empty;
            return SendCommand(requestCommand, string.Empty, ref response);
        }
        /// <summary>
        /// Sends a command with parameters and throws away the reply text, keeping only the
        /// ErrorCode.
        /// </summary>
        private ErrorCode SendCommand(string requestCommand, string parameters)
        {
            string response = string.Empty;
            return SendCommand(requestCommand, parameters, ref response);
        }

        // Request is the command, paramters are for multiple parameters split out by comma or description
        // Response is the response from the server
        private ErrorCode SendCommand(string requestCommand, string parameters, ref string response)
        {

            // Logs every outgoing command and its parameters, whether or not the thread check
            // below lets it through.
            Debug.Log("TcpInteraction.SendCommand(): " + requestCommand + ":" + parameters);

            // Compares the current thread object with the one ConfigurationFilesLoader recorded as
            // the main GUI thread. From any other thread, nothing is sent, the response is left
            // untouched, and NotMainGuiThread is returned. The error is logged only when running
            // inside the editor.
            if (!(ConfigurationFilesLoader.mainGuiThread.Equals(Thread.CurrentThread)))
            {
                var code = ErrorCode.NotMainGuiThread;
                if (ConfigurationFilesLoader.runInsideEditor)
                {
                    Debug.LogError("Do not issue interaction command from non-main gui thread.\nCommand failed: " + requestCommand + ": " + parameters);
                }
                return code;
            }
            // Both the result code and the reply text come from the connection component. This
            // class adds no retry or timeout of its own.
            return connection.SendCommand(requestCommand, parameters, ref response);
        }

        /// <summary>
        /// Forwards straight to the two-argument SendCommand, so the reply text is dropped and only
        /// the code comes back.
        /// </summary>
        private ErrorCode SendCommandCR(string requestCommand, string parameters)
        {
            return SendCommand(requestCommand, parameters);
        }

        void processCommandFromServer()
        {

        }

        /// <summary>
        /// Splits a reply at its first colon. "Client Id:42" gives header "Client Id" and data
        /// "42", and "a:b:c" gives header "a" and data "b:c".
        /// </summary>
        public void extractHeaderAndData(string packet, ref string header, ref string data)
        {
            try
            {
                // Both outputs are cleared first, so a packet that throws, such as a null one,
                // leaves them empty after the catch logs the error.
                header = string.Empty;
                data = string.Empty;

                
                // Without a colon, split is -1, the header stays empty and the whole packet
                // becomes data. With a trailing colon, as in "abc:", the header is "abc" and the
                // data stays empty.
                int split = packet.IndexOf(":");
                if (split >= 0)
                {
                    header = packet.Substring(0, split);
                }
                if (split < packet.Length - 1)
                {
                    data = packet.Substring(split + 1, packet.Length - 1 - split);
                }
                
                FileLogger.outputDebugLog("Extract header and data from packet: " + packet);
                FileLogger.outputDebugLog("Extracted header: " + header);
                FileLogger.outputDebugLog("Extracted data: " + data);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
            }
        }

        /// <summary>
        /// Adds the command named in a "Server does not support the command:&lt;command&gt;" reply
        /// to the session list, once per distinct name. Any other reply is ignored.
        /// </summary>
        public void recordErrorCommand(string responsePacket)
        {
            char[] delimiters = { ':' };

            // The reply is split on every colon, so anything after a second colon is dropped. A
            // reply with no colon gives a single field and returns early.
            string[] packets = responsePacket.Split(delimiters);
            if (packets.Length < 2)
            {
                return;
            }

            string header = packets[0];
            string command = packets[1];

            // string.Compare here is case-sensitive and the header must equal the whole text
            // exactly, with no extra spaces.
            if (string.Compare(header, "Server does not support the command") == 0)
            {
                // A linear scan keeps the list free of duplicates. A command reported twice is
                // stored only once.
                for (int i = 0; i < unrecognizedCommands.Count; ++i)
                {
                    if (string.Compare(command, unrecognizedCommands[i]) == 0)
                    {
                        // duplicate to record, at this point we already print one out
                        // when it first been identified
                        return;
                    }
                }

                // Print out the unrecognized command on the first time
                unrecognizedCommands.Add(command.ToString());
            }
        }



        /// <summary>
        /// Joins every recorded command into one log line, or logs a fixed message when the list is
        /// empty.
        /// </summary>
        public void printCommandsUnrecognizedByServer()
        {
            int i;
            string str = string.Empty;
            for (i = 0; i < unrecognizedCommands.Count; ++i)
            {
                // Each name is followed by ", ", so the line ends with a trailing separator. For
                // example the names A and B give "A, B, ".
                str += unrecognizedCommands[i] + ", ";
            }

            if (str != string.Empty)
            {
                Debug.Log("Unrecognized interaction commands by the server in this session: " + str);
            }
            else
            {
                Debug.Log("No interaction command is unrecognized by the server in this session.");
            }
        }



        /*
             *    Condition:    only succeed if build matches
            *    Info returned:    a string could be
            *                    "NotMatch:" + Server build range
            *                    "Mathced" + AppBuild Number
            */
        public ErrorCode submitClientBuildInfo(string clientBuild, string minServerBuildSupported, string maxServerBuildSupported)
        {
            // Returns NoError unless the send reports a problem or an exception is caught.
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Sends client build, minimum and maximum supported server build, and the app
                // build version as four comma-separated values. The reply text is not inspected
                // here.
                error = SendCommand("Submit Client Build Info", clientBuild + "," + minServerBuildSupported + "," + maxServerBuildSupported + "," + BuildRequirement.appBuildVersion);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode extractSeverBuildInfo(out string serverVersion, out string minimumClientVersion, out string maximumClientVersion, out string serverAppVersion)
        {
            // The outputs are set to "0", or to empty for the app version, before anything is
            // sent. A failed request, or one that throws part-way through, leaves these defaults
            // in place or only partly overwritten.
            ErrorCode error = ErrorCode.NoError;
            string response = string.Empty;

            string header = string.Empty;
            string data = string.Empty;

            serverVersion = "0";
            minimumClientVersion = "0";
            maximumClientVersion = "0";
            serverAppVersion = string.Empty;

            try
            {
                error = SendCommand("Request Server Build Info", string.Empty, ref response);
                if (error == ErrorCode.NoError)
                {
                    // Only the data part after the first colon is used, and it is split on commas.
                    extractHeaderAndData(response, ref header, ref data);
                    char[] delimiters = { ',' };

                    // RemoveEmptyEntries drops empty fields, so later values shift left. Fewer
                    // than three entries makes the indexing below throw, which the catch turns
                    // into ClientError. For example data "5,3,7,9" gives server version "5",
                    // minimum "3", maximum "7" and app version "9".
                    string[] serverInfos = data.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                    serverVersion = serverInfos[0];
                    minimumClientVersion = serverInfos[1];
                    maximumClientVersion = serverInfos[2];
                    // The fourth field is optional. When it is missing, serverAppVersion stays
                    // empty and the call still reports NoError.
                    if (serverInfos.Length > 3)
                    {
                        serverAppVersion = serverInfos[3];
                    }
                }
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode submitClientDeviceInfo()
        {
            ErrorCode error = ErrorCode.NoError;
            // Sends device model, device name and operating system on separate lines within one
            // parameter string.
            string msg = SystemInfo.deviceModel + "\n" + SystemInfo.deviceName + "\n" + SystemInfo.operatingSystem;
            try
            {
                error = SendCommand("Submit Client Device Info", msg);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }


        public ErrorCode extractClientId(out string clientId)
        {
            ErrorCode error = ErrorCode.NoError;
            string response = string.Empty;

            string header = string.Empty;
            string data = string.Empty;

            // Starts empty, so any failure returns an empty id alongside a non-NoError code.
            clientId = string.Empty;

            try
            {
                error = SendCommand("Request Client Id", string.Empty, ref response);
                if (error == ErrorCode.NoError)
                {
                    extractHeaderAndData(response, ref header, ref data);
                    // The id is everything after the first colon. A reply without a colon becomes
                    // the id as a whole, because of how extractHeaderAndData handles a missing
                    // colon.
                    clientId = data;
                }
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode extractPositionTypeCommand(out Position.Types positionType)
        {
            ErrorCode error = ErrorCode.NoError;
            string response = string.Empty;

            // Starts as Invalid and stays that way unless the reply matches one of the two
            // accepted strings exactly.
            positionType = Position.Types.Invalid;

            try
            {


                error = SendCommand("Position Type", string.Empty, ref response);
                // Only ServerError returns at this point. Any other failing code falls through and
                // is judged by the reply text below.
                if (error == ErrorCode.ServerError)
                {
                    Debug.Log("Server error: " + response);
                    return error;
                }


                // The whole reply is compared, not the data after a colon. "LatitudeLongitude"
                // sets the shared MidMeridianPosition.ScaleDownRatio to 20, and "MidMerdian",
                // spelled exactly that way, sets it to 1. This setting affects position scaling
                // elsewhere as well as the returned type.
                if (string.Compare(response, "LatitudeLongitude") == 0)
                {
                    Debug.Log("Communicate in LatitudeLongitude");
                    positionType = Position.Types.LatitudeLongitude;
                    MidMeridianPosition.ScaleDownRatio = 20f;
                }
                else if (string.Compare(response, "MidMerdian") == 0)
                {
                    Debug.Log("Communicate in MidMerdian");
                    positionType = Position.Types.MidMeridian;
                    MidMeridianPosition.ScaleDownRatio = 1f;
                }
                else
                {
                    Debug.Log("Invalide format of Position");
                    // Any other reply text is reported as ServerError, and positionType is left as
                    // Invalid.
                    error = ErrorCode.ServerError;
                }
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }

            return error;
        }


        public ErrorCode openFlightPlanCommand(string projectName, int projectNumber, string flightPlanName, int flightPlanNumber)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Parameters go in the order project name, project number, plan name, plan number.
                // Names containing commas would add extra fields.
                error = SendCommand("Open a Flight Plan", projectName + "," + projectNumber + "," + flightPlanName + "," + flightPlanNumber);
                if (error != ErrorCode.NoError)
                {
                    FileLogger.outputDebugLog(
                          "Cannot open project \"" + projectName + "\", " + projectNumber +
                          " 's flight plan \"" + flightPlanName + "\", " + flightPlanNumber + " ");
                    FileLogger.outputDebugLog("Error occured " + error);
                    // The early return carries the same code the method would return anyway. The
                    // branch exists to log which plan could not be opened.
                    return error;
                }
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        
        public ErrorCode openLoadedFlightPlanCommand()
        {
            // Starting from NoReply makes the loop below send its query at least once.
            ErrorCode error = ErrorCode.NoReply;
            try
            {
                // Asks again, after a short pause, until the server says a plan is loaded; the
                // calling thread stays blocked until then.
                while (error != ErrorCode.NoError)
                {
                    error = SendCommand("Is A Flight Plan Loaded");
                    if (error != ErrorCode.NoError)
                        Thread.Sleep(100);
                }
                FileLogger.outputDebugLog("Loading the new flight plan ....");
                // The configuration files are reloaded only after the server confirms that a plan
                // is loaded. Any exception from the reload is reported as ClientError.
                ConfigurationFilesLoader.Instance.LoadConfigurationFiles();
                FileLogger.outputDebugLog("Finish loading the new flight plan ....");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode requestAllPanelDataCommand()
        {
            ErrorCode error = ErrorCode.NoReply;
            try
            {
                // The server's reply text is discarded; only the send result is returned.
                error = SendCommand("Request All Panel Data");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode SetPhotoFlagging(ref bool flaggingStatus)
        {
            ErrorCode error = ErrorCode.NoError;
            String response = string.Empty;
            String header = string.Empty;
            String data = string.Empty;
            try
            {
                error = SendCommand("Set Photo Flagging", string.Empty, ref response);
                // The flag is reset to false after sending, so a failed request or an unparsable
                // reply reports false.
                flaggingStatus = false;
                if (error == ErrorCode.NoError)
                {
                    extractHeaderAndData(response, ref header, ref data);
                    // bool.Parse accepts "True" or "False" in any letter case. Any other data
                    // throws FormatException, which becomes ClientError with the flag still false.
                    flaggingStatus = bool.Parse(data);
                }
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode MoveWaypointMarker(Vector3 clickLocation, ref string response)
        {
            ErrorCode error = ErrorCode.NoError;
            // The response is cleared at the start and nothing assigns it later in this method.
            response = string.Empty;

            try
            {
                // The result of SendCommandCR is not stored and any exception is discarded. This
                // method therefore returns NoError whatever the send does.
                SendCommandCR("Move Waypoint Marker", Position.getPositionStringToSendToServer(clickLocation, ","));
            }
            catch (System.Exception)
            {
            }

            return error;
        }



        public ErrorCode MoveAirplane(Vector3 clickLocation)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // The click position is turned into comma-separated coordinates by
                // Position.getPositionStringToSendToServer, and the caller's code reflects only
                // the send result.
                error = SendCommand("Move Airplane", Position.getPositionStringToSendToServer(clickLocation, ","));
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }


        public ErrorCode StartSimulationCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Sends with an empty parameter string, unlike the one-argument commands, which
                // pass string.Empty through the overload.
                error = SendCommand("Start Simulation", string.Empty);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }


        public ErrorCode ToggleGpsCommand()
        {
            bool gpsStatus = false;
            // Shows an informational message box first and then sends the toggle. The returned GPS
            // state goes into a local variable and is not passed back to the caller.
            VbMsgBox.Display("This button can only be clicked once; new version of StartupGpsCommand can be called multiple times to " +
                " toggle GPS on/off on SnapShot  " + "\n\nAlso, click the button also triggers move waypoint command", VbMsgBox.ButtonOptions.vbInformation);
            return ToggleGpsCommand(ref gpsStatus);
        }
        public ErrorCode ToggleGpsCommand(ref bool gpsStatus)
        {

            ErrorCode error = ErrorCode.NoError;
            String response = string.Empty;
            String header = string.Empty;
            String data = string.Empty;
            try
            {
               error = SendCommand("Toggle GPS", string.Empty, ref response);
                // Same pattern as SetPhotoFlagging: the status is false unless the reply's data
                // part parses as a boolean. This catch logs the exception but not its stack trace.
                gpsStatus = false;
                if (error == ErrorCode.NoError)
                {
                    extractHeaderAndData(response, ref header, ref data);
                    gpsStatus = bool.Parse(data);
                }
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                error = ErrorCode.ClientError;
            }
            return error;
        }


        //copy this method to calling gui object
        private void ManualSequenceRunsCommandCallingExample()
        {
            // init start here
            ConfigurationFilesLoader.FlyPlanLoader_Instance.resetRunSequence();

            // Strips are looked up by run, section and leg. Each one is given the photo index to
            // start from and its place in the run order. ManualSequenceRunsCommand later sends
            // only strips whose sequenceNumber is greater than zero.
            FlyPlanStrip firstStrip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(1, 1, 1);
            firstStrip.photoOnIndex = firstStrip.firstPhotoIndex;
            firstStrip.sequenceNumber = 1;

            FlyPlanStrip secondStrip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(2, 1, 1);
            secondStrip.photoOnIndex = secondStrip.lastPhotoIndex;
            secondStrip.sequenceNumber = 3;

            FlyPlanStrip thirdStrip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(3, 1, 1);
            thirdStrip.photoOnIndex = thirdStrip.lastPhotoIndex;
            thirdStrip.sequenceNumber = 5;

            FlyPlanStrip fourthStrip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(4, 1, 1);
            fourthStrip.photoOnIndex = fourthStrip.lastPhotoIndex;
            fourthStrip.sequenceNumber = 2;

            FlyPlanStrip fourteenthStrip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(14, 1, 1);
            fourteenthStrip.photoOnIndex = fourteenthStrip.lastPhotoIndex;
            fourteenthStrip.sequenceNumber = 4;
            // init Ends here

            ConfigurationFilesLoader.TcpInteraction_Instance.ManualSequenceRunsCommand();

        }

        public ErrorCode ManualSequenceRunsCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            string msg = string.Empty;
            try
            {
                // Walks the strips in list order, not in sequence-number order. The server
                // receives the sequence numbers and handles the ordering.
                for (int i = 0; i < ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count; i++)
                {
                    FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.strips[i];
                    // Strips with sequence number zero or below are left out of the message.
                    if (strip.sequenceNumber <= 0)
                        continue;

                    // Each selected strip becomes
                    // "id,sectionId,legId,sequenceNumber,photoOnIndex;". For example run 1,
                    // section 1, leg 1, sequence 1 and photo index 0 gives "1,1,1,1,0;". With no
                    // selected strips, the command is sent with an empty parameter string.
                    msg += strip.id + "," +
                           strip.sectionId + "," +
                           strip.legId + "," +
                           strip.sequenceNumber + "," +
                           strip.photoOnIndex + ";";


                }

                Debug.Log("ManualSequenceRunsCommand(): parameters: " + msg);
                error = SendCommand("Manual Sequence Run", msg);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        [Obsolete("use SelectALineCommand (int lineId, int sectionId, int legId, Vector3 clickLocation) instead.")]
        public ErrorCode SelectALineCommand(int lineId, Vector3 clickLocation)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(lineId);
                Vector3 endPosition;
                // Picks whichever end of the strip is nearer the click. On a tie, the strict
                // less-than picks the end position.
                if (Vector3.Distance(strip.startPosition, clickLocation) < Vector3.Distance(strip.endPosition, clickLocation))
                {
                    endPosition = strip.startPosition;
                }
                else
                {
                    endPosition = strip.endPosition;
                }

                // Sends the run id followed by the chosen end's coordinates. The send result is
                // not kept, so only an exception changes the returned code from NoError.
                SendCommandCR("Select Flyline", lineId + "," + Position.getPositionStringToSendToServer(endPosition, ","));
                Debug.Log("Select A Line Command position " + endPosition.ToString());
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        [Obsolete("use SelectALineCommand (int lineId, int sectionId, int legId, Vector3 clickLocation) instead.")]
        public ErrorCode SelectALineCommand(int lineId, int sectionId, Vector3 clickLocation)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(lineId, sectionId);
                Vector3 endPosition;
                // Same nearest-end choice as the one-argument overload, with the section id added
                // to the lookup and to the parameters.
                if (Vector3.Distance(strip.startPosition, clickLocation) < Vector3.Distance(strip.endPosition, clickLocation))
                {
                    endPosition = strip.startPosition;
                }
                else
                {
                    endPosition = strip.endPosition;
                }

                SendCommandCR("Select Flyline", lineId + "," + sectionId + "," +
                    Position.getPositionStringToSendToServer(endPosition, ","));
                Debug.Log("Select A Line Command position " + endPosition.ToString());
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode SelectALineCommand(int lineId, int sectionId, int legId, Vector3 clickLocation)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Lookup uses run, section and leg, so strips with the same run and section but
                // different legs are told apart.
                FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(lineId, sectionId, legId);
                Vector3 endPosition;
                // Compares the displayed first and last photo positions, not the strip's start and
                // end points. For example distances of 3 and 5 pick the first photo position.
                if (Vector3.Distance(strip.displayedFirstPhotoPosition, clickLocation) < 
                        Vector3.Distance(strip.displayedLastPhotoPosition, clickLocation))
                {
                    endPosition = strip.displayedFirstPhotoPosition;
                }
                else
                {
                    endPosition = strip.displayedLastPhotoPosition;
                }

                // Parameters are run, section, leg and then the chosen photo position's
                // coordinates. As in the other overloads, the send result is ignored and only an
                // exception gives ClientError.
                SendCommandCR("Select Flyline", lineId + "," + sectionId + "," + legId + "," +
                    Position.getPositionStringToSendToServer(endPosition, ","));

                Debug.Log("Select A Line Command position " + endPosition.ToString());
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        [Obsolete("use AdjustALineCommandByIndex (int lineId, int sectionId, int legId,  int photoIndex, int displayPhotoIndex) instead.")]
        public ErrorCode AdjustALineCommand(int lineId, Vector3 oldLocation, Vector3 newLocation)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {

                // Sends the run id, then the old and the new position, each expanded into
                // comma-separated coordinates, all in one flat comma list.
                error = SendCommand("Adjust Flyline", lineId + "," +
                 Position.getPositionStringToSendToServer(oldLocation, ",") + "," +
                 Position.getPositionStringToSendToServer(newLocation, ","));

            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        [Obsolete("use AdjustALineCommandByIndex (int lineId, int sectionId, int legId,  int photoIndex, int displayPhotoIndex) instead.")]
        public ErrorCode AdjustALineCommandByIndex(int lineId, int sectionId, int photoIndex, int displayPhotoIndex)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode AdjustALineCommandByIndex(int lineId, int sectionId, int legId, int photoIndex, int displayPhotoIndex)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Sends run, section, leg, photo index and displayed photo index as five
                // comma-separated integers.
                error = SendCommand("Adjust Flyline By Index", string.Empty + lineId + "," + sectionId + "," + legId + "," +
                    photoIndex + "," + displayPhotoIndex);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode StopAdjustLineCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Stop Adjust Flyline");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode AbortLineCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // The send result is not kept, so this returns NoError unless an exception is
                // thrown.
                SendCommandCR("Abort Flyline", string.Empty);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode RequestMissedPhotoTakenCommand(string clientId, bool replyImmediately, string missedPhotoList, ref string response)
        {
            string parameters;
            ErrorCode error = ErrorCode.NoError;


            // The three parts are joined with semicolons, and the boolean is written as "True" or
            // "False". For example client "7", replyImmediately true and list "3,4" give
            // "7;True;3,4". This line runs before the try, but string concatenation here treats a
            // null part as empty.
            parameters = clientId + ";" + replyImmediately + ";" + missedPhotoList;
            try
            {
                error = SendCommand("Request Missed Photo Taken", parameters, ref response);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode RemoveThisClientFromMissedPhotoTakenFileUpdateCommand()
        {
            string parameters;
            ErrorCode error = ErrorCode.NoError;

            Debug.Log("TcpInteraction.RemoveThisClientFromMissedPhotoTakenFileUpdateCommand(): send the command.");

            // The client id stored on BuildRequirement is sent, not one passed in by the caller.
            parameters = ConfigurationFilesLoader.BuildRequirement_Instance.clientID;
            try
            {
                error = SendCommand("Remove This Client From Missed Photo Taken File Update", parameters);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode TriggerCameraCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Trigger Camera");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode PreselectRunsCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // The server receives "Auto Sequence Run", which is not the method's own name. Any
                // change must keep the command text, not the method name.
                error = SendCommand("Auto Sequence Run");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        //Problem with capitalization if using toString, opted to use ints instead
        public ErrorCode showLegsCommand(int whichLegs, bool shown)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // whichLegs is sent as an integer, followed by "True" or "False" for the
                // visibility flag.
                error = SendCommand("Show Legs", string.Empty + whichLegs + "," + shown);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode showAllLegsCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Show All Legs");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode resetLegsCommand(int whichLegs)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // The legs selector goes out on its own as a single integer parameter.
                error = SendCommand("Reset Legs", string.Empty + whichLegs);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode resetDefaultBlueLegsCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Reset Default Blue Legs");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode bringLegsToFrontCommand(int whichLegs)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Bring Legs to Front", string.Empty + whichLegs);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode saveSuspendedPhotographyCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Save suspend photograpy");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode resetSuspendedPhotographyCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Reset suspend photograpy");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode saveSkipPhotoCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Save skip photo");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode resetSkipPhotoCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Reset skip photo");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        //Single Run Majors:

        private ErrorCode legCommandForOneRun(string command, int runId, int sectionId)
        {
            return legCommandForOneRun(command, runId, sectionId, -1);
        }
        /// <summary>
        /// Every per-run action goes out as one "Leg Command For One Run" command, with the action
        /// text as the first parameter.
        /// </summary>
        private ErrorCode legCommandForOneRun(string command, int runId, int sectionId, int legId)
        {
            ErrorCode error = ErrorCode.NoError;
            string parameters = string.Empty;
            try
            {
                // A legId of -1 means "no leg" and drops the field. "Hide this leg" for run 2,
                // section 1, leg 3 sends "Hide this leg,2,1,3", while "Show blue markers" for run
                // 2, section 1 sends "Show blue markers,2,1". A real leg id of -1 therefore cannot
                // be sent.
                if (legId != -1)
                {
                    parameters = command + "," + runId +
                                  "," + sectionId + "," + legId;
                }
                else
                {
                    parameters = command + "," + runId +
                                  "," + sectionId;
                }
                error = SendCommand("Leg Command For One Run", parameters);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        //These single run major functions are in direct relation with the Right-Click-Context-Menu items
        public ErrorCode HideLegForOneRun(int runId, int sectionId, int legId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // The action text must match what the server expects exactly, since it is passed
                // through unchanged as the first parameter.
                error = legCommandForOneRun("Hide this leg", runId, sectionId, legId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode BringLegToFrontForOneRun(int runId, int sectionId, int legId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = legCommandForOneRun("Bring this leg to front", runId, sectionId, legId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode SendLegToBackForOneRun(int runId, int sectionId, int legId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = legCommandForOneRun("Send this leg to back", runId, sectionId, legId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode ShowBlueMarkersForOneRun(int runId, int sectionId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Marker commands apply to a whole run section and use the three-argument
                // overload, so no leg field is sent.
                error = legCommandForOneRun("Show blue markers", runId, sectionId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode ShowRedMarkersForOneRun(int runId, int sectionId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = legCommandForOneRun("Show red markers", runId, sectionId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode ShowBlackMarkersForOneRun(int runId, int sectionId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = legCommandForOneRun("Show black markers", runId, sectionId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode ShowAllMarkersForOneRun(int runId, int sectionId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = legCommandForOneRun("Show all markers", runId, sectionId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode SuspendPhotographyForOneRunLeg(int runId, int sectionId, int legId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Suspend and skip apply to a single leg. Their reset counterparts below only take
                // run and section.
                error = legCommandForOneRun("Suspend photography", runId, sectionId, legId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode SkipEverySecondPhotoForOneRunLeg(int runId, int sectionId, int legId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = legCommandForOneRun("Skip every second photo", runId, sectionId, legId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode ResetSuspendForOneRun(int runId, int sectionId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = legCommandForOneRun("Reset suspend photography", runId, sectionId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode ResetSkipForOneRun(int runId, int sectionId)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = legCommandForOneRun("Reset skip every second photo", runId, sectionId);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode ToggleChaining(bool chainingOnFlag)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // The flag is sent as "True" or "False", unlike the Sim commands, which send
                // numbers.
                error = SendCommand("Toggle Chaining", chainingOnFlag.ToString());
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        /// <summary>
        /// Maps true to -1 and false to 0 for the Sim commands' on/off values.
        /// </summary>
        private int convertBoolToValue(bool b)
        {
            if (b) return -1;
            return 0;
        }

        public ErrorCode SimCommandToggleSimulator(bool isOn)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Sim commands share the command name "Sim". The first comma-separated field
                // selects the action and the second carries a number; here "start,-1" turns it on
                // and "start,0" turns it off.
                error = SendCommand("Sim", "start," + convertBoolToValue(isOn));
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;


        }
        public ErrorCode SimCommandToggleAutoPilot(bool isOn)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Sim", "autopilot," + convertBoolToValue(isOn));
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;

        }
        public ErrorCode SimCommandToggleTurnSimulator(bool isOn)
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // This one puts a space after the comma, as in "turnsim, -1". The text is sent
                // exactly as written.
                error = SendCommand("Sim", "turnsim, " + convertBoolToValue(isOn));
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;

        }
        public ErrorCode SimCommandLeftBank()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Fixed parameter text with no caller input; the value after the comma is always
                // -1 for this action.
                error = SendCommand("Sim", string.Empty + "leftbank, -1");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode SimCommandLevel()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Sends "level, 0". The level, rate and single-step actions below always send 0 as
                // their value.
                error = SendCommand("Sim", string.Empty + "level, 0");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode SimCommandRightBank()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Sim", string.Empty + "rightbank, -1");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode SimCommandLeftRate()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Sim", string.Empty + "leftrate, 0");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode SimCommandRightRate()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Sim", string.Empty + "rightrate, 0");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }
        public ErrorCode SimCommandLeftOne()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Sim", string.Empty + "left1, 0");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;

        }
        public ErrorCode SimCommandRightOne()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Sim", string.Empty + "right1, 0");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;

        }
        public ErrorCode SimCommandLeftBankOne()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Sim", string.Empty + "left_bank1, 0");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;

        }
        public ErrorCode SimCommandRightBankOne()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                error = SendCommand("Sim", string.Empty + "right_bank1, 0");
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;

        }



        public ErrorCode sendNonexistCommand()
        {
            ErrorCode error = ErrorCode.NoError;
            try
            {
                // Sends the command name "NonexistingCommand" with no parameters and returns
                // whatever code the connection reports.
                error = SendCommand("NonexistingCommand", string.Empty);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }
            return error;
        }

        public ErrorCode logOffServer()
        {

            Debug.Log("TcpInteraction.logOffServer (): project: " + ConfigurationFilesLoader.UdpPacketProcessor_Instance.project);
            // When the current project number is below 1, nothing is sent and NoError is returned.
            // The project object is read for logging first, so it must exist.
            if (ConfigurationFilesLoader.UdpPacketProcessor_Instance.project.projectNumber < 1)
            {
                return ErrorCode.NoError;
            }
            ErrorCode error = ErrorCode.NoError;

            try
            {
                error = SendCommand("Client Log Off", string.Empty);
            }
            catch (System.Exception e)
            {
                FileLogger.outputDebugError(e);
                FileLogger.outputDebugError(e.StackTrace);
                error = ErrorCode.ClientError;
            }

            return error;
        }

        //VBMsgBox response
        private ErrorCode SendResponse(bool response)
        {

            // Maps true to 6 and false to 7 and sends the number as the "vbMsgBox Response"
            // parameter, the same command testingMsgBox sends.
            int responseValue;
            if (response)
                responseValue = 6;
            else
                responseValue = 7;

            return SendCommand("vbMsgBox Response", responseValue.ToString());
        }
    }
}
