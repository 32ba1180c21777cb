/*
 * Decides whether this client may talk to the server by exchanging build versions over the shared
 * TcpInteraction instance. isBuildCompatibleWithServer first calls RetrieveSettings, which parses
 * an embedded XML string into the client version and the range of server versions this client
 * accepts. It then submits those values and device info, reads back the server version and the
 * range of client versions the server accepts, and compares packed integer versions. Last, it
 * reads the client ID and splits it into serverID and shortClientId. The static displayText keeps
 * the latest summary from ToString for every instance.
 */
using UnityEngine;
using System;
using EvdaVan.MobileSnapSHOT;
using System.Xml.Linq;

namespace EvdaVan.MobileSnapSHOT {
	public class BuildRequirement : MonoBehaviour {

		/// <summary>
		/// Set by RetrieveSettings from the embedded XML, then checked against the client range
		/// that the server reports.
		/// </summary>
		public BuildVersion clientBuildVersion;
		public BuildVersion serverBuildVersion;
		/// <summary>
		/// Inclusive bounds for the server version, both read from the embedded XML by
		/// RetrieveSettings.
		/// </summary>
		public BuildVersion minimumServerBuildVersion;
		public BuildVersion maximumServerBuildVersion;
		/// <summary>
		/// Static, so the summary written by the latest RetrieveSettings call is seen through every
		/// instance.
		/// </summary>
		public static string displayText;
		private string configFile;
		private string buildRequirmentString;
		public static string appBuildVersion;
		public string serverID = string.Empty;
		/// <summary>
		/// Receives the serverID out value of extractSeverBuildInfo, not a parsed version.
		/// </summary>
		public string serverAppBuildVersion;
		public string clientID = string.Empty;
		public string shortClientId = string.Empty;
		// Use this for initialization
		void Start () {
			Debug.logger.logEnabled = true;
			Debug.Log("BuildRequirement is started");
		}
		
		/// <summary>
		/// Reads versionString on three versions, so it needs them assigned, which RetrieveSettings
		/// does before it calls this.
		/// </summary>
		public override string ToString() {
			string message = "Build Requirement: ";
			message += "clientID: " + this.clientID +  
					   " clientBuildVersion: " + this.clientBuildVersion.versionString + 
					   " minimumServerBuildVersion: " + this.minimumServerBuildVersion.versionString + 
					   " maximumServerBuildVersion: " + this.maximumServerBuildVersion.versionString;
			return message;
		}
		
		/// <summary>
		/// Rebuilds the XML from literals on each call; RetrieveSettings looks up the three
		/// elements by name, so a renamed tag makes Element return null and the lookup throw into
		/// its catch.
		/// </summary>
		private void LoadBuildRequirementString() {
			this.buildRequirmentString = string.Empty;
			this.buildRequirmentString += "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>";
			this.buildRequirmentString += "<BuildRequirment>";
			// Build Requirement
			this.buildRequirmentString += "<ClientBuildVersion>1.4.2</ClientBuildVersion>";
			// Build Requirement
			this.buildRequirmentString += "<MinimumServerBuildVersion>1.4.0</MinimumServerBuildVersion>";
			// Build Requirement
			this.buildRequirmentString += "<MaximumServerBuildVersion>1.4.999</MaximumServerBuildVersion>";
			this.buildRequirmentString += "</BuildRequirment> ";
		}

		private void RetrieveSettings() {
			
			try {
				LoadBuildRequirementString();
				// A malformed string throws here before any field is assigned, so the versions
				// from earlier calls stay in place.
				XElement document = XElement.Parse(this.buildRequirmentString);
				this.clientBuildVersion = BuildVersion.parseVersionString(document.Element("ClientBuildVersion").Value);
				this.minimumServerBuildVersion = BuildVersion.parseVersionString(document.Element("MinimumServerBuildVersion").Value);
				this.maximumServerBuildVersion = BuildVersion.parseVersionString(document.Element("MaximumServerBuildVersion").Value);
				BuildRequirement.displayText = this.ToString();
				Debug.Log(this);
				this.buildRequirmentString = string.Empty;
			}
			catch (Exception exception) {
				Debug.Log(exception.ToString());
				Debug.Log(exception.StackTrace);
			}
		}

