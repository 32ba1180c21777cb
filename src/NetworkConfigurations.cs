/*
 * Reads per-object network endpoints from an XML text resource and decides whether a detected
 * local IPv4 address replaces the configured remote IP. initializeLocalServerSettings sets
 * canUseLocalServer and localServerIp, and the ToUseLocalIpAsServerAddress setter accepts true
 * only when canUseLocalServer is already true, so the initializer has to run before the flag is
 * set. Each RetrieveSettings overload takes the first Configuration element whose ObjectName
 * matches and fills its ref outputs from it, using localServerIp as the remote IP while the flag
 * is on. All state is static and shared by every caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using System.Xml.Linq;
using System.Net.NetworkInformation;
using System.Net;
using EvdaVan.MobileSnapSHOT;
using System.Net.Sockets;

public class NetworkConfigurations : MonoBehaviour
{
	/// <summary>
	/// Set by initializeLocalServerSettings and cleared by getLocalSeverIp when no network is
	/// available; the setter below reads it to decide whether true may be stored.
	/// </summary>
	public static bool canUseLocalServer = false;
	#region Control whether to use local ip as server ip

	private static bool toUseLocalIpAsServerAddress =false;
	/// <summary>
	/// Only records that the setter has run once; it drives a warning and never blocks a later
	/// change.
	/// </summary>
	private static bool alreadySetToUseLocalIpAsServerAddress = false;
	public static bool ToUseLocalIpAsServerAddress{
		get{
			return toUseLocalIpAsServerAddress;
		}
		// A second assignment with a different value only logs a warning, and the new value is
		// still applied. While canUseLocalServer is false the stored flag is forced to false
		// whatever is passed, and passing true also logs an error.
		set{
			Debug.Log ("Setting NetworkConfigurations.toUseLocalIpAsServerAddress to " + value);
			if (alreadySetToUseLocalIpAsServerAddress && toUseLocalIpAsServerAddress != value) {
				Debug.Log ("Already set NetworkConfigurations.toUseLocalIpAsServerAddress to a different value");
				Debug.LogWarning ("Already set NetworkConfigurations.toUseLocalIpAsServerAddress to a different value");
			}
			alreadySetToUseLocalIpAsServerAddress = true;
			if (NetworkConfigurations.canUseLocalServer) {
				toUseLocalIpAsServerAddress = value;
			} else {
				if (value) {
					Debug.Log ("Cannot set " + toUseLocalIpAsServerAddress.GetType ().Name + " to true. No local snapSHOT server exists. ");
					Debug.LogError ("Cannot set " + toUseLocalIpAsServerAddress.GetType ().Name + " to true. No local snapSHOT server exists. ");
				}
				toUseLocalIpAsServerAddress = false;
			}
		}
	}
	#endregion

    /// <summary>
    /// Resource name given to Resources.Load, so it is written without a file extension.
    /// </summary>
    private static string configFileResource = "networkConfigurations";
	public static void reset ()
	{
	}

	private static void resetLocalServerFields ()
	{
	}

	/// <summary>
	/// Only the Windows editor and Windows player can enable the local server, and only when the
	/// executable exists at one of the two fixed paths. Every other platform, a missing file, or
	/// any exception leaves canUseLocalServer false and localServerIp empty.
	/// </summary>
	public static void initializeLocalServerSettings ()
	{
		Boolean isSnapshot32Exsit = false;
		try {
			Debug.Log ("NetworkConfigurations.initializeLocalServerSettings(): Application.platform: " + Application.platform);
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
				isSnapshot32Exsit = File.Exists (@"C:\Tracker\snapshot32.exe") || File.Exists (@"D:\Tracker\snapshot32.exe");
				Debug.Log ("NetworkConfigurations.initializeLocalServerSettings(): snapSHOT server exe exists? " + isSnapshot32Exsit);
				if (isSnapshot32Exsit) {
					NetworkConfigurations.canUseLocalServer = true;
					// If a network is available but no interface passes the checks in
					// getLocalSeverIp, canUseLocalServer stays true while localServerIp stays
					// empty.
					getLocalSeverIp ();
				} else {
					NetworkConfigurations.canUseLocalServer = false;
					localServerIp = string.Empty;
				}
			} else {
				NetworkConfigurations.canUseLocalServer = false;
				localServerIp = string.Empty;
			}
		} catch (Exception e) {
			Debug.LogError (e.ToString ());
			Debug.LogError (e.StackTrace);
			NetworkConfigurations.canUseLocalServer = false;
			localServerIp = string.Empty;
		}
		Debug.Log ("NetworkConfigurations.initializeLocalServerSettings(): Local server IP: " + localServerIp);
	}

	/// <summary>
	/// Empty means no local address was found; RetrieveSettings copies it unchanged into remoteIp
	/// while the flag is on.
	/// </summary>
	public static string localServerIp = string.Empty;

	private static void getLocalSeverIp ()
	{
		if (!NetworkInterface.GetIsNetworkAvailable ()) {
			NetworkConfigurations.canUseLocalServer = false;
			localServerIp = string.Empty;
			return;
		}
		NetworkInterface[] arrayOfAllNetworkInterface = NetworkInterface.GetAllNetworkInterfaces ();
		for (int i = 0; i < arrayOfAllNetworkInterface.Length; i++) {
			Boolean typeIsValid = (arrayOfAllNetworkInterface [i].NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || arrayOfAllNetworkInterface [i].NetworkInterfaceType == NetworkInterfaceType.Ethernet);
			Boolean isStarted = (arrayOfAllNetworkInterface [i].OperationalStatus == OperationalStatus.Up);
			Boolean haveAGateway = false;
			for (int j=0; j < arrayOfAllNetworkInterface [i].GetIPProperties ().GatewayAddresses.Count; j++) {
				if (!IPAddress.Any.Equals (arrayOfAllNetworkInterface [i].GetIPProperties ().GatewayAddresses [j].Address)) {
					haveAGateway = true;
					break;
				}
			}
			IPAddress ip4Address = null;
			// Takes the first IPv4 address of the interface and ignores any IPv6 addresses listed
			// before it.
			for (int j=0; j < arrayOfAllNetworkInterface [i].GetIPProperties ().UnicastAddresses.Count; j++) {
				IPAddress ip = arrayOfAllNetworkInterface [i].GetIPProperties ().UnicastAddresses [j].Address;
				if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) {
					ip4Address = ip;
					break;
				}
			}
			if (typeIsValid && haveAGateway && isStarted && ip4Address != null) {
				localServerIp = ip4Address.ToString ();
				break;
			}
		}
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Writes the host's DNS addresses, the fixed IPAddress constants and each interface's details
	/// to the console. It changes no state, and nothing here catches an exception thrown by
	/// Dns.GetHostEntry.
	/// </summary>
	public static void printNetworkInterfaces ()
	{
		// Get host name
		IPHostEntry host;
		string localIP = "?";
		host = Dns.GetHostEntry (Dns.GetHostName ());
		for (int i=0; i < host.AddressList.Length; i++) {
			Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): host address # " + i + ": AddressFamily: " + host.AddressList [i].AddressFamily);
			Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): host address # " + i + ": IP: " + host.AddressList [i].ToString ());
		}
		Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): IPAddress.None : " + IPAddress.None.ToString ());
		Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): IPAddress.Any : " + IPAddress.Any.ToString ());
		Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): IPAddress.Broadcast : " + IPAddress.Broadcast.ToString ());
		Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): IPAddress.None : " + IPAddress.IPv6Any.ToString ());
		Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): IPAddress.IPv6Loopback : " + IPAddress.IPv6Loopback.ToString ());
		Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): IPAddress.IPv6None : " + IPAddress.IPv6None.ToString ());
		Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): IPAddress.Loopback : " + IPAddress.Loopback.ToString ());

		NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces ();
		for (int i=0; i < adapters.Length; i++) {
			Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " Id: " + adapters [i].Id);
			for (int j=0; j < adapters[i].GetIPProperties().UnicastAddresses.Count; j++) {
				Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " Unicast address #" + j + ": " + (adapters [i].GetIPProperties ().UnicastAddresses [j] as IPAddressInformation).Address);
				Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " Unicast address #" + j + ": AddressFamily: " + (adapters [i].GetIPProperties ().UnicastAddresses [j] as IPAddressInformation).Address.AddressFamily);
			}
			for (int k=0; k < adapters[i].GetIPProperties().GatewayAddresses.Count; k++) {
				Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " Gateway address #" + k + ": " + adapters [i].GetIPProperties ().GatewayAddresses [k].Address);
				Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " Gateway address #" + k + ": AddressFamily: " + adapters [i].GetIPProperties ().GatewayAddresses [k].Address.AddressFamily);
			}
			Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " Type: " + adapters [i].NetworkInterfaceType);
			Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " Description: " + adapters [i].Description);
			Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " IsReceiveOnly: " + adapters [i].IsReceiveOnly);
			Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " Name: " + adapters [i].Name);
			Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " OperationalStatus: " + adapters [i].OperationalStatus);
			Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " Speed: " + adapters [i].Speed);
			Console.WriteLine ("NetworkConfigurations.getLocalSeverIp(): interface # " + i + " SupportsMulticast: " + adapters [i].SupportsMulticast);
		}
	}

	/// <summary>
	/// The outputs are reset to empty and -1 first, so a missing resource, no matching ObjectName,
	/// or any exception leaves those values; an exception is only logged. For example, objectName
	/// "TcpInteraction" with RemoteSeverPort " 80 " gives remotePort 80 after Trim and also logs
	/// the privileged-port error.
	/// </summary>
	public static void RetrieveSettings (string objectName, ref string remoteIp, ref int remotePort)
    {
		try {
			remoteIp = string.Empty;
			remotePort = -1;
			XElement element;
			TextAsset xmlNetworkConfigurations = (TextAsset)Resources.Load (configFileResource);
			XElement xmlTree = XElement.Parse (xmlNetworkConfigurations.text);

			IEnumerable<XElement> configurations =
                    from el in xmlTree.Descendants ("Configuration")
                    where string.Compare (el.Element ("ObjectName").Value, objectName) == 0
	                select el;
	
			foreach (XElement el in configurations) {
				element = el.Element ("RemoteSeverIp");
				if (!toUseLocalIpAsServerAddress) {
					remoteIp = element.Value.Trim ();
				} else {
					remoteIp = localServerIp;
				}
				element = el.Element ("RemoteSeverPort");
				remotePort = Int32.Parse (element.Value.Trim ());

                if (isAdministratorPrivilegedPort(remotePort))
                {
                    Debug.LogError(string.Empty + remotePort + " requires administrator privilege on some mobile devices such as Android. ");
                }
				// Stops after the first match, so a later Configuration with the same ObjectName
				// is never read.
				break;
			}

		} catch (Exception e) {
			Debug.Log (e.ToString ());
			Debug.Log (e.StackTrace);
		}
    }

	/// <summary>
	/// Same as the two-value overload but also reads LocalPort. If LocalPort is missing or does not
	/// parse, remoteIp and remotePort have already been filled from the match while localPort stays
	/// -1.
	/// </summary>
	public static void RetrieveSettings (string objectName, ref string remoteIp, ref int remotePort, ref int localPort)
	{
		try {
			remoteIp = string.Empty;
			remotePort = -1;
			localPort = -1;
			XElement element;
			TextAsset xmlNetworkConfigurations = (TextAsset)Resources.Load (configFileResource);
			XElement xmlTree = XElement.Parse (xmlNetworkConfigurations.text);
			IEnumerable<XElement> configurations =
				from el in xmlTree.Descendants ("Configuration")
				where string.Compare (el.Element ("ObjectName").Value, objectName) == 0
				select el;
			foreach (XElement el in configurations) {
				element = el.Element ("RemoteSeverIp");
				if (!toUseLocalIpAsServerAddress) {
					remoteIp = element.Value.Trim ();
				} else {
					remoteIp = localServerIp;
				}
				
				element = el.Element ("RemoteSeverPort");
				remotePort = Int32.Parse (element.Value.Trim ());
				element = el.Element ("LocalPort");
				localPort = Int32.Parse (element.Value.Trim ());
				
				if (isAdministratorPrivilegedPort (remotePort)) {
					Debug.LogError (string.Empty + remotePort + " requires administrator privilege on some mobile devices such as Android. ");
				}
				// Both ports are checked separately, so one configuration can log two errors.
				if (isAdministratorPrivilegedPort (localPort)) {
					Debug.LogError (string.Empty + localPort + " requires administrator privilege on some mobile devices such as Android. ");
				}
				break;
			}
			
		} catch (Exception e) {
			Debug.Log (e.ToString ());
			Debug.Log (e.StackTrace);
		}
	}	

	/// <summary>
	/// Logs only for a string that parses as an address that is neither IPv4 nor IPv6; a string
	/// that does not parse logs nothing, and no result is returned.
	/// </summary>
	private void ValidateIpAddressString (string ipaddress)
	{
		IPAddress ip;
		if (IPAddress.TryParse (ipaddress, out ip)) {
			switch (ip.AddressFamily) {
			case System.Net.Sockets.AddressFamily.InterNetwork:
				break;
			case System.Net.Sockets.AddressFamily.InterNetworkV6:
				break;
			default:
				Debug.Log ("Invalid IP Address!");
				break;
			}
		}
	}

	/// <summary>
	/// Unlike remoteIp and remotePort, multicastGroupIp is not reset first, so it keeps the
	/// caller's value when nothing matches. The multicast address is copied without Trim, and the
	/// port text is passed to Int32.Parse untrimmed, which still accepts leading and trailing
	/// whitespace.
	/// </summary>
	public static void RetrieveSettings (string objectName, ref string remoteIp, ref string multicastGroupIp, ref int remotePort)
	{
		try {
			remoteIp = string.Empty;
			remotePort = -1;
			XElement element;
			TextAsset xmlNetworkConfigurations = (TextAsset)Resources.Load (configFileResource);
			XElement xmlTree = XElement.Parse (xmlNetworkConfigurations.text);
			IEnumerable<XElement> configurations =
                    from el in xmlTree.Descendants ("Configuration")
                    where string.Compare (el.Element ("ObjectName").Value, objectName) == 0
	                select el;
			foreach (XElement el in configurations) {
				element = el.Element ("RemoteSeverIp");
				if (!toUseLocalIpAsServerAddress) {
					remoteIp = element.Value.Trim ();
				} else {
					remoteIp = localServerIp;
				}
				element = el.Element ("MulticastGroupIp");
				multicastGroupIp = element.Value;
				element = el.Element ("RemoteSeverPort");
				remotePort = Int32.Parse (element.Value);

				if (isAdministratorPrivilegedPort (remotePort)) {
					Debug.LogError (string.Empty + remotePort + " requires administrator privilege on some mobile devices such as Android. ");
				}
							
				break;
			}
			
		} catch (Exception e) {
			Debug.Log (e.ToString ());
			Debug.Log (e.StackTrace);
		}
	}

	/// <summary>
	/// The comparison includes 1024 itself and every lower value, so the default -1 also returns
	/// true.
	/// </summary>
	public static bool isAdministratorPrivilegedPort (int port)
	{
		return port <= 1024;
	}
}
