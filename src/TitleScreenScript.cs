/*
 * On start, copies the version label's text into BuildRequirement.appBuildVersion, frees memory,
 * switches to demo mode, resets the title screen's demo label and buttons, and loads
 * DemoSnapSHOTScene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using EvdaVan.MobileSnapSHOT;

public class TitleScreenScript : MonoBehaviour {
	
	// Class variables
	
	SnapSHOTScreenScript titlescreenScript;


	// Use this for initialization
	void Start () 
	{

		// Both Find calls use exact names; a renamed object makes Find return null and the
		// following call throw.
		GameObject versionLabelGO = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Version Label");
		BuildRequirement.appBuildVersion = versionLabelGO.GetComponent<UILabel>().text;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		StartCoroutine(GCDelay());

		ConfigurationFilesLoader.IsDemoMode = true;
		titlescreenScript = GameObject.Find("Title Screen Object").GetComponent<SnapSHOTScreenScript>();
		titlescreenScript.ResetDemoLoadScreen();
		SceneManager.LoadScene("DemoSnapSHOTScene");

	}

	/// <summary>
	/// Forces a collection on each of the next four frames.
	/// </summary>
	IEnumerator GCDelay() {
		yield return null;
		System.GC.Collect();
		yield return null;
		System.GC.Collect();
		yield return null;
		System.GC.Collect();
		yield return null;
		System.GC.Collect();
		yield return null;
	}
}
