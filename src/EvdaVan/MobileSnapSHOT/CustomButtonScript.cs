/*
 * Empty Unity component with no fields, methods or behaviour of its own.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class CustomButtonScript : MonoBehaviour
    {
    }
}
