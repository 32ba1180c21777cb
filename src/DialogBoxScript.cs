using UnityEngine;

public class DialogBoxScript : MonoBehaviour
{
   /// <summary>
   /// Holds the dialog's result for other scripts to read.
   /// </summary>
   public msgbox_return_values ReturnValue;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
