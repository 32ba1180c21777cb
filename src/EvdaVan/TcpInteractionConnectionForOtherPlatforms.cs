#if !UNITY_WSA && !UNITY_WP8
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace EvdaVan
{
    namespace MobileSnapSHOT
    {
        public class TcpInteractionConnectionForOtherPlatforms : MonoBehaviour
        {
            void Start ()
            {
                UnityEngine.Debug.Log ("TcpInteractionConnectionForOtherPlatforms.Start(): ");
            }
            public static Socket client = null;
            private string lastPacket = string.Empty;
            private string lastPacketHeader = string.Empty;
            private string lastPacketData = string.Empty;
            public bool waitingForReply = false;
            const String eof = "<EOF>";

            private string remoteIP = string.Empty;
            private int remotePort = -1;

            private TcpInteraction.ErrorCode recievedTcpInteraction;
            private string responseString = string.Empty;
            private string commandStartsTimer = string.Empty;
            private System.Threading.Timer cleanUpBufferTimer;
            // Taken by each thread that sends on or reads from the socket, so the clean-up timer's
            // reads and a command's reply do not interleave.
            private readonly object socketLock = new object ();

            public void connectToTcpServer ()
            {
                if (client != null) return;

                try {
                    string remoteIP = string.Empty;
                    int remotePort = -1;
                    NetworkConfigurations.RetrieveSettings ("TcpInteraction", ref remoteIP, ref remotePort);

                    client = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    FileLogger.outputDebugLog ("Begin connect to TCP Interaction server: " + remoteIP + ":" + remotePort, true);
                    while (true) {
                        try {
                            client.Connect (remoteIP, remotePort);
                            cleanUpBufferTimer = new System.Threading.Timer (OnTimedEvent);
                            break;
                        } catch (Exception) {
                            // A socket whose connect failed is not used again: a new one tries
                            // after a short pause.
                            client.Close ();
                            Thread.Sleep (100);
                            client = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        }
                    }

                    client.ReceiveTimeout = 10000;
                    client.SendTimeout = client.ReceiveTimeout;

                    FileLogger.outputDebugLog ("Finish connect to TCP Interaction server", true);

                } catch (Exception e) {
                    FileLogger.outputDebugError (e.ToString (), true);
                    FileLogger.outputDebugError (e.StackTrace, true);
                }
            }

            private void OnTimedEvent (object source)
            {
                if (client == null) return;
                UnityEngine.Debug.Log ("TcpInteractionConnectionForOtherPlatforms.OnTimedEvent(): commandStartsTimer: " + commandStartsTimer);
                TcpInteraction.ErrorCode recievedTcpInteraction = TcpInteraction.ErrorCode.NoError;

                int maxStringBufferSize = 256;
                Byte[] bytes2 = new Byte[maxStringBufferSize];

                byte[] eofBytes = System.Text.Encoding.ASCII.GetBytes (eof);
                string responseString = string.Empty;
                recievedTcpInteraction = TcpInteraction.ErrorCode.NoReply;
                while (client.Available != 0 || recievedTcpInteraction == TcpInteraction.ErrorCode.NoReply) {
                    lock (socketLock) recievedTcpInteraction = ProcessReceivedResponse (ref responseString);
                }
                UnityEngine.Debug.Log ("TcpInteractionConnectionForOtherPlatforms.OnTimedEvent(): set waitingForReply to false " );
                waitingForReply = false;
            }

            public void disconnectFromServer ()
            {
                try {
                    UnityEngine.Debug.Log ("Disconnect TCP Interaction client");
                    if (client.Connected) {
                        client.Close ();
                    }
                    // Release the socket.   
                    client = null;
                } catch (Exception e) {
                    UnityEngine.Debug.Log (e.ToString ());
                    UnityEngine.Debug.Log (e.StackTrace);
                    client = null;
                }
            }

            public void SendCommandCR (string requestCommand, string parameters)
            {
                StartCoroutine (SendCommandCoroutine (requestCommand, parameters));
            }

            private IEnumerator SendCommandCoroutine (string requestCommand, string parameters)
            {
                bool urgent = (String.Compare (requestCommand, "vbMsgBox Response") == 0);
                bool flylineCommand = (string.Compare (requestCommand, "Move Waypoint Marker") == 0)
                                || (string.Compare (requestCommand, "Select Flyline") == 0) || (String.Compare (requestCommand, "Abort Flyline") == 0)
                                || (string.Compare (requestCommand, "Adjust Flyline By Index") == 0) || (string.Compare (requestCommand, "Stop Adjust Flyline") == 0)
                                || (string.Compare (requestCommand, "Manual Sequence Run") == 0);

                FileLogger.outputDebugLog ("Attempt to send command: " + requestCommand, true);
                if (!this.waitingForReply || urgent || flylineCommand) {
                    FileLogger.outputDebugLog ("Sending request command: " + requestCommand + ":" + parameters, true);
                    try {
                        waitingForReply = true;
                        Byte[] sendBytes = Encoding.ASCII.GetBytes (requestCommand + ":" + parameters);
                        lock (socketLock) {
                            client.Send (sendBytes);
                            StartCoroutine (ProcessReceivedResponse ());
                        }
                        FileLogger.outputDebugLog ("Done processing response for the command: " + requestCommand + ":" + parameters, true);
                        if (!urgent) {
                            waitingForReply = false;
                        }
                        yield break;
                    } catch (Exception e) {
                        FileLogger.outputDebugError (e, true);
                        FileLogger.outputDebugError (e.StackTrace, true);
                        recievedTcpInteraction = TcpInteraction.ErrorCode.ClientError;
                    }
                } else {
                    FileLogger.outputDebugLog ("Non coroutine commands need to wait for reply for previous command", true);
                }
            }

            public TcpInteraction.ErrorCode SendCommand (string requestCommand, string parameters, ref string response)
            {
                bool urgent = (String.Compare (requestCommand, "vbMsgBox Response") == 0);
                urgent = false;
                TcpInteraction.ErrorCode result = TcpInteraction.ErrorCode.NoError;
                Stopwatch watch = new Stopwatch ();
                if (!this.waitingForReply || urgent) {
                    FileLogger.outputDebugLog ("Sending request command: " + requestCommand + ":" + parameters, true);
                    try {
                        waitingForReply = true;
                        Byte[] sendBytes = Encoding.ASCII.GetBytes (requestCommand + ":" + parameters);
                        lock (socketLock) {
                            client.Send (sendBytes);
                            result = ProcessReceivedResponse (ref response);
                        }
                        FileLogger.outputDebugLog ("Done processing response for the command: " + requestCommand + ":" + parameters, true);
                        if (!urgent && result != TcpInteraction.ErrorCode.NoReply) {
                            waitingForReply = false;
                        }
                        if (result == TcpInteraction.ErrorCode.NoReply) {
                            commandStartsTimer = requestCommand;
                            cleanUpBufferTimer.Change(0, Timeout.Infinite);
                        }
                        return result;
                    } catch (Exception e) {
                        FileLogger.outputDebugError (e, true);
                        FileLogger.outputDebugError (e.StackTrace, true);
                        result = TcpInteraction.ErrorCode.ClientError;
                    }
                } else {
                    UnityEngine.Debug.Log ("Still waiting for reply for previous command");
                    FileLogger.outputDebugLog ("Still waiting for reply for previous command", true);
                    result = TcpInteraction.ErrorCode.WaitingForPreviousCommand;
                }
                return result;
            }


            // Receive the response from the remote device.
            String extractReceivePacket ()
            {
                StringBuilder sb = new StringBuilder ();
                try {
                    int maxStringBufferSize = 256;
                    Byte[] bytes2 = new Byte[maxStringBufferSize];
                    Byte[] previousBytes = new Byte[maxStringBufferSize];
                    Boolean hasPreviousBytes = false;

                    String responseString = string.Empty;
                    int bytesReceived = -1;
                    int eofIndex, eofIndex2;

                    var receiveTimeOutStopWatch = new DateTime ();
                    Stopwatch watch = new Stopwatch ();

                    byte[] eofBytes = System.Text.Encoding.ASCII.GetBytes (eof);

                    {
                        receiveTimeOutStopWatch = DateTime.Now;
                        watch.Start ();
                        // wait for the data to be available
                        while (client.Available == 0) {
                            if (watch.ElapsedMilliseconds > 10000) {
                                UnityEngine.Debug.Log ("Times out due to no response from the server");
                                responseString = string.Empty;
                                return responseString;
                            }
                        }
                        UnityEngine.Debug.Log ("TcpInteractionConnectionForOtherPlatforms.extractReceivePacket(): " + string.Format (watch.ElapsedMilliseconds.ToString (), "000,000,000,000") + " ms elapsed before get any reply from the server.");
                        watch.Stop ();
                    }

                    watch.Start ();

                    while (true) {
                        if (bytesReceived > 0) {
                            for (int i = 0; i < bytes2.Length; i++) {
                                previousBytes [i] = bytes2 [i];
                            }
                            hasPreviousBytes = true;
                        }
                        bytesReceived = client.Receive (bytes2, SocketFlags.Peek);
                        FileLogger.outputDebugLog ("bytesReceived: ", true);
                        eofIndex = NetworkUtilities.FirstIndexOfArray2 (bytes2, eofBytes);
                        FileLogger.outputDebugLog ("eofIndex: " + eofIndex, true);
                        if (eofIndex >= 0) {
                            maxStringBufferSize = eofIndex + eofBytes.GetLength (0);
                            bytes2 = new Byte[maxStringBufferSize];
                            client.Receive (bytes2);
                            responseString = Encoding.UTF8.GetString (bytes2);
                            sb.Append (responseString);
                            break;
                        }
                        if (hasPreviousBytes) {
                            UnityEngine.Debug.Log ("TcpInteractionConnectionForOtherPlatforms.extractReceivePacket(): check for part of eofbytes in previously received bytes");
                            //check if part of the eofBytes are in the previously recevied bytes
                            byte[] previousBytesSlice;
                            for (int i = eofBytes.Length - 2; i >= 0; i--) {
                                Boolean matchPrevious = true;
                                int index = previousBytes.Length - 1;
                                for (int j = i; j >= 0; j--) {
                                    if (previousBytes [index] != eofBytes [j]) {
                                        matchPrevious = false;
                                        break;
                                    }
                                    index--;
                                }
                                Boolean matchCurrent = true;
                                int currentIndex = 0;
                                for (int j = i + 1; j < eofBytes.Length; j++) {
                                    if (bytes2 [currentIndex] != eofBytes [j]) {
                                        matchCurrent = false;
                                        break;
                                    }
                                    currentIndex++;
                                }
                                if (matchPrevious && matchCurrent) {
                                    UnityEngine.Debug.Log ("TcpInteractionConnectionForOtherPlatforms.extractReceivePacket(): part of eofBytes are in the previously received bytes.");
                                    bytes2 = new Byte[currentIndex + 1];
                                    break;
                                }
                            }
                        }

                        bytesReceived = client.Receive (bytes2);
                        responseString = Encoding.UTF8.GetString (bytes2.Slice (0, (bytesReceived - 1)));      
                        sb.Append (responseString);

                        if (bytes2.Length < maxStringBufferSize) {
                            break;
                        }
                    }
                } catch (Exception e) {
                    FileLogger.outputDebugError (e, true);
                    FileLogger.outputDebugError (e.StackTrace, true);
                }
                return sb.ToString ().Replace (eof, string.Empty);
            }

            IEnumerator ProcessReceivedResponse ()
            {
                recievedTcpInteraction = TcpInteraction.ErrorCode.NoError;
                responseString = string.Empty;
                try {
                    string receivedString;
                    string header = string.Empty;
                    string data = string.Empty;
                    var receiveTimeOutStopWatch = new DateTime ();
                    FileLogger.outputDebugLog ("Client receiver will time out after " + client.ReceiveTimeout + " ms.", true);
                    while (true) {
                        if (lastPacketHeader.Equals ("vbMsgBox")) {
                            receivedString = lastPacket;
                            header = lastPacketHeader;
                            data = lastPacketData;
                        } else {
                            receiveTimeOutStopWatch = DateTime.Now;
                            receivedString = extractReceivePacket ();
                            FileLogger.outputDebugLog ("ProcessReceivedResponse() receives a packet: " + receivedString, true);
                            ConfigurationFilesLoader.TcpInteraction_Instance.extractHeaderAndData (receivedString, ref header, ref data);
                            lastPacket = receivedString;
                            lastPacketHeader = header;
                            lastPacketData = data;
                        }
                        if (string.Compare (header, "Error") == 0) {
                            FileLogger.outputDebugLog ("Server error response: " + receivedString, true);
                            UnityEngine.Debug.Log ("TcpInteraction: Server error response: " + receivedString);
                            recievedTcpInteraction = TcpInteraction.ErrorCode.ServerError;
                            ConfigurationFilesLoader.TcpInteraction_Instance.recordErrorCommand (data);
                            yield break;
                        }
                        if (string.Compare (header, "Status") == 0) {
                            string headerInside = string.Empty, dataInside = string.Empty;
                            ConfigurationFilesLoader.TcpInteraction_Instance.extractHeaderAndData (data, ref headerInside, ref dataInside);
                            if (string.Compare (headerInside, "Command Completed") == 0 || string.Compare (headerInside, "Command Accepted") == 0) {
                                FileLogger.outputDebugLog ("Server command complete response: " + receivedString, true);
                                responseString = dataInside.ToString ();
                                recievedTcpInteraction = TcpInteraction.ErrorCode.NoError;
                                yield break;
                            } else {
                                FileLogger.outputDebugLog ("Server status response: " + receivedString, true);
                            }
                        }
                        if (String.Compare (header, "vbMsgBox") == 0) {
                            string vbMessage = "";
                            int vbDefaultButton = -1;
                            string vbButtonsString = "";
                            ConfigurationFilesLoader.TcpInteraction_Instance.parseMsgBoxRequest (data, ref vbMessage, ref vbDefaultButton, ref vbButtonsString);
                            lastPacketHeader = string.Empty;
                        }
                    }
                } catch (Exception e) {
                    FileLogger.outputDebugError (e, true);
                    FileLogger.outputDebugError (e.StackTrace, true);
                    recievedTcpInteraction = TcpInteraction.ErrorCode.ClientError;
                }
                recievedTcpInteraction = TcpInteraction.ErrorCode.NoError;
            }

            TcpInteraction.ErrorCode ProcessReceivedResponse (ref string response)
            {
                TcpInteraction.ErrorCode recievedTcpInteraction = TcpInteraction.ErrorCode.NoError;
                response = string.Empty;

                Stopwatch watch = new Stopwatch ();
                watch.Start ();
                try {
                    string receivedString;
                    string header = string.Empty;
                    string data = string.Empty;
                    var receiveTimeOutStopWatch = new DateTime ();
                    FileLogger.outputDebugLog ("Client receiver will time out after " + client.ReceiveTimeout + " ms.", true);

                    while (true) {
						if (watch.ElapsedMilliseconds > 10000 && ConfigurationFilesLoader.UdpPacketProcessor_Instance.SnapShotSceneLoaded) {
                            return TcpInteraction.ErrorCode.NoReply;
                        }
                        if (lastPacketHeader.Equals ("vbMsgBox")) {
                            receivedString = lastPacket;
                            header = lastPacketHeader;
                            data = lastPacketData;
                        } else {
                            receiveTimeOutStopWatch = DateTime.Now;
                            receivedString = extractReceivePacket ();
                            if (receivedString.Length == 0) {
                                return TcpInteraction.ErrorCode.NoReply; 
                            }
                            FileLogger.outputDebugLog ("ProcessReceivedResponse() receives a packet: " + receivedString, true);
                            ConfigurationFilesLoader.TcpInteraction_Instance.extractHeaderAndData (receivedString, ref header, ref data);
                            lastPacket = receivedString;
                            lastPacketHeader = header;
                            lastPacketData = data;
                        }
                        if (string.Compare (header, "Error") == 0) {
                            FileLogger.outputDebugLog ("Server error response: " + receivedString, true);
                            UnityEngine.Debug.Log ("TcpInteraction: Server error response: " + receivedString);

                            ConfigurationFilesLoader.TcpInteraction_Instance.recordErrorCommand (data);
                            return TcpInteraction.ErrorCode.ServerError;
                        }
                        if (string.Compare (header, "Status") == 0) {
                            string headerInside = string.Empty, dataInside = string.Empty;
                            ConfigurationFilesLoader.TcpInteraction_Instance.extractHeaderAndData (data, ref headerInside, ref dataInside);
                            if (string.Compare (headerInside, "Command Completed") == 0 || string.Compare (headerInside, "Command Accepted") == 0) {
                                FileLogger.outputDebugLog ("Server command complete response: " + receivedString, true);
                                response = dataInside.ToString ();
                                return TcpInteraction.ErrorCode.NoError;
                            } else {
                                FileLogger.outputDebugLog ("Server status response: " + receivedString, true);
                            }
                        }
                        if (String.Compare (header, "vbMsgBox") == 0) {
                            string vbMessage = "";
                            int vbDefaultButton = -1;
                            string vbButtonsString = "";
                            ConfigurationFilesLoader.TcpInteraction_Instance.parseMsgBoxRequest (data, ref vbMessage, ref vbDefaultButton, ref vbButtonsString);
                            lastPacketHeader = string.Empty;
                            if (recievedTcpInteraction == TcpInteraction.ErrorCode.ServerError) {
                                return recievedTcpInteraction;
                            }
                        }
                    }
                } catch (Exception e) {
                    FileLogger.outputDebugError (e, true);
                    FileLogger.outputDebugError (e.StackTrace, true);
                    recievedTcpInteraction = TcpInteraction.ErrorCode.ClientError;
                }
                return recievedTcpInteraction;
            }
        }
    }
}
#endif
