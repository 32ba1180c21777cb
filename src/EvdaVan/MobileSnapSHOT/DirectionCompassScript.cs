using UnityEngine;
using System.Xml.Serialization;
namespace EvdaVan.MobileSnapSHOT
{
	public class DirectionCompassScript : MonoBehaviour
	{
		public Transform CameraToFollow;
		public Transform LookAtObject;
		public Vector3 CameraOffset;
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			// Throws if CameraToFollow or LookAtObject is unassigned.
			this.transform.position = CameraToFollow.position + CameraOffset;
			this.transform.rotation = LookAtObject.rotation;
			// Runs after the rotation copy, so X stays fixed at 90 and only the other axes follow
			// LookAtObject.
			this.transform.SetLocalEulerX(90);
		}
	}
}
