/*
 * Sends a text command over one shared TCP socket and returns the server's reply bytes up to an
 * "<EOF>" marker as a MemoryStream. connectToTcpServer must run first: it reads host and port from
 * NetworkConfigurations and does nothing if the static socket already exists.
 * requestAndReceiveFile sends "command:parameters" as ASCII and then reads the reply with
 * storeFileRecevied. A reply that starts with "Error:" is passed to TcpFileRequester_Instance and
 * becomes an empty stream, and any exception is logged and also gives an empty stream.
 */
using System;
using System.Text;
using System.Net.Sockets;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

namespace EvdaVan.MobileSnapSHOT
{
	public class TcpFileConnectionForOtherPlatforms
	{
		private string remoteIP = String.Empty;
		private Int32 remotePort = -1;
		/// <summary>
		/// Static, so every instance shares one socket; connectToTcpServer returns early while it
		/// is set and disconnectFromTcpServer sets it back to null.
		/// </summary>
		public static Socket client = null;
		
		private const string eof = "<EOF>";
		public Boolean isConnectedToFile = false;
		
		
		public TcpFileConnectionForOtherPlatforms ()
		{
			
		}//endfunction			
		
		public void connectToTcpServer() {
			
			// The early return leaves this instance's isConnectedToFile unchanged, so a second
			// instance that uses the shared socket keeps its flag false.
			if(!ReferenceEquals(client, null))
			{
				return;
			}

			try
			{
				 
				
				NetworkConfigurations.RetrieveSettings ("TcpFileRequester", ref this.remoteIP, ref this.remotePort);
				
				client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				
				Debug.Log ("Begin connect to TCP file server: " + this.remoteIP + ":" + this.remotePort);
				
				// Retries until Connect succeeds, so it blocks the caller while the server is
				// unreachable. A socket whose connect failed is not used again: a new one tries
				// after a short pause.
				while(true)
				{
					try
					{
						client.Connect(this.remoteIP, this.remotePort); 
						break; 
					}//endtry
					catch(Exception e) 
					{ 
						client.Close();
						System.Threading.Thread.Sleep(100);
						client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
					}//endcatch
				}//endwhile
				
				
				// The value is in milliseconds, so one Receive call can block for up to 1000
				// seconds.
				client.ReceiveTimeout = 1000000;
				
				Debug.Log ("Successfully connect to TCP file server");
				
				this.isConnectedToFile = true;
				
				
			}//endtry
			catch (Exception e) 
			{
				
				Debug.LogError(e);
				Debug.LogError (e.StackTrace);
			}//endcatch
			
		}//endfunction

		public void disconnectFromTcpServer ()
		{
			
			try 
			{
				
				Debug.Log("Disconnect TCP File requesting client");
				
				// The socket is closed only if Connected, but the reference is cleared either way;
				// if the socket is already null, the NullReferenceException is caught and logged
				// and the flag stays as it was.
				if(client.Connected == true) 
				{
					client.Close();
				}//endif
                
				client = null;
				
				this.isConnectedToFile = false;
				
				
			} //endtry
			catch (Exception e) 
			{
				Debug.Log(e.ToString());
				Debug.Log(e.StackTrace);
			}//endcatch
			
		}//endfunction

		public MemoryStream requestAndReceiveFile(string requestCommand)
		{
			return requestAndReceiveFile (requestCommand, string.Empty);
		}

		public MemoryStream requestAndReceiveFile(string requestCommand, 
		                                          string optionalParameters = "")
		{
			
			// Send errors are only logged, so the reply is still awaited afterwards, which can end
			// in the 60 second wait returning an empty stream.
			sendCommand(requestCommand, optionalParameters);
			
			return storeFileRecevied ();
			
		}//endfunction
		
		void sendCommand(string requestCommand, 
		                          string optionalParameters = "")
		{
			
			try{
				// For requestCommand "list" and optionalParameters "a", the bytes of "list:a" are
				// sent; with no parameters the colon is still sent. Encoding.ASCII replaces
				// non-ASCII characters with '?'.
				client.Send(System.Text.Encoding.ASCII.GetBytes(requestCommand + ":" + 
				                                                 optionalParameters));

			}//endtry
			catch (Exception e) 
			{
				
				Debug.LogError(e);
				Debug.LogError (e.StackTrace);
			}//endcatch	
			
		}//endfunction

