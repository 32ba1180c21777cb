/*
 * Runs the NGUI tool tab panel and a strip picker panel. Awake publishes the component as
 * Instance. Start finds the tools grid, fills the strip list with one label per flight plan strip
 * and works out the on and off screen positions used by the slide tweens. Update closes both
 * panels once a run starts and keeps the strip info label current from the static stripInfo, which
 * SelectStripClick rewrites. Opening the picker gives the camera the top 75% of the screen so the
 * panel's 25% high background fits below it.
 */
using UnityEngine;
using EvdaVan.MobileSnapSHOT;

namespace EvdaVan.MobileSnapSHOT
{
	public class ToolPanelScript : MonoBehaviour 
	{
		/// <summary>
		/// Set in Awake, so if there is more than one instance the last one to wake is the one
		/// used.
		/// </summary>
		public static ToolPanelScript Instance;

		/// <summary>
		/// onscreenPos is offscreenPos raised by the grid cell height minus the tab button
		/// background height scaled by this panel's y scale.
		/// </summary>
		Vector3 onscreenPos;
		Vector3 offscreenPos;

		public enum tool_panels {View_Strip_Panel };
		public tool_panels CurrentPanel;

		[Header("Tools Tab")]
		public GameObject ToolsTabButton;
		public GameObject ToolsGridButtonPanel;

		[Header("Select Strip Panel")]
		public bool IsSelectStrip;
		public GameObject SelectStripLabelPrefab;

		public GameObject SelectStripPanel;
		public GameObject StripListPanel;

		public UILabel SelectStripInfoLabel;
		static string stripInfo = "Select Strip ->";
		UISprite selectStripBG;
		Vector3 selectStripOffPos;
		Vector3 selectStripOnPos;

		/// <summary>
		/// Static and assigned inside the strip loop of InitSelectStripPanel. With no strips it
		/// keeps the default Color (0,0,0,0).
		/// </summary>
		static Color defaultSelStripColor;
		static Color onSelStripColor = Color.green;

		public float StripCamHeightScaler = 1f;

		void Awake()
		{
			ToolPanelScript.Instance = this;
		}

		/// <summary>
		/// Start needs ToolsTabButton and StripListPanel assigned and the flight plan strips
		/// loaded, because both the list and the positions are built only here.
		/// </summary>
		void Start () 
		{
			ToolsGridButtonPanel = GameObject.Find ("Tools Grid Button Panel");
			InitSelectStripPanel ();

			offscreenPos = transform.localPosition;
			// Example: a cell height of 100, a background height of 40 and a y scale of 1 put the
			// shown position 60 units above the start.
			onscreenPos = offscreenPos + new Vector3(0, ToolsGridButtonPanel.GetComponent<UIGrid>().cellHeight - ToolsTabButton.FindChildUISprite("Background").height*transform.localScale.y, 0);
		}
			
		void Update ()
		{
			// If a run starts while the panel is expanded, it collapses the panel, slides it away
			// and closes the strip picker.
			if((ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted) && (gameObject.GetComponent<TabPanelScript> ().IsExpanded))
			{
				gameObject.GetComponent<TabPanelScript> ().ToggleExpandPanel ();

				HideToolTabPanel ();
				CloseTogglePanels ();
			}

			// While a run is in progress the tab button's collider is off, so it cannot be tapped
			// to reopen the panel.
			ToolsTabButton.GetComponent<BoxCollider>().enabled = (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted );

			if(IsSelectStrip)
			{
				// This is copied every frame, so a new stripInfo from SelectStripClick appears on
				// the next frame.
				SelectStripInfoLabel.text = stripInfo;
				NGUIPanelHelper.CheckPanelBounds(SelectStripPanel.transform);
			}
		}
			
		//==========================================================================//

