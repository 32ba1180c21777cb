/*
 * Keeps overlapping 3D ferry plan labels apart and tracks whether the camera is zooming in. Start
 * reads the label's own TextMesh text as its plan name and asks the shared FerryPlanLoader for
 * that plan's center. The trigger callbacks record whether another collider whose name contains
 * "Ferry 3D Label" currently overlaps this one. While it does, Update shifts one of the two labels
 * along z every frame, choosing which by comparing the plans' center z values, until OnTriggerExit
 * clears the flag. The private group helpers average positions and z distances over the labels
 * held in the others collections.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EvdaVan.MobileSnapSHOT
{
    public class FerryLabel3DScript : MonoBehaviour
    {
    
        private FerryPlanLoader _ferryLoader;
        [SerializeField]
        private string _planName;
        [SerializeField]
        private Vector3 _planCenter;
        [SerializeField]
        private int _groupID = -1;
        [SerializeField]
        private Vector3 _groupCenter;
        [SerializeField]
        private float _groupCenterDistance;
        [SerializeField]
        private bool _isTriggered;
        [SerializeField]
        private List<string> _othersNames;
        [SerializeField]
        private List<GameObject> _othersGameObjects;
       
        public float AverageDistance;
        
        private Dictionary<string, GameObject> _others = new Dictionary<string, GameObject>();
        private static int _groupIDNumber = 0;
    
        private bool _wasStay;
        private bool _wasZoom;
        private Vector3 _prevScale;
        private Transform _other;
        private float _prevCameraDistance;

        public string PlanName
        {
            get { return _planName; }
        }

        public Vector3 PlanCenter
        {
            get { return _planCenter; }
        }

        public int GroupID
        {
            get { return _groupID; }
            set { _groupID = value; }
        }

        public Vector3 GroupCenter
        {
            get { return _groupCenter; }
        }

        public float GroupCenterDistance
        {
            get { return _groupCenterDistance; }
        }

        public bool IsTriggered
        {
            get { return _isTriggered; }
        }

        public Dictionary<string, GameObject> Others
        {
            get { return _others; }
        }

        public List<string> OthersNames
        {
            get { return _othersNames; }
        }

        public List<GameObject> OthersGameObjects
        {
            get { return _othersGameObjects; }
        }

        void Start()
        {
            _ferryLoader = ConfigurationFilesLoader.FerryPlanLoader_Instance;
            // The text read here is the display name FerryPlan.initialize3DPin assigns right after
            // instantiating the pin, because Start runs later than that assignment.
            _planName = GetComponent<TextMesh>().text;
            _planCenter = _ferryLoader.GetFerryPlanCenter(_planName);
        }

        void Update()
        {
            float cameraDistance = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance();

            // Each frame of overlap moves one label by Label3DOffset.z * Labels3DScale. If this
            // plan's center z is greater than or equal to the other's, the other label moves down
            // in z; otherwise this label moves up. With an offset z of 2 and a scale of 0.5, that
            // is 1 unit per frame.
            if (_wasStay)
            {
                FerryLabel3DScript script = _other.GetComponent<FerryLabel3DScript>();
                if (_planCenter.z >= script.PlanCenter.z)
                {
                    _other.position -= new Vector3(0, 0, (_ferryLoader.Label3DOffset.z * _ferryLoader.Labels3DScale));
                    
                }
                else
                {
                    transform.position += new Vector3(0, 0, (_ferryLoader.Label3DOffset.z * _ferryLoader.Labels3DScale));
                    
                }                
            }

            // _wasZoom is set when the camera distance shrank since the last frame, and
            // OnTriggerEnter clears it. _prevCameraDistance is updated after the comparison so
            // that the next frame compares against this one.
            if (_prevCameraDistance > cameraDistance)
            {
                _wasZoom = true;
            }

            
            _prevCameraDistance = cameraDistance;
        }

        /// <summary>
        /// Entering another label's trigger saves this label's current scale and resets the zoom
        /// flag.
        /// </summary>
        void OnTriggerEnter(Collider collider)
        {

            if (collider.name.Contains("Ferry 3D Label"))
            {
                _prevScale = transform.localScale;
                _wasZoom = false;
            
            }     
        }

        /// <summary>
        /// Stay is reported for every overlapping collider, so _other ends up as the last label
        /// reported and only one neighbour is tracked at a time.
        /// </summary>
        void OnTriggerStay(Collider collider)
        {
            if (collider.name.Contains("Ferry 3D Label"))
            {
                _other = collider.transform;

                _wasStay = true;
            }
        }

        /// <summary>
        /// Leaving any label clears the overlap flag even if another label still overlaps; the next
        /// OnTriggerStay sets it again.
        /// </summary>
        void OnTriggerExit(Collider collider)
        {
            if (collider.name.Contains("Ferry 3D Label"))
            {
                _wasStay = false;
            }
        }

        /// <summary>
        /// Snaps the label back to its plan's center, which discards any z shifts made by Update.
        /// </summary>
        public void CenterPosition()
        {
            transform.position = _planCenter;
        }

        /// <summary>
        /// Adds every position in OthersGameObjects to this label's own position and divides by
        /// Count + 1 to include itself. With no others, it returns this label's own position.
        /// </summary>
        private Vector3 CalcGroupCenter()
        {
            Vector3 center = transform.position;

            for (int i = 0; i < OthersGameObjects.Count; i++)
            {
                center += OthersGameObjects[i].transform.position;
            }

            center /=( OthersGameObjects.Count + 1);

            return center;
        }


        /// <summary>
        /// Only the z axis counts: a label at z 4 with a group center at z 1 gets 3.
        /// </summary>
        private void CalcCenterDistance()
        {
            _groupCenterDistance = Mathf.Abs(transform.position.z - _groupCenter.z);

        }

        private void CalcAverageDistance()
        {
            for (int i = 0; i < OthersGameObjects.Count; i++)
            {
                AverageDistance +=  Mathf.Abs(transform.position.z - _othersGameObjects[i].transform.position.z);
            }

            if(_others.Count > 0)
            {
                AverageDistance /= _othersGameObjects.Count;
            }
            else
            {
                AverageDistance = 0.0f;
            }

        }


        /// <summary>
        /// Copies the dictionary into the serialized lists and computes the group center before
        /// this label is appended, so CalcGroupCenter counts it once, through transform.position.
        /// The local others refers to the same list as _othersGameObjects, so the Add changes the
        /// stored list.
        /// </summary>
        private void SetOthersLists()
        {
            _othersNames = new List<string>(_others.Keys);
            _othersGameObjects = new List<GameObject>(_others.Values);
            
            _groupCenter = CalcGroupCenter();

            List<GameObject> others = OthersGameObjects;

            others.Add(this.gameObject);
        }
    }
}
