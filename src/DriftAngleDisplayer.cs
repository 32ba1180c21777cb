/*
 * Draws two arrows at the aircraft: one for the drift angle and one for the wind correction angle.
 * Their values arrive as comma-separated text through processUpdatePacket. Awake builds the arrows
 * and loads the saved show flag, then Start attaches them to the airplane controller's transform,
 * so the controller must exist by then. Each frame UpdateDisplay saves any change to the show
 * flag, hides both arrows when neither is shown, and otherwise sizes them from the current camera
 * and places them. Packets only store values, which appear on the next update.
 */
using System;
using System.Globalization;

using UnityEngine;
using System.Text;
using EvdaVan.MobileSnapSHOT;


public class DriftAngleDisplayer : MonoBehaviour
{
	public enum Choice : int
	{
		None,
		Angle,
		Wca
	};
	
	public Color32				angleColor;
	public Color32				wcaColor;

	public double				angle;
	public double				wca;


	public Arrow				angleArrow;
	public Arrow				wcaArrow;

	public float				angleShaftScreenRatio;
	public float				angleHeadScreenRatio;

	public float				wcaShaftScreenRatio;
	public float				wcaHeadScreenRatio;


	public float				angleShaftLength;
	public float				angleHeadLength;

	public float				wcaShaftLength;
	public float				wcaHeadLength;

	public bool					lengthsUpdated;

	public float				anglePixelWidth;
	public float				wcaPixelWidth;

	public float				anglePixelWidthInTpCamera;
	public float				wcaPixelWidthInTpCamera;

	public float				angleWidth;
	public float				wcaWidth;

	public Vector3 				angleStartPosition;
	public Vector3				wcaStartPosition;

	public bool					wcaHeadingPositionGivenByServer;
	public Vector3				wcaHeadPosition;

	/// <summary>
	/// Holds the value last saved to PlayerPrefs. showDriftAngle is the editable copy, and
	/// UpdateDisplay saves whenever the two differ.
	/// </summary>
	private bool 				_showDriftAngle;
	
	private string 				showDriftAngleKey;
	
	public bool 				showDriftAngle;
	
	public bool					aboveHeading;

	private double				tanValue;
	private double				oldFieldOfView;

	public void deleteShowSetting()
	{
		PlayerPrefs.DeleteKey(showDriftAngleKey);
	}
	
	public void resetShowSetting()
	{
		// With the key deleted, the read falls back to the default "True", so the arrows are shown
		// again.
		deleteShowSetting();
		getShowSetting();
	}
	
	public void saveShowSetting()
	{
		// A bool joined to a string gives "True" or "False", the forms bool.Parse reads back in
		// getShowSetting.
		PlayerPrefs.SetString(showDriftAngleKey, "" + _showDriftAngle);
	}
	
	public void getShowSetting()
	{
		_showDriftAngle = bool.Parse(PlayerPrefs.GetString(showDriftAngleKey, "True" ));
		showDriftAngle = _showDriftAngle;
	}
	
	void initializeFields()
	{
		showDriftAngleKey = "DriftAngleDisplayerShow";
		getShowSetting();
		
		angleColor = new Color32 (0, 0, 255, 255);
		wcaColor = new Color32 (0, 192, 0, 255);
	
		angleShaftScreenRatio = 0.5f;
		angleHeadScreenRatio = 0.05f;
		
		// The wind correction shaft is two-thirds of the drift shaft, about 0.333 of the screen,
		// and its head is a tenth of that, about 0.033.
		wcaShaftScreenRatio = angleShaftScreenRatio * (2.0f / 3.0f);
		wcaHeadScreenRatio = wcaShaftScreenRatio * 0.1f;

		anglePixelWidth = 4.0f;
		wcaPixelWidth = 4.0f;

		anglePixelWidthInTpCamera = 10.0f;
		wcaPixelWidthInTpCamera = 10.0f;


		angleHeadLength = 0.0f;
		angleShaftLength = 0.0f;
		wcaHeadLength = 0.0f;
		wcaShaftLength = 0.0f;

		angleArrow = new Arrow ("Drift Angle (blue)", angleColor);
		wcaArrow = new Arrow ("Drift Wind Correction Angle (green)", wcaColor);

		lengthsUpdated = true;

		wcaHeadingPositionGivenByServer = false;

		aboveHeading = true;

	}

	void Awake()
	{
		initializeFields ();
	}

	// Use this for initialization
	void Start ()
	{
		angleArrow.attachTo (ConfigurationFilesLoader.AirplaneController_Instance.transform );
		wcaArrow.attachTo (ConfigurationFilesLoader.AirplaneController_Instance.transform);
	}

