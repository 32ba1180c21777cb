/*
 * Fetches named files from a TCP server into public MemoryStream fields that other loaders read,
 * and keeps a session list of commands the server rejected. Every request goes through
 * requestAndReceiveFile, which lets one caller at a time use the connection made by
 * connectToTcpServer. That method returns an empty stream when the connection is busy or the
 * caller is on the wrong thread. Before Start runs, any thread may request files, and
 * getConfigurationFiles pulls the startup set this way. After Start, only the background retrieval
 * thread may request files, and it repeatedly drives the flight plan loader's refresh calls.
 * OnDestroy disconnects and sets the flag that ends that loop.
 */
using UnityEngine;
using System.IO;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

namespace EvdaVan.MobileSnapSHOT
{
    //Class responsible for retrieving memory stream files from a tcp server.
    //Should have only one instance, managed by a parent-most base class.
    public class TcpFileRequester : MonoBehaviour
    {
        /// <summary>
        /// Each stream field holds the latest reply for one file. A new request replaces the
        /// reference without disposing the old stream, and a refused request stores an empty stream
        /// here rather than null.
        /// </summary>
        public MemoryStream BoolMemoryStream;
        public MemoryStream CamMidasMemoryStream;
        public MemoryStream ServerSupportedClientFeaturesMemoryStream;
        public MemoryStream ConfDispMemoryStream;
        public MemoryStream FerryPlansMemoryStream;
        public MemoryStream BoundingBoxMemoryStream;
        public MemoryStream FlightPlanCenterMemoryStream;
        public MemoryStream FlightPlanMemoryStream;
        public MemoryStream AirspaceMemoryStream;
        public MemoryStream GISMemoryStream;
        public MemoryStream BackgroundRasterMemoryStream;
        public MemoryStream BackgourndRasterInfoMemoryStream;
        public MemoryStream TRGMemoryStream;
        public MemoryStream VORMemoryStream;
        public MemoryStream VorWaypointTextsMemoryStream;
        public MemoryStream PhotoPositionMemoryStream;
        public MemoryStream PhotoPositionAdditionalInfoMemoryStream;
        public MemoryStream PhotoTakenMemoryStream;
        public MemoryStream PhotoTakenInThisSessionMemoryStream;
        public MemoryStream LastRunPhotoIndicesMemoryStream;
        public MemoryStream PhotoFlaggedMemoryStream;
        public MemoryStream DisplayPanelMemoryStream;
        public MemoryStream ToolbarMemoryStream;
        public MemoryStream IniMemoryStream;
        public MemoryStream SubflightPlanMemoryStream;
        public MemoryStream MissedPhotoTakenMemoryStream;
        public MemoryStream ColorSettingsMemoryStream;

        /// <summary>
        /// Guards only the test-and-set of connectionInUse; the network call itself runs outside
        /// the lock.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// True while one caller is inside connection.requestAndReceiveFile; other callers that see
        /// it get an empty stream instead of waiting.
        /// </summary>
        private bool connectionInUse;
        /// <summary>
        /// Distinct command names the server reported as unsupported. It is created in
        /// connectToTcpServer, so recordErrorCommand and printCommandsUnrecognizedByServer depend
        /// on that call having run.
        /// </summary>
        private List<string> unrecognizedCommands;

        public bool MissedPhotoTakenMemoryStreamNeedUpdate;

        private System.Threading.Thread retrievalThread;
        /// <summary>
        /// Set by OnDestroy; RetrievalProcedure checks it before each step and each pass of its
        /// loop.
        /// </summary>
        private bool stopRetrievalThread = false;
        /// <summary>
        /// Once true, requestAndReceiveFile refuses every thread except retrievalThread.
        /// </summary>
        private bool retrievalThreadStarted = false;

        /// <summary>
        /// Null until connectToTcpServer runs; every file request goes through it.
        /// </summary>
        private TcpFileConnectionForOtherPlatforms connection;

        public bool retrieveLargeFile = false;

        /// <summary>
        /// Has to run before any file request because it creates both the connection and the
        /// rejected-command list; calling it again replaces both and drops the commands recorded so
        /// far.
        /// </summary>
        public void connectToTcpServer()
        {
            Debug.Log("Getting file requester for other platforms");

            connection = new TcpFileConnectionForOtherPlatforms();
            connection.connectToTcpServer();

            unrecognizedCommands = new List<string>();
        }

