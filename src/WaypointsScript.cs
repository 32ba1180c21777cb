using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves this object forward at Speed while turning toward the current waypoint, advancing to the
/// next one when within Accuracy.
/// </summary>
public class WaypointsScript : MonoBehaviour
{
	public float Speed = 5f;
	public float RotationSpeed = 2f;
	public float Accuracy = 5f; // How close the object gets to the waypoint
	
	public int waypointIndex;
	
	public List<GameObject> Waypoints; //public variable reference
	
	public bool IsLooping;
	
	private Transform _vehicleTransform;
	
	// Use this for initialization
	void Start ()
	{
		_vehicleTransform = transform;   
	}
	
	// Update is called once per frame
	void Update ()
	{
		// An empty list leaves the object still. waypointIndex must be within range.
		if (Waypoints.Count == 0)
		{
			return;
		}     
			
		if (Vector3.Distance (_vehicleTransform.position, Waypoints [waypointIndex].transform.position) < Accuracy)
		{
			if (IsLooping)
			{
				waypointIndex++;
				if (waypointIndex > Waypoints.Count - 1)
				{
					waypointIndex = 0;
				}
			}
			else if (waypointIndex < Waypoints.Count - 1)
			{
				waypointIndex++;	
			}   
		}
			
		// Find the direction of our waypoint and rotate to it
		Vector3 direction = Waypoints [waypointIndex].transform.position - _vehicleTransform.position;
		// Each frame closes a RotationSpeed * deltaTime fraction of the turn, then moves along
		// local forward at Speed units per second.
		_vehicleTransform.rotation = Quaternion.Slerp (_vehicleTransform.rotation, Quaternion.LookRotation (direction), RotationSpeed * Time.deltaTime);
		_vehicleTransform.Translate (0, 0, Time.deltaTime * Speed);
	}
}
