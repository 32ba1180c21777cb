using System;
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions {

	// Extension methods for handling the position, rotation, and scale of a transform

	//Position
	public static void ResetPosition (this Transform parent) { parent.position = Vector3.zero; }
	public static void SetPosition (this Transform parent, Vector3 pos) { parent.position = pos; }
	public static void SetPositionX (this Transform parent, float x) { parent.position = new Vector3(x, parent.position.y, parent.position.z); }
	public static void SetPositionY (this Transform parent, float y) { parent.position = new Vector3(parent.position.x, y, parent.position.z); }
	public static void SetPositionZ (this Transform parent, float z) { parent.position = new Vector3(parent.position.x, parent.position.y, z); }

	//Local Position
	public static void ResetLocalPosition (this Transform parent) { parent.localPosition = Vector3.zero; }
	public static void SetLocalPosition (this Transform parent, Vector3 pos) { parent.transform.localPosition = pos; }
	public static void SetLocalPositionX (this Transform parent, float x) { parent.localPosition = new Vector3(x, parent.localPosition.y, parent.localPosition.z); }
	public static void SetLocalPositionY (this Transform parent, float y) { parent.localPosition = new Vector3(parent.localPosition.x, y, parent.localPosition.z); }
	public static void SetLocalPositionZ (this Transform parent, float z) { parent.localPosition = new Vector3(parent.localPosition.x, parent.localPosition.y, z); }

	//Rotation
	public static void ResetRotation (this Transform parent) { parent.rotation = Quaternion.identity; }
	public static void SetRotation (this Transform parent, Quaternion rotation) { parent.rotation = rotation; }
	public static void SetRotationX (this Transform parent, float x) { parent.rotation = new Quaternion(x, parent.rotation.y, parent.rotation.z, parent.rotation.w); }
	public static void SetRotationY (this Transform parent, float y) { parent.rotation = new Quaternion(parent.rotation.x, y, parent.rotation.z, parent.rotation.w); }
	public static void SetRotationZ (this Transform parent, float z) { parent.rotation = new Quaternion(parent.rotation.x, parent.rotation.y, z, parent.rotation.w); }
	public static void SetRotationW (this Transform parent, float w) { parent.rotation = new Quaternion(parent.rotation.x, parent.rotation.y, parent.rotation.z, w); }

	//Local Euler Angles
	public static void ResetLocalEulers (this Transform parent) { parent.localEulerAngles = Vector3.zero; }
	public static void SetLocalEulers (this Transform parent, Vector3 rotation) { parent.localEulerAngles = rotation; }
	public static void SetLocalEulerX (this Transform parent, float x) { parent.localEulerAngles = new Vector3(x, parent.localEulerAngles.y, parent.localEulerAngles.z); }
	public static void SetLocalEulerY (this Transform parent, float y) { parent.localEulerAngles = new Vector3(parent.localEulerAngles.x, y, parent.localEulerAngles.z); }
	public static void SetLocalEulerZ (this Transform parent, float z) { parent.localEulerAngles = new Vector3(parent.localEulerAngles.x, parent.localEulerAngles.y, z); }

	//Local Scale
	public static void ResetLocalScale (this Transform parent) { parent.localScale = Vector3.one; }
	public static void SetLocalScale (this Transform parent, Vector3 scale) { parent.localScale = scale; }
	public static void SetLocalScaleX (this Transform parent, float x) { parent.localScale = new Vector3(x, parent.localScale.y, parent.localScale.z); }
	public static void SetLocalScaleY (this Transform parent, float y) { parent.localScale = new Vector3(parent.localScale.x, y, parent.localScale.z); }
	public static void SetLocalScaleZ (this Transform parent, float z) { parent.localScale = new Vector3(parent.localScale.x, parent.localScale.y, z); }

	//Transform
	public static void ResetTransform (this Transform parent) { parent.ResetPosition(); parent.ResetRotation(); parent.ResetLocalPosition(); parent.ResetLocalEulers(); parent.ResetLocalScale(); }

	//Parent
	public static void SetParent (this Transform t, GameObject parent) { t.parent = parent.transform; }
	public static void SetParent (this Transform t, Transform parent) {
		t.parent = parent;
	}
	//Given a "parent" GameObject/transform (together do the same thing!!), this method finds the specific child given a name. Method can find itself or
	//its direct children in the Hierarchy
	public static Transform FindChildTransform (this Transform parent, string name) {
		//If "parent itself" has the name we are looking for, then it finds itself
		if (parent.name.Equals(name)) { 
			return parent.transform; 
		}
		//Loops through all children in hierarchy. If name is found, return it
		for (int i = 0; i < parent.childCount; i++) {
			// Only direct children are checked, in sibling order; the first match is returned and
			// deeper descendants are never searched.
			Transform child = parent.GetChild(i);
			if (name.Equals(child.name)) {
				return child;
			}
		}
		//Name is not found in Hierarchy
		return null;
	}
	//Given the GO, finds sibling GameObject
	public static GameObject FindSiblingGameObject (this Transform sibling, string name) {
		// Needs a parent; a root transform has a null parent and this throws. The parent's own
		// children include this transform, so its own name can match itself.
		Transform sibTransform = sibling.parent.FindChild(name);
		GameObject sislingGameObject = sibTransform != null ? sibTransform.gameObject : null;
		// Returns null when nothing matches; the log is the only other sign of it.
		if (sislingGameObject == null) Debug.Log("Sibling GameObject [" + name + "] not found!");
		return sislingGameObject;
	}
	//Given a GO under a Parent GO, method will return an array of sibling GameObjects. For example given 0_Level_Root under Level_Root, method will return both 0_Level_Arch_Left and 0_Level_Arch_Right
	public static GameObject[] FindSiblingGameObjects (this Transform sibling, string name) {
		List<GameObject> temp = new List<GameObject>();
		//for each sibling (default it 2), compare with name of GO.  If a match is found then add the SIBLING (not the GO) to the array that gets returned
		for (int i = 0; i < sibling.parent.childCount; i++) {
			Transform child = sibling.parent.GetChild(i);
			// Matches by substring (Contains), unlike the array overload, which needs an exact
			// name. The calling transform is always left out.
			if (child != null && child != sibling && child.name.Contains(name)) {
				temp.Add(child.gameObject);
			}
		}
		//if no siblings found, display log and return empty array
		if (temp.Count == 0) { Debug.Log("Sibling GameObjects [" + name + "] not found!"); }
		return temp.ToArray();
	}
	//Given a GO under a Parent GO, method will return an array of sibling GameObjects. For example given 0_Level_Root under Level_Root, method will return both 0_Level_Arch_Left and 0_Level_Arch_Right
	public static GameObject[] FindSiblingGameObjects (this Transform sibling, string[] names) {
		List<GameObject> temp = new List<GameObject>();
		//for each sibling (default it 2), compare with name of GO.  If a match is found then add the SIBLING (not the GO) to the array that gets returned
		for (int i = 0; i < sibling.parent.childCount; i++) {
			Transform child = sibling.parent.GetChild(i);
			// The calling transform is skipped even when its own name is in the list.
			if (child != null && child != sibling) {
				bool addToArray = false;
				for (int j = 0; j < names.Length; j ++) {
					// Exact, case-sensitive match. The break means a child is added once even if
					// its name appears in the array more than once.
					if (child.name.Equals(names[j])) {
						addToArray = true;
						break;
					}
				}
				if (addToArray) temp.Add(child.gameObject);
			}
		}
		//if no siblings found, display log and return empty array
		if (temp.Count == 0) {
			// The logged list keeps a trailing ", "; an empty names array logs an empty list.
			string temp_string = String.Empty;
			for (int i = 0; i < names.Length; i++) {
				temp_string += names[i] + ", ";
			}
			Debug.Log("Sibling GameObjects [" + temp_string + "] not found!");
		}
		return temp.ToArray();
	}
	//Given the GO, finds sibling Transform
	public static Transform FindSiblingTransform (this Transform sibling, string name) {
		// Same rules as FindSiblingGameObject: needs a parent, and can return this transform
		// itself if its name matches.
		Transform sibTransform = sibling.parent.FindChild(name);
		if (sibTransform == null) Debug.Log("Sibling Transform [" + name + "] not found!");
		return sibTransform;
	}
	//Given a GO under a Parent GO, method will return an array of sibling transforms.  For example given 2_Toll under Level_Obstacles, method will return both 3_Toll and 1_Toll
	public static Transform[] FindSiblingTransforms (this Transform sibling, string name) {
		List<Transform> temp = new List<Transform>();
		//for each sibling (default it 2), compare with name of GO.  If a match is found then add the SIBLING (not the GO) to the array that gets returned
		for (int i = 0; i < sibling.parent.childCount; i++) {
			Transform child = sibling.parent.GetChild(i);
			if (child != null && child != sibling && child.name.Equals(name)) {
				temp.Add (child);
			}
		}
		//if no siblings found, display log and return empty array
		if (temp.Count == 0) { Debug.Log("Sibling Transforms [" + name + "] not found!"); }
		return temp.ToArray();
	}
	//Given a GO under a Parent GO, method will return an array of sibling transforms.  For example given 2_Toll under Level_Obstacles, method will return both 3_Toll and 1_Toll
	public static Transform[] FindSiblingTransforms (this Transform sibling, string[] names) {
		List<Transform> temp = new List<Transform>();
		//for each sibling (default it 2), compare with name of GO.  If a match is found then add the SIBLING (not the GO) to the array that gets returned
		for (int i = 0; i < sibling.parent.childCount; i++) {
			Transform child = sibling.parent.GetChild(i);
			// Exact, case-sensitive match against any entry; the calling transform is always left
			// out.
			if (child != null && child != sibling) {
				bool addToArray = false;
				for (int j = 0; j < names.Length; j ++) {
					if (child.name.Equals(names[j])) {
						addToArray = true;
						break;
					}
				}
				if (addToArray) temp.Add(child);
			}
		}
		//if no siblings found, display log and return empty array
		if (temp.Count == 0) {
			string temp_string = String.Empty;
			for (int i = 0; i < names.Length; i++) {
				temp_string += names[i] + ", ";
			}
			Debug.Log("Sibling Transforms [" + temp_string + "] not found!");
		}
		return temp.ToArray();
	}
	// Given a parent transform, return the GameObject of a child of specified index
	public static GameObject GetChildGameObject (this Transform parent, int index) {
		// GetChild throws if index is outside 0 to childCount - 1.
		return parent.GetChild(index).gameObject;
	}
	// Set all children to be "active"
	public static void SetActiveChildren (this Transform parent, bool active) {
		for (int i = 0; i < parent.childCount; i++) {
			// Only direct children are affected; grandchildren keep their own active flags.
			parent.GetChildGameObject (i).SetActive(active);
		}
	}
	// Set some children (specified by array of strings) to be "active"
	public static void SetActiveChildren (this Transform parent, bool active, string[] parameters) {
		for (int i = 0; i < parent.childCount; i++) {
			GameObject child = parent.GetChildGameObject (i);
			bool addToArray = false;
			for (int j = 0; j < parameters.Length; j++) {
				// Exact name match; children not named in parameters are left unchanged.
				if (child.name.Equals (parameters [j])) {
					addToArray = true;
					break;
				}
			}
			if (addToArray)
				child.SetActive (active);
		}
	}
	/// <summary>
	/// Destroy is deferred to the end of the frame, so childCount stays fixed while the loop runs.
	/// DetachChildren then empties the child list at once, so HasChildren returns false in the same
	/// frame.
	/// </summary>
	public static void DestroyAllChildren (this Transform parent) {
		// Destroy of each children first as UnityEngine.Transfor.DetachChildren only unparents the action, not destroy it
		for (int i = 0; i < parent.childCount; i++)
			GameObject.Destroy (parent.GetChild (i).gameObject);
		
		// Detach all childs with this method
		parent.DetachChildren ();
	}
	// Given a parent transform, check whether it has childs
	public static bool HasChildren (this Transform parent) {
		if (parent.childCount == 0)
			return false;

		return true;
	}
}