        /// <summary>
        /// Unity calls this once the component is live, so files that other threads need must be
        /// requested before then. The thread field is assigned before the flag is set, so the
        /// thread check in requestAndReceiveFile has a thread to compare against.
        /// </summary>
        void Start ()
        {
            retrievalThread = new System.Threading.Thread (RetrievalProcedure);
            retrievalThreadStarted = true;
            retrievalThread.Start ();
        }

        /// <summary>
        /// Parses a server error reply shaped as prefix:error type:command. For example, 'ERR: No
        /// such command: Request GIS File' splits into three parts, giving error type 'No such
        /// command' and command 'Request GIS File', which is then recorded once. Replies with fewer
        /// than three parts are ignored, and any text after a third colon is dropped from the
        /// command.
        /// </summary>
        public void recordErrorCommand(string responsePacket)
        {
            try
            {
                char[] splitter = { ':' };
                string[] separatedPacket = responsePacket.Split (splitter);
                if (separatedPacket.Length < 3)
                    return;
                string command = separatedPacket [2].Trim ();
                string errorType = separatedPacket [1].Trim ();
                // Only these two exact, case-sensitive messages count as unrecognized commands;
                // any other error type is just logged.
                if (string.Compare (errorType, "Does not support such command") == 0 || string.Compare (errorType, "No such command") == 0)
                {
                    // A linear scan keeps the list free of duplicates, so repeated rejections of
                    // one command are stored once.
                    for(int i = 0; i < unrecognizedCommands.Count; i++)
                    {
                        if (string.Compare (command, unrecognizedCommands [i]) == 0)
                            return;
                    }
                    unrecognizedCommands.Add (command.ToString ());
                }
                else
                    Debug.Log ("TcpFileRequester.recordErrorCommand(): Not a unrecognized command error");
            }
            catch (Exception e)
            {
                Debug.LogError (e.ToString ());
                Debug.LogError (e.StackTrace);
                Debug.LogError ("Error occured when record file command error: " + responsePacket);
            }
        }

        /// <summary>
        /// Builds one line with a trailing separator, so a list of 'A' and 'B' gives 'A, B, '; an
        /// empty list logs the no-errors message instead.
        /// </summary>
        public void printCommandsUnrecognizedByServer()
        {
            string concatedString = string.Empty;
            for (int i = 0; i < unrecognizedCommands.Count; i++)
            {
                concatedString += (unrecognizedCommands[i] + ", ");
            }
            if (concatedString != string.Empty)
                Debug.Log ("Unrecognized file request commands by the server in this session: " + concatedString);
            else
                Debug.Log ("No file request command is unrecognized by the server in this session.");
        }

        // Send a request for a file to the Tcp server. The server's response is decoded into a memory stream and returned by this method.
        private MemoryStream requestAndReceiveFile(string Command)
        {
            return requestAndReceiveFile (Command, string.Empty);
        }

        /// <summary>
        /// Callers must handle both an empty stream (connection busy, or wrong thread after Start)
        /// and any exception thrown by the connection, which propagates unchanged.
        /// </summary>
        private MemoryStream requestAndReceiveFile(string Command, string optionalParameters)
        {
            // somebody is already using the connection, so return an empty file
            if (connectionInUse)
                return new MemoryStream ();

            // After Start, only the retrieval thread may use the connection. Other callers get an
            // empty stream, and the error is logged only when running inside the editor.
            if (retrievalThreadStarted && !retrievalThread.Equals (System.Threading.Thread.CurrentThread))
            {
                if (ConfigurationFilesLoader.runInsideEditor)
                    Debug.LogError ("Do not request file from non-retrieval thread after snapSHOT scene is loaded.\nCommand failed: " + Command + ": " + optionalParameters);
                return new MemoryStream ();
            }

            // locking connectionInUse flag
            lock (lockObject)
            {
                // somebody just locked before I could get the key, do not enter critical zone
                if (connectionInUse)
                    return new MemoryStream ();

                connectionInUse = true;
            }
            // Send the request and receive a memory stream. This is the critical zone within which only one thread can be in at a time
            MemoryStream returArr;
            try
            {
                returArr = connection.requestAndReceiveFile (Command, optionalParameters);
            }
            finally
            {
                // Cleared in finally so that a thrown network error does not leave the connection
                // marked busy, which would turn every later request into an empty stream.
                connectionInUse = false;
            }
            return returArr;
        }