		MemoryStream storeFileRecevied(){		


			StringBuilder stringBuilder = new StringBuilder();
			
			try
			{
				Int32 bytesRead = 0;

				int defaultRecieveBufferSize = 256;
				
				Byte[] data = new Byte[defaultRecieveBufferSize];

				
				Byte[] byteArrayAfterStrip;
				
				String responseData = string.Empty;
				
				Int32 eofIndex = -1;
				
				Int32 byteAvailable;
				
				DateTime allStartTime = System.DateTime.Now;			
				DateTime currentTimeDT;
				
				Boolean isFirst = true;

				Boolean hasReceivedFirstPacket = false;

				MemoryStream memoryStream = new MemoryStream();
				
				Byte[] endDelimInByteArray = System.Text.Encoding.ASCII.GetBytes(eof);
				

				List<Byte> byteList = new List<Byte>();

				
				allStartTime = System.DateTime.Now;
				
				// Polls without pausing until the first bytes arrive, and returns an empty stream
				// after 60 seconds with nothing available.
				while(client.Available == 0){
					currentTimeDT = System.DateTime.Now;
					if ((currentTimeDT - allStartTime).TotalMilliseconds > 60000)
					{
						//Most likely lost connection.
						return new MemoryStream();
						
					}//endif
				}//endwhile
				
				//Loop to receive all the data sent by the client.


				Int32 receivedDataByte;

				while (true)
				{
					receivedDataByte = client.Receive(data);

					// Moves only the bytes read this time into byteList and zeroes the buffer
					// slots it used.
					for (int i = 0; i < data.Length && i < receivedDataByte; i++){
						byteList.Add(data[i]);
						data[i] = 0;
					}

					Int32 eofStartIndex;
					Int32 checkEndIndex;
					Int32 checkStartIndex;

					// Only positions where the marker could newly end are searched. With a 5 byte
					// marker, 10 bytes held before and 3 received now, Count is 13, eofStartIndex
					// is 13-5=8 and checkStartIndex is 13-3-4=6, so starts 6 to 8 are checked,
					// which also catches a marker split across two reads.
					eofStartIndex = byteList.Count - endDelimInByteArray.Length;
					checkStartIndex = byteList.Count - receivedDataByte - (endDelimInByteArray.Length - 1);

					// Fewer bytes in total than the marker's length, so no match is possible yet
					// and the next read is needed.
					if (eofStartIndex < 0){
						continue;
					} 

					if (checkStartIndex < 0){
						checkStartIndex = 0;
					}


					eofIndex = -1;
					// The first full match is taken, so a reply containing "<EOF>" twice ends at
					// the earlier one.
					for(Int32 i = checkStartIndex; i <= eofStartIndex; i++)
					{
						for(Int32 j = 0; j < endDelimInByteArray.Length; j++)
						{
							if(byteList[i + j] != endDelimInByteArray[j])
							{
								break;
							}//end if
							if(j == endDelimInByteArray.Length - 1)
							{
								eofIndex = i;
							}//end if
						}//end for
						if(eofIndex >= 0)
						{
							break;
						}//end if
					}//end for


					if (eofIndex >= 0){
						Int32 eofStartByteIndex = eofIndex;

						// Removes the marker and everything after it, so any bytes that came after
						// the marker in the same read are dropped.
						byteList.RemoveRange(eofStartByteIndex, byteList.Count - eofStartByteIndex);

						Byte[] byteArray = byteList.ToArray();

						// The UTF-8 text is kept only for the "Error:" check and the log; the
						// stream receives the raw bytes.
						responseData = System.Text.Encoding.UTF8.GetString(byteArray);						
						stringBuilder.Append(responseData);
						memoryStream.Write(byteArray, 0, byteArray.Length);

						break;
					} 
					
				} 

				
				// IndexOf returning 0 means the reply begins with "Error:"; the text also
				// appearing later in the reply does not count.
				if(stringBuilder.ToString().IndexOf("Error:") == 0){				
					memoryStream = new MemoryStream();

					ConfigurationFilesLoader.TcpFileRequester_Instance.recordErrorCommand(stringBuilder.ToString());


					Debug.Log("Server error occurs while extracting file: " + stringBuilder.ToString());
				}//endif
				
				return memoryStream;
				
			} //endtry
			catch (Exception e) 
			{
				
				Debug.LogError(e);
				Debug.LogError (e.StackTrace);
				
				return new MemoryStream();
				
			}//endcatch

		}//endfunction
		
	}//endclass
	
} // endnamespace
