/*
 * Checks the hard-coded mobile and server version labels against a table of compatible pairs. The
 * check runs once, on the first Update after Start. The panel's sprite and children start hidden
 * and are shown with an incompatibility message only when no pair matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class VersionEntry
{
	public string MobileVersion;
	public string ServerVersion;

	public VersionEntry(string mobileV, string serverV)
	{
		MobileVersion = mobileV;
		ServerVersion = serverV;
	}
}

public class VersionCheckPanelScript : MonoBehaviour {

	#region Variables
	
	public UILabel MobileSSVersionLabel;
	public UILabel ServerVersionLabel;
	public UILabel MessageLabel;
	public List<VersionEntry> VersionTable;

	

	/// <summary>
	/// Cleared by CheckVersion, so the comparison runs on a single frame only.
	/// </summary>
	private bool isCheck = true;
	
	#endregion
	
	void Start () 
	{
		//Set the version table
		SetVersionTable();
		
		//manually enter version here
		MobileSSVersionLabel.text = "v1.5.5h";
		ServerVersionLabel.text = "4.06G";
		
		//Disable GUI
		GetComponent<UISprite>().enabled = false;
		gameObject.SetActiveChildren(false);
		
		isCheck = true;
	}
	
	void Update () 
	{
		if(isCheck)
		{
			// On a match nothing happens and the panel stays hidden.
			if(CheckVersion() == false)
			{
				MessageLabel.text = "Mobile SnapSHOT version: " + "\"" + MobileSSVersionLabel.text + "\"" + 
									" is not compatible with SnapSHOT Server version: " + "\"" + ServerVersionLabel.text + "\"";
			}
		}
	}
	
	void SetVersionTable()
	{
		VersionTable = new List<VersionEntry>();
		
		VersionEntry entry1 = new VersionEntry("v1.5.5h", "4.06G");
		VersionTable.Add(entry1);
	}
	
	#region Check Version
	
	private bool CheckVersion()
	{
		isCheck = false;
		
		foreach(VersionEntry entry in VersionTable)
		{
			// Compares trimmed text exactly and case-sensitively. Both labels must match the same
			// entry.
			if(MobileSSVersionLabel.text.Trim().Equals(entry.MobileVersion.Trim()) &&
			   ServerVersionLabel.text.Trim().Equals(entry.ServerVersion.Trim()))
			{
				return true;
			}
		}
		
		//If the mobile snapshot is incompatible with the server snapshot version, enable GUI.
		GetComponent<UISprite>().enabled = true;
		gameObject.SetActiveChildren(true);
		
		return false;
	}
	
	#endregion
}