        /// <summary>
        /// Position is initialized before any file arrives. The requests must come from the
        /// retrieval thread or happen before Start; otherwise each one returns an empty stream.
        /// </summary>
        public void getConfigurationFiles()
        {
            // Statically initialize position class
            Position.initializeType ();

            // Retrieve all the configuration files...
            requestConfigurationFiles ();
        }

        /// <summary>
        /// Reads the project list from a local file, not from the server. On a read error it logs
        /// and keeps whatever lines were read before the failure, possibly none, and the result is
        /// always sorted with the default culture-aware string order.
        /// </summary>
        public List<string> getProjectList()
        {
            List<string> projectList = new List<string> ();
            try
            {
                // A relative path, resolved against the process working directory.
                string path = "Assets/Config Files/ProjectList.txt";
                StreamReader reader = File.OpenText(path);
                while(!reader.EndOfStream)
                {
                    projectList.Add (reader.ReadLine ());
                }
            } 
            catch (Exception e)
            {
                Debug.LogError (e);
                Debug.LogError (e.StackTrace);
            }
            projectList.Sort ();
            return projectList;
        }

        /// <summary>
        /// Reads flight plan names line by line from a local file and returns them sorted. A read
        /// error is logged and leaves whatever lines were read before it.
        /// </summary>
        public List<string> getFlightPlanList(string projectName, int projectNumber)
        {
            List<string> flightPlanList = new List<string> ();
            try
            {
                string path = "Assets/Config Files/FlightPlanList.txt";
                StreamReader reader = File.OpenText(path);
                while(!reader.EndOfStream)
                {
                    flightPlanList.Add (reader.ReadLine ());
                }

            } 
            catch (Exception e)
            {
                Debug.LogError (e);
                Debug.LogError (e.StackTrace);
            }
            flightPlanList.Sort ();
            return flightPlanList;
        }

        // Determine if network has dropped (time out)
        private bool isNetworkTimedOut(Exception ex)
        {
            bool timedOut = false;
            if (ex is System.Net.Sockets.SocketException)
            {
                System.Net.Sockets.SocketException socketEx = (System.Net.Sockets.SocketException)ex;
                if (socketEx.SocketErrorCode == System.Net.Sockets.SocketError.TimedOut)
                    timedOut = true;
            }
            return timedOut;
        }

        public void RetrieveBackgroundRasterMemoryStream(int rasterIndex)
        {
        }

