/*
 * Places a top-down trackup camera over the airplane each frame. Start caches the camera, the
 * trackup airplane transform and seeds the shared static ZoomMinCopy. Update then clamps Distance,
 * turns the camera to the trackup object's yaw, and sets both its height and orthographic size
 * from Distance.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Moves, rotates camera in relation to airplane.
    /// Attached to camera that displays trackup.
    /// </summary>
    public class TrackupCameraScript : MonoBehaviour
    {
        public Transform Target;

        public float Distance;

        public float DistanceOffset;
        public float OffsetX;
        public float OffsetZ;
        public float OffsetXScaler = 0.75f;
        public float OffsetZScaler = 0.75f;
        public float ZoomMin;
        public static float ZoomMinCopy;
        public float ZoomMax;
        /// <summary>
        /// camera pitch value (rotation about X axis)
        /// </summary>
        private float angleX = 90f;
        public float angleY;
        private float angleZ;
        public float AngleSmooth = 10.0f;

        /// <summary>
        /// Reference to camera's transform
        /// </summary>
        private Transform myTransform;
        private Camera myCamera;
        /// <summary>
        /// Reference to trackup object's ("airplane") transform
        /// </summary>
        private Transform trackupObjectTransform;
        public static float DistanceCopy;

        void Start()
        {
            myTransform = transform;
            myCamera = GetComponent<Camera>();
            trackupObjectTransform = ConfigurationFilesLoader.AirplaneController_Instance.TrackupAirplaneTransform;
            ZoomMinCopy = ZoomMin;
        }

        void Update()
        {
            // ZoomMinCopy is static, so a value written to it elsewhere replaces ZoomMin here
            // before the clamp.
            if (ZoomMin != ZoomMinCopy)
                ZoomMin = ZoomMinCopy;
            Distance = Mathf.Clamp(Distance, ZoomMin, ZoomMax);
            DistanceCopy = Distance;
            angleY = ConfigurationFilesLoader.AirplaneController_Instance.TrackupObjectTransform.localEulerAngles.y;

            myTransform.rotation = Quaternion.Euler(angleX, angleY, angleZ);

            // The view centre is pushed along the airplane's horizontal forward, scaled by
            // Distance; with Distance 10 and forward (0,0,1) the offset is (0, 10, 7.5).
            OffsetX = Distance * (OffsetXScaler * trackupObjectTransform.forward.x);
            OffsetZ = Distance * (OffsetZScaler * trackupObjectTransform.forward.z);
            myTransform.position = ConfigurationFilesLoader.AirplaneController_Instance.MyTransform.position + new Vector3(OffsetX, Distance, OffsetZ);

                // Orthographic size equals Distance, so zoom and camera height change together.
                myCamera.orthographicSize = this.Distance;
        }
    }
}
