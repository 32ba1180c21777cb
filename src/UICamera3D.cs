using UnityEngine;

/// <summary>
/// A UI camera that steps between its targets: each move shifts the camera by the distance from
/// the current target to the next, so it keeps its view of the targets.
/// </summary>
public class UICamera3D : MonoBehaviour
{
	public Transform[] Targets;

	private int _current;

	/// <summary>
	/// Moves to the next target; at the last one it stays.
	/// </summary>
	public void MoveToNextTarget()
	{
		MoveToTarget(_current + 1);
	}

	/// <summary>
	/// Moves to the previous target; at the first one it stays.
	/// </summary>
	public void MoveToPreviousTarget()
	{
		MoveToTarget(_current - 1);
	}

	void MoveToTarget(int index)
	{
		if (index < 0 || index >= Targets.Length)
		{
			return;
		}
		transform.position += Targets[index].position - Targets[_current].position;
		_current = index;
	}
}