	public void updateLengthsAndWidths()
	{
		float fullLength;
		float screenWidth;
		float screenHeight;

		float angleHeasOffset = ConfigurationFilesLoader.AirplaneController_Instance.HeadingLineOffset.y;
		angleStartPosition = ConfigurationFilesLoader.AirplaneController_Instance.AirplaneModelTransform.position;

		wcaStartPosition = angleStartPosition;
		// The arrows sit 0.01 apart in height from the heading line offset. The wind correction
		// arrow is the upper one whether both are above or below the line.
		if (aboveHeading)
		{
			wcaStartPosition.y += (angleHeasOffset + 0.02f);
			angleStartPosition.y += (angleHeasOffset + 0.01f);
		}
		else
		{
			wcaStartPosition.y += (angleHeasOffset - 0.01f);
			angleStartPosition.y += (angleHeasOffset - 0.02f);
		}
		
		Camera viewingCamera = ConfigurationFilesLoader.CameraController_Instance.GetCurrentViewingCamera();

		// An orthographic camera shows 2 × orthographicSize in height and that times aspect in
		// width, and the shorter side sets the lengths. With size 5 and aspect 1.6, fullLength is
		// 10, so the drift shaft is 5 and its head 0.5.
		if (viewingCamera.orthographic == true)
		{
			screenHeight = viewingCamera.orthographicSize * 2.0f;
			screenWidth = viewingCamera.orthographicSize * 2.0f * viewingCamera.aspect;
			fullLength = (float)Math.Min (screenHeight, screenWidth);

			angleShaftLength = angleShaftScreenRatio * fullLength;
			angleHeadLength = angleHeadScreenRatio * fullLength;

			wcaShaftLength = wcaShaftScreenRatio * fullLength;
			wcaHeadLength = wcaHeadScreenRatio * fullLength;

			// Converts pixels to world units by the world width per screen pixel. For example, 4
			// pixels on a 1600-pixel screen showing 16 units gives 0.04.
			angleWidth = anglePixelWidth / Screen.width * screenWidth;
			wcaWidth = wcaPixelWidth / Screen.width * screenWidth;
		}
		else
		{
			// width for angle line

			Vector3 screenPositionAngle = viewingCamera.WorldToScreenPoint (angleStartPosition);
			// In perspective the world size of a pixel depends on depth. So the start is projected
			// to the screen, widened by half the pixel width on each side, and projected back at
			// the same depth, and the width is the distance between the two ends.
			Vector3 startPositionAngle = screenPositionAngle;
			Vector3 endPositionAngle = screenPositionAngle;

			// Left
			startPositionAngle.x -= (anglePixelWidthInTpCamera / 2.0f);

			// Right
			endPositionAngle.x += (anglePixelWidthInTpCamera / 2.0f);

			Vector3 worldStartPositionAngle = viewingCamera.ScreenToWorldPoint(startPositionAngle);
			Vector3 worldEndPositionAngle = viewingCamera.ScreenToWorldPoint (endPositionAngle);

			angleWidth = (float)(Math.Sqrt (worldStartPositionAngle.squaredDistanceToInXandZ (worldEndPositionAngle)));

			// width for wca line
			Vector3 screenPositionWca = viewingCamera.WorldToScreenPoint (wcaStartPosition);
			Vector3 startPositionWca = screenPositionWca;
			Vector3 endPositionWca = screenPositionWca;
			
			// Left
			startPositionWca.x -= (wcaPixelWidthInTpCamera / 2.0f);
			
			// Right
			endPositionWca.x += (wcaPixelWidthInTpCamera / 2.0f);
			
			Vector3 worldStartPositionWca = viewingCamera.ScreenToWorldPoint(startPositionWca);
			Vector3 worldEndPositionWca = viewingCamera.ScreenToWorldPoint (endPositionWca);
			
			wcaWidth = (float)(Math.Sqrt (worldStartPositionWca.squaredDistanceToInXandZ (worldEndPositionWca)));


		}

	}

	/// <summary>
	/// Data holds the drift angle, the wind correction angle and a count. When the count is not 0,
	/// fields 3 and 4 give the head position. For example, "12.5,-3,0" sets angle 12.5 and wca -3
	/// with no head position.
	/// </summary>
	public void processUpdatePacket(string header, string data)
	{
		char[] charSeparators = new char[1];
		charSeparators[0] = ',' ;
		string[] strings= data.Split (charSeparators, StringSplitOptions.RemoveEmptyEntries); 
		double newAngle;
		double newWca;
		int sizeOfHeadLocation;
		bool headLocationAvailable;
		Vector3 headLocation = Vector3.zero;
		
		newAngle = double.Parse(strings[0], CultureInfo.InvariantCulture);
		newWca = double.Parse(strings[1], CultureInfo.InvariantCulture);
		sizeOfHeadLocation = int.Parse(strings[2]);
		headLocationAvailable = sizeOfHeadLocation != 0;
		if (headLocationAvailable == true)
		{
			headLocation = Position.NormlizedToVector3(strings[3], strings[4]);
		}

		angle = newAngle;
		wca = newWca;
		wcaHeadingPositionGivenByServer = headLocationAvailable;

		// Without a sent head position the old wcaHeadPosition is kept, but the cleared flag stops
		// UpdateDisplay from using it.
		if (wcaHeadingPositionGivenByServer == true)
		{
			wcaHeadPosition = headLocation;
		}
	}

	public void UpdateDisplay()
	{
		if(showDriftAngle != _showDriftAngle){
			_showDriftAngle = showDriftAngle;
			saveShowSetting();
		}

		if(!_showDriftAngle)
		{
			wcaArrow.shown = false;
			angleArrow.shown = false;
		}
		if (wcaArrow.shown == false && angleArrow.shown == false)
		{
			wcaArrow.hideDisplay();
			angleArrow.hideDisplay();
			return;
		}

		updateLengthsAndWidths();
	
		lengthsUpdated = false;

		angleArrow.SetWdith(angleWidth);
		wcaArrow.SetWdith(wcaWidth);

		angleArrow.Set(angleStartPosition, angle, angleShaftLength, angleHeadLength ); 

		if (wcaHeadingPositionGivenByServer == false)
		{
			wcaArrow.Set(wcaStartPosition, wca, wcaShaftLength, wcaHeadLength );
		}
		else
		{
			// The server's head point is moved to the start height so the arrow lies flat in its
			// own layer.
			wcaHeadPosition.y = wcaStartPosition.y;
			wcaArrow.Set(wcaStartPosition, wcaHeadPosition, wcaHeadLength);
		}

		wcaArrow.updateDisplay();
		angleArrow.updateDisplay();		
	}

	// Update is called once per frame
	void Update ()
	{
		UpdateDisplay();
	}
}
