/*
 * Declares an explicit empty constructor and empty Start and Update methods, so it has no
 * behavior.
 */
using UnityEngine;

public class MSS_Panel_W_Title : MonoBehaviour {
	public MSS_Panel_W_Title(){}

	void Start () {
	}
	
	void Update () {

	}
}
