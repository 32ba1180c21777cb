/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	public class MenuButtonScript : MonoBehaviour 
    {
    }

}
