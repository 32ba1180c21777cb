/*
 * Three coroutines for StartCoroutine: Callback invokes then yields one frame, CallbackWait
 * invokes then waits waitTime seconds, and WaitCallback waits waitTime seconds before invoking.
 */
using UnityEngine;
using System.Collections;

public class CallbackScript : MonoBehaviour {

	public IEnumerator Callback(System.Action callback) {
		callback ();
		yield return null;
	}

	public IEnumerator CallbackWait(System.Action callback, float waitTime) {
		callback()	;
		yield return new WaitForSeconds (waitTime);
	}

	public IEnumerator WaitCallback(System.Action callback, float waitTime) {
		yield return new WaitForSeconds (waitTime);
		callback ();
	}
}