		void InitSelectStripPanel()
		{
			// Makes one label per strip, in the order of strips. Label colours cycle blue, red,
			// black by position: strips 0, 1, 2 and 3 become blue, red, black and blue. Each
			// background is stretched to the panel width and label height, and each line to the
			// panel width.
			float offsetY = StripListPanel.GetComponent<UIPanel> ().clipOffset.y;
			float panelH = StripListPanel.GetComponent<UIPanel> ().GetViewSize ().y;
			int i = 0;
			int switchIndex = 1;
			foreach ( FlyPlanStrip fps in ConfigurationFilesLoader.FlyPlanLoader_Instance.strips)
			{
				GameObject go = GameObject.Instantiate (SelectStripLabelPrefab) as GameObject;
				go.transform.SetParent (StripListPanel.transform);

				go.GetUILabelComponent ().text = fps.displayString;
				int stringHeight =  go.GetUILabelComponent().height;

				float y = offsetY * 0.5f;
				float dy = y - stringHeight * i + panelH;
				go.transform.ResetTransform ();
				UILabel goLabel =  go.GetUILabelComponent ();

				Color col=Color.white;
				switch (switchIndex)
				{
				case 1:
					col = Color.blue;
					break;
				case 2:
					col = Color.red;
					break;
				case 3:
					col = Color.black;      
					break;
				}		

				switchIndex += 1;
				if(switchIndex == 4)
				{
					switchIndex = 1;							
				}

				goLabel.color = col;

				float panelW = StripListPanel.GetComponent<UIPanel> ().width;
				UISprite labelBG = go.FindChildUISprite ("Background");
				labelBG.SetDimensions ((int)panelW, goLabel.height);
				UISprite labelLine = go.FindChildUISprite ("Line");
				labelLine.width = (int)panelW;

				defaultSelStripColor =  ConfigurationFilesLoader.SnapShotButtonPanel_Instance.PrimaryButtonColor;
				i += 1;
			}

			selectStripBG = SelectStripPanel.FindChildUISprite ("Background");
			// Example: at Screen.height 800 the background is 200 high, the hidden y is -(400+100)
			// = -500 and the shown y is -300.
			int height = (int)(Screen.height * 0.25f);
			selectStripBG.height = height;

			selectStripOffPos  = new Vector3(0, -(Screen.height*0.5f + selectStripBG.height*0.5f), 0);
			selectStripOnPos = selectStripOffPos + new Vector3 (0, selectStripBG.height, 0);

		}

		/// <summary>
		/// Shows or hides each list child with the same position cycle as the label colours:
		/// children 0, 3, 6 … follow SubFlightPlan1, children 1, 4 … follow SubFlightPlan2, and
		/// children 2, 5 … follow SubFlightPlan3. This depends on the child order still matching
		/// the creation order.
		/// </summary>
		public void UpdateSelectStripList()
		{
			int switchIndex = 1;

			for(int x=0; x < StripListPanel.transform.childCount; x++)
			{
				switch (switchIndex)
				{
				case 1:
					StripListPanel.transform.GetChild(x).gameObject.SetActive( ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.LegShown);
					break;
				case 2:
					StripListPanel.transform.GetChild(x).gameObject.SetActive( ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.LegShown);
					break;
				case 3:
					StripListPanel.transform.GetChild(x).gameObject.SetActive( ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.LegShown);
					break;						
				}		

				switchIndex += 1;
				if(switchIndex == 4)
				{
					switchIndex = 1;							
				}
			}

			// Asks the grid to lay its children out again so the change in which labels are shown
			// is reflected.
			StripListPanel.GetComponent<UIGrid>().repositionNow = true;
		}

		/// <summary>
		/// Does anything only while the picker is open. It restores the full camera viewport,
		/// toggles the picker's tab panel and slides it down.
		/// </summary>
		public void CloseTogglePanels()
		{
			if(IsSelectStrip)
			{
				IsSelectStrip = false;
				ConfigurationFilesLoader.CameraController_Instance.SetCameraViewRect(0,0, 1, 1);
				SelectStripPanel.GetComponent<TabPanelScript> ().ToggleExpandPanel ();
				HideSelectStripPanel ();
			}
		}

