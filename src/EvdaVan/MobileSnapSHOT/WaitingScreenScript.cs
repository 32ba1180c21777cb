using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace EvdaVan.MobileSnapSHOT
{
	public class WaitingScreenScript : MonoBehaviour {
		
		// Public variables
		public bool 			 IsWaiting = true;
		
		public UILabel 		     StatusLabel;
		public UILabel 		     ExtraInfoLabel;
		
		
		public bool             IsLoading;				// Tells whether the scene is loading or not.

		
		public float 			TickTime = 0.10f;		// This is the delayed value between adding "tick" marks. I.E, "...." in the "Waiting For Advertisement..."
		public int 				TickMAX = 4;			// This is the maximum number of "ticks" before they get reset. I.E, "...."
		private float 			prevTickTime;			// This is the time of the last "tick"
		
		public UdpPacketProcessor upd;
		public TcpInteraction tcpI;
		public TcpFileRequester tcpF;
		public ConfigurationFilesLoader network;

		private string tickString = "...";
		private string statusString = "Waiting For SnapShot Server";
		private string statusServerString = string.Empty;
		private string extrainfoString = string.Empty;
		
		public GameObject ExitButton;

		public int TimeoutValue = 30;
		private int timeOutTimer;
		
		static int connectAttempt = 0;

		GameObject progressBar;
		private GameObject[] allObjects;

		private AsyncOperation loadSceneAsync;
		private bool startingConnection;
		private bool isLoadScene = true;

		public static AsyncOperation asyncLoad;


		// Awake is called on script load, before any Instantiations.
		void Awake()
		{
			//Get all the objects.
			GameObject[] objects = FindObjectsOfType<GameObject>();
			// Go through each of them
			foreach (GameObject cam in objects)
			{
				// Check if they are active. In this way we only grab the top root of the objects, so we can pickup all of their children.
				if (cam.activeInHierarchy == true  && !cam.name.Contains("Network"))
				{

					// flag as don't destroy on load
					DontDestroyOnLoad(cam);

					// Check to make sure the object is not the main camera because we need to see the loading screen.
					if (!cam.name.Contains("Camera"))
					{
						cam.transform.rotation = Quaternion.Euler(90,0,0);

					}


				}
				
			} 

		}

		
		// Use this for initialization
		void Start () 
		{

			Resources.UnloadUnusedAssets();
			// The countdown starts from TimeoutValue seconds and is restarted from Update after
			// each timeout.
			timeOutTimer = TimeoutValue;

			upd.ConnectToServer();

			StartCoroutine(TimeOutCountDown());

			// Cleared so a stale run flag from an earlier session does not block loading.
			GlobalVariables.runInProgress = false;


			// Requires an object named "Progress Bar" in the scene, otherwise the next line
			// throws.
			progressBar = GameObject.Find("Progress Bar");

			progressBar.GetComponent<UIProgressBar>().value = 0;


			System.GC.Collect();


		}

		IEnumerator orientationCheck() {
			yield return new WaitForSeconds(2.0f);

			string orient = PlayerPrefs.GetString("Orientation");

			if (PlayerPrefs.GetString("Orientation").Contains("Landscape"))
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			else
				Screen.orientation = ScreenOrientation.Portrait;
		}
		
		// Update is called once per frame
		void Update () 
		{

			// Starts a new coroutine every frame while the scene name matches, each applying the
			// saved orientation after two seconds.
			if (SceneManager.GetActiveScene().name.Contains("SnapShotScene"))
				StartCoroutine(orientationCheck());
			
			// By default if progress bar is happening, we want to deactivate.
			if (!startingConnection)
				progressBar.SetActive(false);

			extrainfoString = string.Empty;
			
			// Once set, the "local " prefix stays for the rest of this screen.
			if (NetworkConfigurations.ToUseLocalIpAsServerAddress)
				statusServerString = "local ";
			
			
			if (upd.packetReceivedInInterval)
			{
				//Check for the flight plan TCP connection.
				if (!GlobalVariables.runInProgress)
				{
					// If true, exit current scene to load SnapShot Main Scene.
					if (startingConnection == false)
					{
						NGUITools.SetActive(ExitButton, false);

						// startingConnection is set to true at the start of LoadSnapShotScene so
						// the load begins only once.
						if (startingConnection == false)
							{
							
								GameObject[] objects = FindObjectsOfType<GameObject>();
								
							StartCoroutine(LoadSnapShotScene());
						}
					}
				}
				else
				{
					// Else we tell the user the server is running.
					statusString = "Please wait while run is in progress at " + statusServerString + "server";
				}
			}
			else
			{
				statusString = "Waiting for " + statusServerString + "SnapSHOT server";
				
				// Let the user know that we are timing out.
				if (timeOutTimer < 11)
				{
					extrainfoString += "Mobile SnapSHOT timing out in " + timeOutTimer + "\n";

					// If we're at zero, re-figure out the address and reset the timeout check
					if (timeOutTimer <= 0)
					{
						// connectAttempt is static, so the Wi-Fi hint stays on after later visits
						// until a load starts and resets it.
						connectAttempt++;
						timeOutTimer = TimeoutValue;
						StartCoroutine(TimeOutCountDown());
					}
				}
				
				// If we've failed, let the user know.
				if (connectAttempt > 0)
				{
					extrainfoString += "Check Wifi Settings make sure device is connected to the same network as SnapSHOT server.";
				}

			}

			// The "tick" in waiting....
			if (Time.time - prevTickTime > TickTime && startingConnection == false)
			{
				// Dots grow to TickMAX+1 before clearing, e.g. TickMAX 4 shows up to five dots.
				if (tickString.Length > TickMAX)
				{
					tickString = string.Empty;
				}
				
				StatusLabel.text = statusString + "\n" + tickString;
				tickString += ".";
				prevTickTime = Time.time;
			}
			
			
			ExtraInfoLabel.text = extrainfoString;
		}

		IEnumerator StatusUpdate() 
		{
			while (IsWaiting)
			{
				if (!startingConnection)
				{
					if (tickString.Length > TickMAX)
					{
						tickString = string.Empty;
					}
					
					StatusLabel.text = statusString + "\n";
					tickString += ".";
					yield return new WaitForSeconds(TickTime);
					// This is the code so that this function loads only once per Waiting Screen
					if (isLoadScene == true)
					{
						isLoadScene = false;
					}
				}

			}
		}



		/// <summary>
		/// Counts down one per second; the final assignment keeps the value at zero for the Update
		/// check.
		/// </summary>
		IEnumerator TimeOutCountDown()
		{
			while (timeOutTimer > 0)
			{
				timeOutTimer--;


				yield return new WaitForSeconds(1);
			}
			timeOutTimer = 0;
		}

		IEnumerator LoadSnapShotScene()
		{

			startingConnection = true; // Prevents this function from being called multiple times.
			// A successful connection clears the failure count so the Wi-Fi hint no longer shows.
			connectAttempt = 0;
				
			
			yield return null;
			yield return null;
			StartCoroutine(finishedLoading());
			Debug.Log("Loading complete");
		}

		IEnumerator finishedLoading()
		{
			// Nulled so the tick text in Update no longer shows the waiting message.
			statusString = null;
			
			while (true)
			{
				// If we are starting a connection
				if (startingConnection)
				{
					progressBar.SetActive(true);
					yield return null;

					// Progress grows by 0.8 per second of frame time, so 0 to 0.9 takes about 1.1
					// s plus the extra yielded frames per stage; stages switch at 0.33 and 0.82.
					for (float i = 0; i < 1.0f;)
					{
						if (i <= .33f)
						{
							StatusLabel.text = "Establishing Connection";
							progressBar.GetComponent<UIProgressBar>().value = i;
							yield return null;
							
						}
						else if (i > .33f && i <= .82f) 
						{
							StatusLabel.text = "Getting FlightPlan From Server";
							progressBar.GetComponent<UIProgressBar>().value = i;
							yield return null;
							yield return null;
							yield return null;
							
						}
						else 
						{
							StatusLabel.text = "Drawing FlightPlan";
							progressBar.GetComponent<UIProgressBar>().value = i;
							yield return null;
							yield return null;
							yield return null;
							yield return null;
							yield return null;
							if (i >= .9f)
							yield return null;
							
							
						}
						progressBar.GetComponent<UIProgressBar>().value = i;
						yield return null;

						// At 0.9 the scene loads and the loop breaks; the bar jumps to 1 without
						// reaching 1.0 through the steps.
						if (i >= .9f)
						{
						progressBar.GetComponent<UIProgressBar>().value = i;
							SceneManager.LoadScene("SnapShotScene");
							yield return null;
							
							StatusLabel.text = "Have a Good Flight!";
							progressBar.GetComponent<UIProgressBar>().value = 1;
							 
							 break;
							 
						}
						else
						{
							i += Time.deltaTime * .8f;
						}
						
					}
					

				}
				
				// Since the PC are usually quick to initialize and the tcp flight plan requesting process completed, the user will sometimes see a pause. 
				// This displays the final message before going to the SnapShotScene.
				StatusLabel.text = "Have a Good Flight!";
				progressBar.GetComponent<UIProgressBar>().value = 1;
				yield return null;
				break;
			}
		}
	}
}
