/*
 * Shows or hides an airspace zone as the airplane comes near or moves away. A coroutine started in
 * Start polls every frame. The Renderer's enabled flag records whether the airplane counts as
 * inside, so AddOnAirspace and RemoveOnAirspace are called once per change, keyed by the object's
 * name.
 */
using UnityEngine;
using System.Collections;

namespace EvdaVan.MobileSnapSHOT
{
    public class FlightPlanTrigger : MonoBehaviour
    {
        public fp_trigger_types TriggerType;

        public Vector3 Center;
        public float Width;

        public float Depth;

        public string FeedBack;

        /// <summary>
        /// Fetched in Start but not read anywhere else here.
        /// </summary>
        BoxCollider _boxCollider;
        // Use this for initialization
        void Start()
        {
            _boxCollider = GetComponent<BoxCollider>();
            StartCoroutine(UpdateTrigger());
        }

        // Update is called once per frame
        void Update()
        {

        }

        IEnumerator UpdateTrigger()
        {
            while (true)
            {
                // Requires a Renderer on the same object; its enabled state is both the visible
                // result and the stored inside/outside flag.
                if (gameObject.GetComponent<Renderer>().enabled == false && CheckBounds())
                {
                    gameObject.GetComponent<Renderer>().enabled = true;
                    ConfigurationFilesLoader.AirspaceLoader_Instance.AddOnAirspace(gameObject.name);
                }
                else if (gameObject.GetComponent<Renderer>().enabled == true && !CheckBounds())
                {
                    gameObject.GetComponent<Renderer>().enabled = false;
                    ConfigurationFilesLoader.AirspaceLoader_Instance.RemoveOnAirspace(gameObject.name);
                }
                yield return null;
            }
        }

        private bool CheckBounds()
        {
            // The test point is pushed forward along the airplane's heading by half its collider
            // scale. It uses localPosition, so Center must be in the same space.
            Vector3 direction = Vector3.Normalize(ConfigurationFilesLoader.AirplaneController_Instance.MyTransform.forward);
            Vector3 offset = direction * (ConfigurationFilesLoader.AirplaneController_Instance.AirspaceColliderScale * 0.5f);
            float dist = Vector3.Distance(ConfigurationFilesLoader.AirplaneController_Instance.MyTransform.localPosition + offset , this.Center );
            float radiusWidth = this.Width / 2;
            float radiusDepth = this.Depth / 2;
            // Either test passing means inside, so the limit is the collider scale plus half the
            // larger of Width and Depth. Example: scale 10, Width 40, Depth 20 gives a limit of
            // 30.
            if (dist < ConfigurationFilesLoader.AirplaneController_Instance.AirspaceColliderScale + radiusWidth ||
                dist < ConfigurationFilesLoader.AirplaneController_Instance.AirspaceColliderScale + radiusDepth)
            {
                return true;
            }
            return false;

        }
    }
}
