using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Keeps the camera that renders overview mode above the flight plan center, looking down, and clamps its zoom.
    /// Attached to camera that renders overview mode.
    /// </summary>
    public class VectorLineCameraScript : MonoBehaviour
    {

        private Vector3 Target;

        public float Distance=1;

        // Use this for initialization
        void Start()
        {
            // The center is read once. Any later change to FlightPlanCenterPos is not followed.
            Target = ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterPos;
        }



        // Update is called once per frame
        void Update()
        {
            transform.localEulerAngles = new Vector3(90, 0, 0);

            // Distance stays in [1, 900000] whatever other code writes to it.
            Distance = Mathf.Clamp(Distance, 1, 900000);

            
            transform.position = new Vector3(Target.x,Target.y+Distance,Target.z);
            // The orthographic half-height equals the height above the center, so one value drives
            // both zoom and position.
            this.GetComponent<Camera>().orthographicSize = Distance;
        }

    }
}