        /// <summary>
        /// The raster index is sent as decimal text as the optional parameter, so 3 is sent as '3'.
        /// </summary>
        public void RetrieveBackgroundRasterInfoMemoryStream(int rasterIndex)
        {
            try
            {
                BackgourndRasterInfoMemoryStream = requestAndReceiveFile ("Request Background Raster Info File", rasterIndex.ToString());
            } catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// disposeMemoryStream cannot clear these fields, so both keep referring to disposed
        /// streams until they are reassigned.
        /// </summary>
        public void DisposeBackgroundRasterMemoryStreams()
        {
            disposeMemoryStream (BackgroundRasterMemoryStream);
            disposeMemoryStream (BackgourndRasterInfoMemoryStream);
        }

        /// <summary>
        /// Re-fetches the four photo state files in a fixed order. A timeout moves on to the next
        /// file, while any other exception skips the rest; a failure on PhotoTakenPositions, for
        /// example, leaves the flagged and this-session streams holding their previous values.
        /// </summary>
        public void ReRequestPhotoTakenFiles()
        {
            try
            {
                LastRunPhotoIndicesMemoryStream = requestAndReceiveFile ("Request LastRunPhotoIndices File");
            } catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                PhotoTakenMemoryStream = requestAndReceiveFile ("Request PhotoTakenPositions File");
            } catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try{
                PhotoFlaggedMemoryStream = requestAndReceiveFile ("Request PhotoFlaggedPositions File");
            } catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                PhotoTakenInThisSessionMemoryStream = requestAndReceiveFile ("Request PhotoTakenPositionsInThisSession File");
            } catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Unlike the startup sequence, these single-file helpers only log errors, so a failure
        /// leaves the field with its previous stream.
        /// </summary>
        public void retrieveRunSequenceFile()
        {
            try
            {
                SubflightPlanMemoryStream = requestAndReceiveFile ("Request Run Sequence File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
            }
        }

        public void retrieveVorWaypointFile()
        {
            try
            {
                VorWaypointTextsMemoryStream = requestAndReceiveFile ("Request VOR Texts File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
            }
        }

        public void retrieveColorSettingFile()
        {
            try
            {
                ColorSettingsMemoryStream = requestAndReceiveFile ("Request Color Settings File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
            }
        }

        public void retrieveMissedPhotoTakenMemoryStream()
        {
            try
            {
                // The client ID from BuildRequirement_Instance is sent as the optional parameter
                // text.
                MissedPhotoTakenMemoryStream = requestAndReceiveFile ("Request Missed Photo Taken File", ConfigurationFilesLoader.BuildRequirement_Instance.clientID);
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
            }
        }

        /// <summary>
        /// The reply is discarded. Nothing here catches, so any exception from the connection
        /// reaches the caller.
        /// </summary>
        public void requestNonExistingFile()
        {
            MemoryStream non_exist = requestAndReceiveFile ("Request Nonexisting File");
        }

        public void RetrieveLargeFileMemoryStream()
        {
        }

        /// <summary>
        /// Body of the background thread: it repeats the four loader refreshes back to back until
        /// stopRetrievalThread is set. The flag is checked before each step, so shutdown takes
        /// effect after the current request rather than after the whole pass. Any exception is
        /// logged, and the loop continues with the next pass.
        /// </summary>
        private void RetrievalProcedure()
        {
            while (!stopRetrievalThread)
            {
                try
                {
                    if (!stopRetrievalThread)
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.RetriveVorWaypointTexts ();
                    if (!stopRetrievalThread)
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.RetriveColorSettingFile ();
                    if (!stopRetrievalThread)
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.RetrieveSubflightPlan ();
                    if (!stopRetrievalThread)
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.RetrieveMissedPhotos ();
                }
                catch (Exception exc)
                {
                    Debug.LogError (exc);
                    Debug.LogError (exc.StackTrace);
                }
            }
        }

        /// <summary>
        /// Disposes the four photo state streams that ReRequestPhotoTakenFiles refreshes; the
        /// fields still refer to the disposed objects afterwards.
        /// </summary>
        public void disposePhotoTakenMemoryStreams()
        {
            disposeMemoryStream (PhotoTakenMemoryStream);
            disposeMemoryStream (PhotoFlaggedMemoryStream);
            disposeMemoryStream (PhotoTakenInThisSessionMemoryStream);
            disposeMemoryStream (LastRunPhotoIndicesMemoryStream);
        }

        /// <summary>
        /// Works in two phases. Nine core files are fetched under one try, and then each optional
        /// file gets its own try, where a timeout moves on and any other error stops the remaining
        /// requests.
        /// </summary>
        private void requestConfigurationFiles()
        {
            try
            {
                BoolMemoryStream = requestAndReceiveFile ("Request Bool File");
                // Color settings are fetched here at startup and again by
                // retrieveColorSettingFile.
                ColorSettingsMemoryStream = requestAndReceiveFile ("Request Color Settings File");
                ConfDispMemoryStream = requestAndReceiveFile ("Request ConfDisp File");
                FerryPlansMemoryStream = requestAndReceiveFile ("Request FerryPlans File");
                BoundingBoxMemoryStream = requestAndReceiveFile ("Request Bounding Box File");
                FlightPlanCenterMemoryStream = requestAndReceiveFile ("Request Flight Plan Center File");
                FlightPlanMemoryStream = requestAndReceiveFile ("Request Flight Plan File");
                PhotoPositionMemoryStream = requestAndReceiveFile ("Request PhotoPosition File");
                ToolbarMemoryStream = requestAndReceiveFile ("Request Tb1 File");
                // Unloads unused Unity assets and forces a collection once the core streams are in
                // memory, before any optional file is requested.
                Resources.UnloadUnusedAssets ();
                GC.Collect ();
            }
            catch (Exception exc)
            {
                // Reached by any failure among the nine core files, a timeout included; none of
                // the optional files below is then requested.
                Debug.LogError ("Critical flight plan files missing");
                Debug.LogError (exc);
                Debug.LogError (exc.StackTrace);
                return;
            }

            try
            {
                CamMidasMemoryStream = requestAndReceiveFile ("Request Cam Midas File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                ServerSupportedClientFeaturesMemoryStream = requestAndReceiveFile ("Request Supported Client Features File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                PhotoPositionAdditionalInfoMemoryStream = requestAndReceiveFile ("Request PhotoPosition Additional Info File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                AirspaceMemoryStream = requestAndReceiveFile ("Request Airspaces File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                GISMemoryStream = requestAndReceiveFile ("Request GIS File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                // Supportability is determined before supportHeightMap is read. When it is
                // unsupported, no request is made and TRGMemoryStream keeps its previous value.
                ConfigurationFilesLoader.MmHeightMapLoader_Instance.determineSupportability ();
                // Retrieve the MM height map from a Tcp connection.
                if (ConfigurationFilesLoader.MmHeightMapLoader_Instance.supportHeightMap)
                {
                    // MM Binary
                    TRGMemoryStream = requestAndReceiveFile ("Request TRG MM Binary File");
                }
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                VORMemoryStream = requestAndReceiveFile ("Request VOR File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                // These are the same four photo state files as in ReRequestPhotoTakenFiles,
                // requested here in a different order: taken, last-run indices, this session, then
                // flagged.
                PhotoTakenMemoryStream = requestAndReceiveFile ("Request PhotoTakenPositions File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                LastRunPhotoIndicesMemoryStream = requestAndReceiveFile ("Request LastRunPhotoIndices File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                PhotoTakenInThisSessionMemoryStream = requestAndReceiveFile ("Request PhotoTakenPositionsInThisSession File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                PhotoFlaggedMemoryStream = requestAndReceiveFile ("Request PhotoFlaggedPositions File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }

            try
            {
                // DisplayPanelMemoryStream
                DisplayPanelMemoryStream = requestAndReceiveFile ("Request DisplayPanel File");
            }
            catch (Exception ex)
            {
                Debug.LogError (ex);
                Debug.LogError (ex.StackTrace);
                if (!isNetworkTimedOut (ex))
                {
                    return;
                }
            }
        }

        // I want to make it look nicer than: if (obj != null) {obj.Dispose();}
        // So I have added these methods, not sure if they are useful.

        public void disposeMemoryStream(MemoryStream ms)
        {
            if (!object.ReferenceEquals (ms, null))
            {
                ms.Dispose ();
                ms = null;
            }
        }

        /// <summary>
        /// Disposes 23 of the 27 stream fields. The FlightPlanCenter, VorWaypointTexts,
        /// SubflightPlan and MissedPhotoTaken streams are not touched here.
        /// </summary>
        public void disposeMemoryStreams()
        {
            disposeMemoryStream (BoolMemoryStream);
            disposeMemoryStream (CamMidasMemoryStream);
            disposeMemoryStream (ServerSupportedClientFeaturesMemoryStream);
            disposeMemoryStream (ConfDispMemoryStream);
            disposeMemoryStream (FerryPlansMemoryStream);
            disposeMemoryStream (BoundingBoxMemoryStream);
            disposeMemoryStream (FlightPlanMemoryStream);
            disposeMemoryStream (AirspaceMemoryStream);
            disposeMemoryStream (GISMemoryStream);
            disposeMemoryStream (BackgroundRasterMemoryStream);
            disposeMemoryStream (BackgourndRasterInfoMemoryStream);
            disposeMemoryStream (TRGMemoryStream);
            disposeMemoryStream (VORMemoryStream);
            disposeMemoryStream (PhotoPositionMemoryStream);
            disposeMemoryStream (PhotoPositionAdditionalInfoMemoryStream);
            disposeMemoryStream (PhotoTakenMemoryStream);
            disposeMemoryStream (LastRunPhotoIndicesMemoryStream);
            disposeMemoryStream (PhotoTakenInThisSessionMemoryStream);
            disposeMemoryStream (PhotoFlaggedMemoryStream);
            disposeMemoryStream (DisplayPanelMemoryStream);
            disposeMemoryStream (ToolbarMemoryStream);
            disposeMemoryStream (IniMemoryStream);
            disposeMemoryStream (ColorSettingsMemoryStream);
        }

        /// <summary>
        /// In demo mode the disconnect and the rejected-command report are skipped. Setting the
        /// stop flag does not wait for the thread; RetrievalProcedure exits only after its current
        /// step returns.
        /// </summary>
        void OnDestroy()
        {
            if (!ConfigurationFilesLoader.IsDemoMode)
            {
                connection.disconnectFromTcpServer ();
                printCommandsUnrecognizedByServer ();
            }
            stopRetrievalThread = true;
            Debug.Log ("TcpFileRequester.OnDestroy()");
        }
    }
}
