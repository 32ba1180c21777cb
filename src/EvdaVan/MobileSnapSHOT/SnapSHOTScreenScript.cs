/*
 * Runs the opening screens: a splash instance waits SplashScreenTime seconds and then loads
 * TitleScene, while a title instance centers its title horizontally, hides the demo loading label
 * and counts the start in LoadCount. ResetDemoLoadScreen shows that label again and hides the
 * buttons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace EvdaVan.MobileSnapSHOT
{
	public class SnapSHOTScreenScript : MonoBehaviour {
		
		public enum screen_types { SPLASH_SCREEN, TITLE_SCREEN };
		/// <summary>
		/// Static, so the count of title screen starts is kept across scene loads while the app
		/// runs.
		/// </summary>
		public static int LoadCount = 0;
		
		public screen_types ScreenType;
		
		public GameObject TitleObject;
		public GameObject TitleButtonPanel;
		public GameObject DemoLoadLabel;

		public float SplashScreenTime = 3.0f;
		
		// Use this for initialization
		void Start () {
	
			StartScreen();
			
		}

		public void ExitSplashScreen()
		{
		}
		
		void StartScreen()
		{
			switch ( ScreenType)
			{
                
			case screen_types.SPLASH_SCREEN:
				StartCoroutine(SplashScreenTimer());
				break;

			case screen_types.TITLE_SCREEN:
				// Only x and z are zeroed; the title keeps its vertical position.
				TitleObject.transform.localPosition = new Vector3(0.0f, TitleObject.transform.localPosition.y, 0.0f);

				NGUITools.SetActive(DemoLoadLabel, false);
				LoadCount++;


				break;
			}
		}

		public void ResetDemoLoadScreen()
		{
			NGUITools.SetActive(DemoLoadLabel, true);
			NGUITools.SetActive(TitleButtonPanel, false);
		}
		
		IEnumerator SplashScreenTimer()
		{
			yield return new WaitForSeconds(SplashScreenTime);
			SceneManager.LoadScene("TitleScene");
		}
	}
	
}
