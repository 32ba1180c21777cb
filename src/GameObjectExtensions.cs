/*
 * Lets callers work on a GameObject without writing .transform: every method here reads or changes
 * the object's transform, mostly by calling the matching Transform extension with the same
 * arguments, so the rules of those methods apply unchanged. GetChildCount and GetChildrenArray
 * read the transform's child list directly, and GetChildrenArray builds on GetChildGameObject.
 */
using UnityEngine;

/// <summary>
/// The GameObject forms of the TransformExtensions methods, each forwarding to the object's
/// transform.
/// </summary>
public static class GameObjectExtensions {

	/// <summary>
	/// Counts direct children only, as Transform.childCount does; grandchildren are not included.
	/// </summary>
	public static int GetChildCount (this GameObject parent) { return parent.transform.childCount; }
	public static Transform FindChildTransform (this GameObject parent, string name) { return parent.transform.FindChildTransform(name); }
	public static GameObject GetChildGameObject (this GameObject parent, int index) { return parent.transform.GetChildGameObject(index); }
	// The direct children, in sibling order
	public static GameObject[] GetChildrenArray (this GameObject parent) {
		// The array is sized once from childCount, so with no children the loop never runs and an
		// empty array, not null, comes back.
		GameObject[] children = new GameObject[parent.transform.childCount];
		for (int i = 0; i < children.Length; i++) {
			// Index i runs from 0 to childCount - 1, so slot i holds the child at sibling index i;
			// for example, three children fill slots 0, 1 and 2 in hierarchy order.
			children[i] = parent.transform.GetChildGameObject(i);
		}
		return children;
	}

	//Parent
	public static void SetParent (this GameObject go, GameObject parent) { go.transform.SetParent(parent); }

	//Position
	public static void SetPosition (this GameObject go, Vector3 pos) { go.transform.SetPosition(pos); }
	public static void SetPositionY (this GameObject go, float y) { go.transform.SetPositionY(y); }

	//Local Position
	public static void ResetLocalPosition (this GameObject go) { go.transform.ResetLocalPosition(); }
	public static void SetLocalPosition (this GameObject go, Vector3 pos) { go.transform.SetLocalPosition(pos); }
	public static void SetLocalPositionX (this GameObject go, float x) { go.transform.SetLocalPositionX(x); }
	public static void SetLocalPositionY (this GameObject go, float y) { go.transform.SetLocalPositionY(y); }

	//Rotation
	public static void SetRotation (this GameObject go, Quaternion rotation) { go.transform.SetRotation(rotation); }
	public static void SetLocalEulers (this GameObject go, Vector3 rotation) { go.transform.SetLocalEulers(rotation); }

	//Local Scale
	public static void SetLocalScale (this GameObject go, Vector3 scale) { go.transform.SetLocalScale(scale); }
	public static void SetLocalScaleX (this GameObject go, float x) { go.transform.SetLocalScaleX(x); }

	//Children
	public static void SetActiveChildren (this GameObject parent, bool active) { parent.transform.SetActiveChildren(active); }
	public static void DestroyAllChildren (this GameObject parent) { parent.transform.DestroyAllChildren(); }

	//Transform
	public static void ResetGameObject (this GameObject go) { go.transform.ResetTransform(); }
}
