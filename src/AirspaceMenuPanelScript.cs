using UnityEngine;

// This script controls all airspace overlays and flags

public class AirspaceMenuPanelScript : MonoBehaviour 
{
	#region Variables
	private GameObject airspaceMenu;
	
	#endregion

	
	// Use this for initialization
	void Start () 
	{
		//Set up background UI
		gameObject.transform.localPosition = Vector3.zero;		

		//Set up UI options
		airspaceMenu = gameObject.transform.FindChild("Airspace Menu").gameObject;
		// FindChild in Start throws if no child is named "Airspace Menu", and the show and hide
		// methods depend on it.
		airspaceMenu.transform.localPosition = Vector3.zero;

		//Disable the panel by default
		airspaceMenu.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// This only activates the menu; its position was already zeroed in Start.
	/// </summary>
	public void ResetAirspaceOptionsPanel()
	{
		airspaceMenu.SetActive(true);
	}
	
	public void HideAirspaceOptionsPanel()
	{
		airspaceMenu.SetActive(false);
	}
}
