using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

/// <summary>
/// Lists the network adapters with their names and link speeds.
/// </summary>
public static class IPIntertop
{
	/// <summary>
	/// Address family of the adapters to list; the value is that of AddressFamily.
	/// </summary>
	public enum FAMILY
	{
		AF_INET = 2
	}

	public struct IP_ADAPTER_ADDRESSES
	{
		public string FriendlyName;
		/// <summary>
		/// Link speed in bits per second; 0 when the adapter reports none.
		/// </summary>
		public ulong TrasmitLinkSpeed;
	}

	/// <summary>
	/// The adapters that have an address of the family.
	/// </summary>
	public static IEnumerable<IP_ADAPTER_ADDRESSES> GetIPAdapters(FAMILY family)
	{
		List<IP_ADAPTER_ADDRESSES> adapters = new List<IP_ADAPTER_ADDRESSES>();
		foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
		{
			foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
			{
				if (address.Address.AddressFamily == (AddressFamily)family)
				{
					IP_ADAPTER_ADDRESSES entry = new IP_ADAPTER_ADDRESSES();
					entry.FriendlyName = adapter.Name;
					entry.TrasmitLinkSpeed = adapter.Speed > 0 ? (ulong)adapter.Speed : 0;
					adapters.Add(entry);
					break;
				}
			}
		}
		return adapters;
	}
}
