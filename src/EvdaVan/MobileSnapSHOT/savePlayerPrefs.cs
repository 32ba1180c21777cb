/*
 * Restores this object's local position from the stored "UIPositions" vector on the first Update.
 * It writes the vector back and saves PlayerPrefs whenever the transform changes.
 */
using System.Collections;
using UnityEngine;

namespace Evdavan.MobileSnapSHOT
{
	public class savePlayerPrefs : MonoBehaviour 
	{
		public Vector3 UIPositions;
		public bool updateOn = true;

		void Start () 
		{
			UIPositions = PlayerPrefsX.GetVector3("UIPositions");
			StartCoroutine(updateOff());
		}

		void Update () 
		{
			if(updateOn)
			{
				transform.localPosition = UIPositions;
				updateOn = false;
			}
			
			Vector3 position = transform.localPosition;
			UIPositions = position;
			
			// hasChanged is cleared after saving so that only later moves trigger another write.
			if(transform.hasChanged)
			{
				PlayerPrefsX.SetVector3("UIPositions", UIPositions);
				PlayerPrefs.Save();
				transform.hasChanged = false;
			}
		}

		IEnumerator updateOff()
		{
			yield return new WaitForSeconds(0.5F);

			updateOn = false;
		}
	}
}
