/*
 * Moves the attached object along a list of waypoints once a run has started, and otherwise lets
 * it drift straight ahead along its forward axis. SetTrackupPath installs the path and picks the
 * starting index and direction from the start-point flag. After that, each Update measures
 * distances and advances the index when the current waypoint is within Accuracy. It also enables
 * the airplane collider near a waypoint and raises the static IsComplete flag at the final point.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EvdaVan.MobileSnapSHOT
{
    public class AirPlaneFlyer : MonoBehaviour {

        /// <summary>
        /// Static, so one completion flag is shared by every instance; SetTrackupPath clears it.
        /// </summary>
        public static bool IsComplete = false;
        public int TargetIndex;
        public List<Vector3> TargetList;
        public Vector3 Target;
        public float Speed;
        /// <summary>
        /// Distance in world units below which a waypoint counts as reached.
        /// </summary>
        public float Accuracy = 0.25f;

        private Transform _transform;
        public float TurnBankSpeed;
        public float TurnRateSpeed;
        public float TurnOneSpeed;
        public float TurnBankOneSpeed;
        public float ConstantSpeed;

        public Vector3 CurrentPosition;

        public float NextTargetDistance;
        public float LastTargetDistance;


        void Start()
        {
            // Keeps the inspector speed before any later change to Speed.
            ConstantSpeed = Speed;
            _transform = transform;
            LevelAirplane();
       
        }

        void Update()
        {
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                CurrentPosition = _transform.position;
                NextTargetDistance = UnityHelper.Distance(_transform.position, TargetList[TargetIndex]);
                if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected)
                {
                    // Count minus Count is 0, so without a selected start point the end of the run
                    // is list index 0, which is the point the decrementing index reaches last.
                    LastTargetDistance = UnityHelper.Distance(_transform.position, TargetList[TargetList.Count - TargetList.Count]);
                }
                else { LastTargetDistance = UnityHelper.Distance(_transform.position, TargetList[TargetList.Count - 1]); }

                if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected)
                {
                    if (Vector3.Distance(ConfigurationFilesLoader.AirplaneController_Instance.AirplaneModelTransform.position, TargetList[TargetIndex]) <= 0.7f)
                    {
                        ConfigurationFilesLoader.AirplaneController_Instance.AirplaneCollider.enabled = true;
                    }

                    // Steps the index down toward 0; the TargetIndex != 0 test keeps it from going
                    // negative.
                    if (NextTargetDistance < Accuracy && TargetIndex < TargetList.Count && TargetIndex != 0)
                    {
                        TargetIndex--;
                    }
                    else if (LastTargetDistance < Accuracy && TargetIndex == TargetList.Count - TargetList.Count)
                    {
                        IsComplete = true;
                        ConfigurationFilesLoader.AirplaneController_Instance.AirplaneCollider.enabled = false;
                    }
                }
                else
                {
                    if (Vector3.Distance(ConfigurationFilesLoader.AirplaneController_Instance.AirplaneModelTransform.position, TargetList[TargetIndex]) <= 0.7f)
                    {
                        ConfigurationFilesLoader.AirplaneController_Instance.AirplaneCollider.enabled = true;
                    }

                    // Steps the index up until it reaches the last one; a reached last point then
                    // falls through to the else branch.
                    if (NextTargetDistance < Accuracy && TargetIndex < TargetList.Count - 1)
                    {
                        TargetIndex++;
                    }
                    else if (LastTargetDistance < Accuracy && TargetIndex == TargetList.Count - 1)
                    {
                        IsComplete = true;
                        ConfigurationFilesLoader.AirplaneController_Instance.AirplaneCollider.enabled = false;
                    }
                }

                // MoveTowards never passes the target: with Speed 2 and a 0.02 s frame the object
                // moves at most 0.04 units and stops on the waypoint rather than overshooting it.
                _transform.position = Vector3.MoveTowards(_transform.position, TargetList[TargetIndex], Time.deltaTime * Speed);

            }
            else
            {
                ConfigurationFilesLoader.AirplaneController_Instance.AirplaneCollider.enabled = false;
                // Without a run the collider is kept off and the object flies straight on at Speed
                // units per second.
                _transform.position = _transform.position + _transform.forward * (Time.deltaTime * Speed);
            }
           
        }

        /// <summary>
        /// List.Reverse works in place, so the caller's list is reversed too. Trace with points A,
        /// B, C and no start point: the list becomes C, B, A, index 2 holds A, and Update then
        /// visits A, B, C, ending at index 0.
        /// </summary>
        public void SetTrackupPath(List<Vector3> targets)
        {
            TargetList = targets;

            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsStartPointSelected)
            {
                TargetIndex = TargetList.Count - 1;
                TargetList.Reverse();
            }
            else
               TargetIndex = 0;

            IsComplete = false;
        }

        /// <summary>
        /// just for demo trackup
        /// </summary>
        public void TurnRightOne()
        {
            // Each call adds TurnRateSpeed degrees of yaw and then resets the simulator control to
            // level.
            _transform.localEulerAngles += new Vector3(0, TurnRateSpeed, 0);
            LevelAirplane();
        }

        public void TurnLeftOne()
        {
            _transform.localEulerAngles -= new Vector3(0, TurnRateSpeed, 0);
            LevelAirplane();
        }

        public void LevelAirplane()
        {
            SimulatorControlButtonScript.currentControl = simulator_controls.LEVEL;
        }
    }
}
