/*
 * Empty Unity component with no fields or methods, so attaching it adds no behavior.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT {
	public class TestScript : MonoBehaviour {
	
	}
}
