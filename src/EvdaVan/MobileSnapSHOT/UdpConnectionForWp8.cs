/*
 * Declares an empty class in this namespace, with no members.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class UdpConnectionForWp8
    {
    }
}