		public void ToggleSearchLinePanel()
		{			
			// Opening the picker takes the viewport from y 0.25 with height 0.75, which leaves the
			// bottom quarter for the panel background sized in InitSelectStripPanel.
			IsSelectStrip = !IsSelectStrip;

			if (IsSelectStrip) 
			{
				ConfigurationFilesLoader.CameraController_Instance.SetCameraViewRect (0, 0.25f, 1, 0.75f);
				ResetSelectStripPanel();
			} 
			else
			{
				ConfigurationFilesLoader.CameraController_Instance.SetCameraViewRect (0, 0, 1, 1);
				HideSelectStripPanel ();
			}

			// The tool tab panel is hidden in both branches.
			HideToolTabPanel ();
		}
			
		//==========================================================================//

		public void SelectStripClick(UILabel label)
		{
			// The strip is looked up by the label's text, which InitSelectStripPanel set from
			// displayString.
			SetSelectedLabel (label.gameObject);

			FlyPlanStrip fps = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByDisplayString (label.text);
			ConfigurationFilesLoader.CameraController_Instance.SetCameraFlightCenterPosition (fps.GetFlatCurrentMidPoint ());

			string singleSnap = (fps.isSinglePhotoStrip )? "Y":"N";
			// Example: 12 original photos and 10 current give "Line Adjusted: Y". A single-photo
			// strip always shows a count of 1.
			string lineAdj = ( fps.GetOriginalPhotoCount() != fps.GetCurrentPhotoCount())? "Y":"N";
			string photoCount = (fps.isSinglePhotoStrip)? "1":fps.GetCurrentPhotoCount ().ToString ();

			stripInfo =		
				"Strip#: " + fps.displayString + 
				"\nPhoto Count: "  + photoCount +
				"\nSingleshot: " + singleSnap +
				"\nLine Adjusted: " + lineAdj;
		}

		/// <summary>
		/// Turns the chosen label green and sets every other direct child of StripListPanel back to
		/// defaultSelStripColor. Matching is done by transform.
		/// </summary>
		void SetSelectedLabel(GameObject selLabel)
		{
			selLabel.FindChildUISprite ("Background").color = onSelStripColor;
			for(int x=0; x < StripListPanel.transform.childCount; x++)
			{
				if(StripListPanel.transform.GetChild(x) != selLabel.transform)
				{
					StripListPanel.transform.GetChild(x).gameObject.FindChildUISprite ("Background").color = defaultSelStripColor;
				}
			}
		}
			
		//==========================================================================//

		public void ResetToolTabPanel()
		{
			// Sets the from and to points, then replays the position tween forward from its start.
			// A slide still in progress jumps back to its from point.
			gameObject.SetTweenPositionFromTo (offscreenPos, onscreenPos);
			gameObject.ResetAndPlayOnceTweenForward (tween_types.POSITION);
		}

		public void HideToolTabPanel()
		{
			gameObject.SetTweenPositionFromTo (onscreenPos, offscreenPos);
			gameObject.ResetAndPlayOnceTweenForward (tween_types.POSITION);
		}

		//==========================================================================//

		public void ResetSelectStripPanel()
		{
			// Uses the same from/to replay pattern as the tool tab methods, moving between the two
			// positions worked out in InitSelectStripPanel.
			SelectStripPanel.SetTweenPositionFromTo (selectStripOffPos, selectStripOnPos);
			SelectStripPanel.ResetAndPlayOnceTweenForward (tween_types.POSITION);
		}

		public void HideSelectStripPanel()
		{
			SelectStripPanel.SetTweenPositionFromTo (selectStripOnPos, selectStripOffPos);
			SelectStripPanel.ResetAndPlayOnceTweenForward (tween_types.POSITION);
		}
	}
}
