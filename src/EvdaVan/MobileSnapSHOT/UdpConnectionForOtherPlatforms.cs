/*
 * Receives UDP text packets and passes them to a UdpPacketProcessor, using static state shared by
 * every caller. ConnectToServer reads the remote IP and port from NetworkConfigurations, binds a
 * UdpClient, and starts an asynchronous receive. Each completed receive decodes the bytes as
 * UTF-8, forwards the text only if it came from the configured remote IP, and then starts the next
 * receive. DisconnectFromServer closes and clears the client. That ends the chain, because the
 * next callback either finds the client null or gets an ObjectDisposedException.
 */
using System.Net.Sockets;
using System.Text;
using System;
using System.Net;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class UdpConnectionForOtherPlatforms
    {
        /// <summary>
        /// The handler that recv forwards packets to, set on each successful ConnectToServer.
        /// </summary>
        static UdpPacketProcessor packetProcessor;
        /// <summary>
        /// Starts as the local bind endpoint; EndReceive then overwrites it with each packet's
        /// sender.
        /// </summary>
        static IPEndPoint remoteIpEndPoint;

        public static UdpClient client;
        /// <summary>
        /// Holds the text of the most recent packet, whatever its sender.
        /// </summary>
        public static string theReceivedPackets;
        #region Private static Members holding values for multicast address and port.
        static string remoteIP = string.Empty;
        static string multicastGroupIp = string.Empty;
        static int remotePort = -1;
        static int localPort = -1;
        #endregion

        public static void ConnectToServer(UdpPacketProcessor processor)
        {
            // A second connect while a client exists is ignored, so the processor and settings
            // from the first call stay in use.
            if (client != null)
            {
                UnityEngine.Debug.Log("UdpConnectionForOtherPlatforms.ConnectToServer: Udp connection already established");
                return;
            }
            UnityEngine.Debug.Log("UdpConnectionForOtherPlatforms.ConnectToServer()");
            try
            {
                packetProcessor = processor;

                NetworkConfigurations.RetrieveSettings("UdpPacketProcessor", ref remoteIP, ref multicastGroupIp, ref remotePort);
                UnityEngine.Debug.Log("Create a new UDP client connects to remote IP and port: " + remoteIP + ": " + remotePort);

                // A loopback remote IP binds to that address; any other binds to all local
                // interfaces. In both cases the local port is remotePort.
                if (IPAddress.IsLoopback(IPAddress.Parse(remoteIP)))
                {
                    remoteIpEndPoint = new IPEndPoint(IPAddress.Parse(remoteIP), remotePort);
                }
                else
                {
                    remoteIpEndPoint = new IPEndPoint(IPAddress.Any, remotePort);
                }

                client = new UdpClient(remoteIpEndPoint);
                client.BeginReceive(new AsyncCallback(recv), null);
                UnityEngine.Debug.Log("Connect sucessfully to the broadcast server; starting an asynchronous thread to receive updates from server");
            }
            catch (SocketException sockex)
            {
                UnityEngine.Debug.LogError("Fail to connect to server due to a socket exception: ");
                UnityEngine.Debug.LogError("Exception Error Code: " + sockex.ErrorCode);
                UnityEngine.Debug.LogError("Socket Error Code: " + sockex.SocketErrorCode);
                UnityEngine.Debug.LogError("Socket NativeErrorCode Code: " + sockex.NativeErrorCode);
                UnityEngine.Debug.LogError("Socket Message: " + sockex.Message);
                UnityEngine.Debug.LogError("Socket ToString: " + sockex.ToString());
                UnityEngine.Debug.LogError("Socket StackTrace: " + sockex.StackTrace);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError("Fail to connect to server due to a general exception: ");
                UnityEngine.Debug.LogError(ex.ToString());
                UnityEngine.Debug.LogError(ex.StackTrace);
            }
        }// end ConnectToServer

        /// Executed when receiving packets
        private static void recv(IAsyncResult res)
        {
            try
            {
                // A late callback after DisconnectFromServer cleared the client does nothing and
                // starts no new receive.
                if (client == null)
                    return;

                string msg;
                byte[] bytes = client.EndReceive(res, ref remoteIpEndPoint);
                msg = Encoding.UTF8.GetString(bytes);

                theReceivedPackets = Encoding.UTF8.GetString(bytes);

                // Packets from any other address are dropped, but receiving still continues below.
                if (remoteIpEndPoint.Address.Equals(IPAddress.Parse(remoteIP)))
                {
                    packetProcessor.processPackets(msg);
                }
                if (client != null)
                {
                    // Each callback starts the next receive, so receiving goes on one packet at a
                    // time until the client is cleared.
                    client.BeginReceive(new AsyncCallback(recv), null);
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex.ToString());
                UnityEngine.Debug.LogError(ex.StackTrace);
                // Keep receiving after a failed packet unless the client has been closed.
                if (client != null && !(ex is ObjectDisposedException))
                {
                    try
                    {
                        client.BeginReceive(new AsyncCallback(recv), null);
                    }
                    catch (Exception rex)
                    {
                        UnityEngine.Debug.LogError(rex.ToString());
                    }
                }
            }
        } // end recv()

        // By closing the sockets and canceling the threads to receive ...
        // the thread will throw an error and that error decides whether continue to receive or stop receiving...
        public static void DisconnectFromServer()
        {
            try
            {
                UnityEngine.Debug.Log(
                    "UdpConnectionForOtherPlatforms.DisconnectFromServer(): Close the UDP connection");
                // If no client was ever created, this throws and is caught below, which still
                // leaves client null.
                client.Close();
                client = null;
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex.ToString());
                UnityEngine.Debug.LogError(ex.StackTrace);
                client = null;
            }
        }   // end DisconnectFromServer

        /// <summary>
        /// These are empty instance methods; all connection state and behavior are static.
        /// </summary>
        void Start()
        {
        }

        void Update()
        {
        }
    }
}
