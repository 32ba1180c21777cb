/*
 * Declares a MonoBehaviour with no members of its own.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class PanelScript : MonoBehaviour
    {

    }
}
