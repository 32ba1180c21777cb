/*
 * Declares an empty class with only a parameterless constructor and no connection state.
 */
using System.Net.Sockets;
using UnityEngine;
using EvdaVan.MobileSnapSHOT;

public class TcpFileConnectionForWp8
{
    public TcpFileConnectionForWp8()
	{
	}
}
