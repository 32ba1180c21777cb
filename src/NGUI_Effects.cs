using UnityEngine;

/// <summary>
/// Base of the NGUI_Effects_* scripts; each sets these two in its Awake.
/// </summary>
public abstract class NGUI_Effects : MonoBehaviour
{
	protected GameObject _go;
	protected Transform _transform;
}