		/// <summary>
		/// Returns true when each side accepts the other's build; message holds user-facing text
		/// and stays empty when every check passes. The checks run in a fixed order and the first
		/// match decides: reply extraction failed, any packed version is -1, this client is outside
		/// the server's client range, the server is outside this client's server range. Any
		/// exception returns false with its text in message.
		/// </summary>
		public bool isBuildCompatibleWithServer(out string message) {
			
			message = string.Empty;
			bool canCommunicate = true;
			
			try {
				// Must run first, because it fills the client version and the server range that
				// are submitted next.
				RetrieveSettings(); 
				// get the build version directly via TcpInteraction.
				ConfigurationFilesLoader.TcpInteraction_Instance.submitClientBuildInfo(this.clientBuildVersion.versionString, this.minimumServerBuildVersion.versionString, this.maximumServerBuildVersion.versionString);
				ConfigurationFilesLoader.TcpInteraction_Instance.submitClientDeviceInfo();
				string serverVersion;
				string minimumClientBuildVersion;
				string maximumClientBuildVersion;
				string serverID;
				// The reply is parsed below even when this is false; the first check then reports
				// the failure.
				bool canSucceed = ConfigurationFilesLoader.TcpInteraction_Instance.extractSeverBuildInfo(out serverVersion,out minimumClientBuildVersion, out maximumClientBuildVersion, out serverID) == TcpInteraction.ErrorCode.NoError;
		
				this.serverAppBuildVersion = serverID;
				serverBuildVersion = BuildVersion.parseVersionString(serverVersion);
				
				// Using server build version
				long s = this.serverBuildVersion.combined ;
				long smin = this.minimumServerBuildVersion.combined;
				long smax = this.maximumServerBuildVersion.combined;
				
				// Using Client Build Version
				long c = this.clientBuildVersion.combined;
				long cmin = BuildVersion.parseVersionString(minimumClientBuildVersion).combined;
				long cmax = BuildVersion.parseVersionString(maximumClientBuildVersion).combined;
				
				// Check whether the connection is allowed.
				if (!canSucceed) {
					message =  "Cannot determine version compatability between this client and the server.  Please contact ALTEVIA. ";
					canCommunicate = false;
				}
				else if (s < 0 || smin < 0 || smax < 0 || c < 0 || cmin < 0 || cmax < 0) { 
					canCommunicate = false;
					if (Application.isEditor) {
						message = "Malformed build settings detected.  Please check the debug log";
						Debug.Log("Malformed build settings detected: isBuildCompatibleWithServer: canCommunicate? " + canCommunicate + 
						       					 					 		" serverVersion: " + serverVersion + 
													   						" minimumServerBuildVersion: " + this.minimumServerBuildVersion.assignedString +
													   						" maximumServerBuildVersion: " + this.maximumServerBuildVersion.assignedString +
													   						" clientBuildVersion: " + this.clientBuildVersion.assignedString + 
													   						" minimumClientBuildVersion: " + minimumClientBuildVersion + 
													   						" maximumClientBuildVersion: " + maximumClientBuildVersion);
					}
					else {
						Debug.Log("Malformed build settings detected: isBuildCompatibleWithServer: canCommunicate? " + canCommunicate + 
						       					 					 		" serverVersion: " + serverVersion + 
													   						" minimumServerBuildVersion: " + this.minimumServerBuildVersion.assignedString +
													   						" maximumServerBuildVersion: " + this.maximumServerBuildVersion.assignedString +
													   						" clientBuildVersion: " + this.clientBuildVersion.assignedString + 
													   						" minimumClientBuildVersion: " + minimumClientBuildVersion + 
													   						" maximumClientBuildVersion: " + maximumClientBuildVersion);
						message = "Cannot determine version compatability between this client and the server due to malform build settings.  Please contact ALTEVIA. ";
					}
				}
				else if ( c < cmin || c > cmax ) {
					message =  "This client version " + this.clientBuildVersion.versionString + " does not meet the client compatiblity requriement of the server.  \n";
					message += "The server is compatible with client build version from " + minimumClientBuildVersion + " to " + maximumClientBuildVersion + "\n";
					message += "Please contact ALTEVIA. ";
					canCommunicate = false;				
				} 
				else if (s < smin || s > smax) {
					if (Application.isEditor) {
						message = "Server accepts this version of client build. ";
						message += "Please also update the values of MinimumServerBuildVersion and MinimumServerBuildVersion in " + configFile + " to include the server build version " + serverVersion + " before release the app.";
						canCommunicate = false;
					}
					else {
						message = string.Empty;
						canCommunicate = true;
					}
				}
				
				Debug.Log("User message regarding to build compatiblity: " + message);
				Debug.Log("Build settings: isBuildCompatibleWithServer: canCommunicate? " + canCommunicate + 
				       					 					 		" serverVersion: " + serverVersion + 
													   						" minimumServerBuildVersion: " + this.minimumServerBuildVersion.assignedString +
													   						" maximumServerBuildVersion: " + this.maximumServerBuildVersion.assignedString +
													   						" clientBuildVersion: " + this.clientBuildVersion.assignedString + 
													   						" minimumClientBuildVersion: " + minimumClientBuildVersion + 
													   						" maximumClientBuildVersion: " + maximumClientBuildVersion);
				// extract client id
				ConfigurationFilesLoader.TcpInteraction_Instance.extractClientId(out this.clientID);
				// parse out the shortened clientID
				char[] charSeparators = new char[] {'-'};
				// Text before the first '-' goes to serverID and the next part goes to
				// shortClientId, e.g. "ab-cd-ef" gives "ab" and "cd"; with no '-', both keep their
				// previous values.
				string[] array = this.clientID.Split(charSeparators);
				if (array.Length > 1) {
					this.serverID = array[0];
					this.shortClientId = array[1];
				}
				Debug.Log("clientID: " + clientID);
				return canCommunicate;
				
			}
			catch ( Exception exception ) {
				Debug.Log(exception.ToString());
				Debug.Log(exception.StackTrace);
				// Exceptions from the TCP calls or the version handling end here, so the caller
				// gets false instead of an exception.
				message = "Cannot determine version compatability due to following exception: " + exception.ToString() + " in BuildRequirement.isBuildCompatibleWithServer procedure.  Please contact ALTEVIA. ";
				return false;
			}
		}
	}
}
