using UnityEngine;
using System.Collections;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;

public class TestConnectionPanel : MonoBehaviour {

	public UILabel PingResponsLabel;		// This is the label showing the Success/Failured response to pinging the machine.
	public UILabel RecvPktResponseLabel;	// This is the label that will show we've received a response packet from the main computer
	public UILabel SpeedTestResponseLabel;	// This is the label showing the network speed

	public UIButton RecvPktButton;			// Disabling the Receive packet button initially until it is able to be used.

	public UIInput IPAddressInput;			// The IP Address string we are pinging.

	/// <summary>
	/// The receive test binds this local port; it fails if another socket on the device already
	/// holds it.
	/// </summary>
	const int UDP_LISTEN_PORT = 1401;		// This is the port used when Receiving Packets from the main computer.

	Color _normalColor;						// The "normal" color of a button, when enabled for use.

	UdpClient _recvClient;					// The socket of a receive test in progress, if any.


	// Use this for initialization
	void Start () 
	{

		PingResponsLabel.text = string.Empty;
		RecvPktResponseLabel.text = string.Empty;
		SpeedTestResponseLabel.text = string.Empty;


		// Keeps the enabled colour so it can be restored after the button starts disabled.
		_normalColor = RecvPktButton.defaultColor;
		// The button is enabled only after a successful ping to an IP address.
		RecvPktButton.GetComponent<UISprite>().color = RecvPktButton.disabledColor;
		// Disabling the collider stops NGUI clicks, not just changes the look.
		RecvPktButton.GetComponent<BoxCollider>().enabled = false;


	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	// Releases the port of a receive test that was still waiting.
	void OnDestroy ()
	{
		if (_recvClient != null)
		{
			_recvClient.Close();
			_recvClient = null;
		}
	}


	/// <summary>
	/// Test Ping to another computer
	/// </summary>
	public void TestPingHost()
	{
		PingResponsLabel.text = "Waiting for response...";

		// Error check
		if (!ValidIPAddressString(IPAddressInput.value))
		{
			PingResponsLabel.text = "Invalid IP Address format";
		}
		else if (PingHost(IPAddressInput.value))
		{
			// We're successful in pinging...
			PingResponsLabel.text = "Ping Success to IP Address: " + IPAddressInput.value;

			// Enable the Recieve Packet Button
			RecvPktButton.GetComponent<UISprite>().color = _normalColor;
			RecvPktButton.GetComponent<BoxCollider>().enabled = true;

		}
		else
		{
			// Something went wrong
			PingResponsLabel.text = "Ping FAILED to IP Address: " + IPAddressInput.value;
		}


	}

	// This function pings a specific Host and returns weather the packet received successfully or timed out.
	public bool PingHost(string ipAddress)
	{
		bool pingable = false;
		System.Net.NetworkInformation.Ping pinger = new System.Net.NetworkInformation.Ping();
		
		try
		{
			// Synchronous: the UI thread blocks until a reply or the ping timeout.
			PingReply reply = pinger.Send(ipAddress);
			pingable = reply.Status == IPStatus.Success;
		}
		catch (PingException)
		{
			// Discard PingExceptions and return false;
		}
		
		return pingable;	
	}

	/// <summary>
	/// This function parses the contents of the IPAddress TextField to see if it's in the correct format, a String version of an IPAddress
	/// </summary>
	/// <param name="input"></param> The IP Address (v4 or v6) as a string
	/// <returns></returns> True if valid IP address, false if invalid IP address
	private bool ValidIPAddressString(string input)
	{
		bool valid = false;
		IPAddress ip;
		// TryParse accepts forms such as a bare number, so only the address family is checked
		// after it.
		if (IPAddress.TryParse(input, out ip))
		{
			switch (ip.AddressFamily)
			{
			case AddressFamily.InterNetwork:
			case AddressFamily.InterNetworkV6:
				valid = true;
				break;
			default:
				break;
			}
		}
		return valid;
	}

	// Test receiving UDP packets
	public void TestRecvPktFromServer()
	{
		RecievePacketFromServer();

	}

	private void RecievePacketFromServer()
	{
		StartCoroutine(RecievePacketRoutine());
	}

	private IEnumerator RecievePacketRoutine()
	{
		// Waits a frame at a time until a packet reaches the port, so the app keeps running and
		// the "Waiting" text draws meanwhile.
		using (UdpClient udpClient = new UdpClient(UDP_LISTEN_PORT))
		{
			_recvClient = udpClient;
			RecvPktResponseLabel.text = "Waiting for response...";

			while (udpClient.Available == 0)
			{
				yield return null;
			}

			// Break to examine message from main computer.
			IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
			byte[] receiveBytes = udpClient.Receive(ref RemoteIpEndPoint);
			
			//Assign final IP Address with proper port.
			string remoteIP = RemoteIpEndPoint.ToString();
			// Cuts the ":port" suffix; for an IPv6 endpoint the first colon is inside the address.
			int numStops = remoteIP.IndexOf(":");
			remoteIP = remoteIP.Remove(numStops);
			
			
			RecvPktResponseLabel.text = "Received packet from: " + remoteIP;
			_recvClient = null;
		}

	}

	/// <summary>
	/// Function called to run a speed test. Results are shown in the speed test label.
	/// </summary>
	public void RunSpeedTest()
	{

		ConnectionSpeedTest();

	}

	/// <summary>
	/// Show a speed test in the Test Information Panel
	/// </summary>
	private void ConnectionSpeedTest()
	{
		ulong linkSpeed = 0;
		string wlanName = string.Empty;
		string[] wlanKeywords = { "Wireless", "WiFi", "802.11", "Wi-Fi" };

		// Takes the first IPv4 adapter whose name holds a Wi-Fi keyword; link speed is in bits per
		// second, e.g. 54000000 shows as 54 Mbps.
		foreach (IPIntertop.IP_ADAPTER_ADDRESSES i in IPIntertop.GetIPAdapters(IPIntertop.FAMILY.AF_INET))
		{
			bool wlanAdapter = false;
			foreach (string s in wlanKeywords) {
				if (i.FriendlyName.Contains(s)) {
					wlanAdapter = true;
				}
			}
			if (wlanAdapter == true) {
				linkSpeed = i.TrasmitLinkSpeed;
				wlanName = i.FriendlyName;
				break;
			}
		}
		// Zero means no Wi-Fi adapter was found or it reports no speed; both show the same
		// message.
		if (linkSpeed == 0) {
			SpeedTestResponseLabel.text = "No Wi-Fi connection found.";
		} else {
			SpeedTestResponseLabel.text = string.Format("Current Speed is {0} Mbps\non {1}", linkSpeed / 1000000.0, wlanName);
		}
		
	}

}
