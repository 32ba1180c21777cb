using System;
using UnityEngine;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT {
	/// <summary>
	/// Draws left and right turn-radius circles beside the aircraft with "TAS/bank" labels. The
	/// radius comes from the server, or from a turn centre point when the server sends 0.
	/// </summary>
	public class TurnRadiusScript : MonoBehaviour
	{
		public GameObject TurnRadiusParent;
		private Transform parentTransform;//...so once more, the parent transform will be referenced for speed
		
		public GameObject radiusLabel1; 
		private Transform label1Transform; //ok, since there's only two circles, no need to comp[licate things beyond this - the reference variables will remain public, however
		private MeshRenderer label1Background;
		
		public GameObject radiusLabel2; 
		private Transform label2Transform;
		private MeshRenderer label2Background;
		
		private bool IsLabelBGSet;
		
		private VectorLine turnradiusCircle1;
		private Transform circle1Transform;
		
		private VectorLine turnradiusCircle2;
		private Transform circle2Transform;
		
		private TextMesh radiusLabelTextMesh1;
		private TextMesh radiusLabelTextMesh2;
		
		public bool ResetRadiusCircles;
		
		public float TASValue;
		public float BankValue;
		
		
		public float RadiusScaler = 0.001f; //*RT8.5.134
		public float RadiusValue = 3f;   //!!!min radius 0.17371 !!!
		public float RadiusMin = 0.17371f;
		
		public int Segments = 60;
		public float LineWidth = 1f; //*RT8.5.134
		
		public Vector3 origin1;
		public Vector3 origin2;
		
		public float labelScale = 1f;
		public float labelScaler = 0.001f;
		public float labelScaleMax = 1f;
		public float labelMaxScaler = 0.175f;
		
		public float circlesForwardOffset = 0f;
		
		public float labelForwardOffset;
		public float labelRightOffset;
					   
		public float labelRadiusOffset = 1f;
		
		public float labelRotationOffsetY = 180f; 
		
		public int labelWidth;
		public int labelHeight;
		
		public Vector3 labelRotation;

		public GameObject TurnRadiusCirclesParent;
		
		public float RadiusAmount = 0.25f;
		
		public float RadiusOffsetMin = -3f;
		public float RadiusOffsetMax = 3f;
		public float RadiusOffset =  0f;
	
		private VectorLine testCircle;
		
		
		// Use this for initialization
		void Start ()
		{  
			// In demo mode the parent and labels are found by name. Otherwise they must be
			// assigned in the inspector before Start.
			if (ConfigurationFilesLoader.IsDemoMode == true )
			{
				TurnRadiusParent = GameObject.Find ("Turn Radius Parent");//for demo test
				radiusLabel1 = GameObject.Find ("Radius Label 1").transform.FindChild ("Radius Label").gameObject;//for demo test
				radiusLabel2 = GameObject.Find ("Radius Label 2").transform.FindChild ("Radius Label").gameObject;//for demo test
			}
				
			label1Background = radiusLabel1.transform.FindChild ("Background").GetComponent<MeshRenderer> ();
			label2Background = radiusLabel2.transform.FindChild ("Background").GetComponent<MeshRenderer> ();
			
			radiusLabelTextMesh1 = radiusLabel1.GetComponent<TextMesh> ();
			radiusLabelTextMesh2 = radiusLabel2.GetComponent<TextMesh> ();
			
			SetTurnRadius ();
		}
		
		/// <summary>
		/// Builds both circles once at RadiusValue under TurnRadiusCirclesParent. The transforms
		/// are cached afterwards because the circle objects exist only after construction.
		/// </summary>
		private void SetTurnRadius ()
		{  
			//instead of referencing n instances of specific object components multiple times, assign them to the 
			//class level fields for speed and memory efficiency - promise to keep the assignments up to date, as well
			
			//NOTE: when setting up circle colors, you can use SetColor (VectorLine lineObj, int color), where color is pre-defined
			//'globalwide' colors set in VectrosityCommon.cs accessed from the calling script (not here), as:
			//		Vectrosity.VectrosityCommon.SetColor(lineObj, VectrosityCommon.LIGHT_BLUE);
          		
			Vector3[] points1 = new Vector3[Segments * 2];
			
			turnradiusCircle1 = new VectorLine ("TurnRadius 1", points1, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, LineWidth, LineType.Continuous, Joins.Weld);
			turnradiusCircle1.vectorObject.GetComponent<Renderer> ().material.color = RenderHelper.GetColor32 (custom_colors.GREEN_4);
			turnradiusCircle1.vectorObject.transform.parent = TurnRadiusCirclesParent.transform;

			
			turnradiusCircle2 = new VectorLine ("TurnRadius 2", points1, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, LineWidth, LineType.Continuous, Joins.Weld);
			turnradiusCircle2.vectorObject.GetComponent<Renderer> ().material.color = RenderHelper.GetColor32 (custom_colors.GREEN_4);
			turnradiusCircle2.vectorObject.transform.parent = TurnRadiusCirclesParent.transform;

			
			origin1 = transform.position;
			origin2 = transform.position;
		
			//initial draw
			turnradiusCircle1.MakeCircle (origin1, Vector3.up, RadiusValue);
			turnradiusCircle2.MakeCircle (origin2, Vector3.up, RadiusValue);
			
			turnradiusCircle1.Draw3DAuto ();
			turnradiusCircle2.Draw3DAuto ();

			
			//cache transform components for later use
			parentTransform = TurnRadiusParent.transform;
			
			label1Transform = radiusLabel1.transform;
			label2Transform = radiusLabel2.transform;
			
			circle1Transform = turnradiusCircle1.vectorObject.transform; 
			circle2Transform = turnradiusCircle2.vectorObject.transform;
		}
		
		// Update is called once per frame
		void Update () 
		{
			// Without GPS, the circles and labels are hidden and nothing is updated this frame.
			if(!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive)
			{
				HideTurnRadius();
				return;
			}
			
			if(!ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
			{
				//normal show
				if(ResetRadiusCircles)
				{
					ShowTurnRadius ();
				}
				else
				{
					HideTurnRadius ();
				}
			}
			else
			{
				//trackup show but while vertical view (TV #5).
				if (ResetRadiusCircles && ConfigurationFilesLoader.TrackupView_Instance.TVMode != 5 && ConfigurationFilesLoader.TrackupView_Instance.TVMode != 6)//six is side view
				{
					ShowTurnRadius ();
				}
				else
				{
					HideTurnRadius ();
				}
			}
			
			//now update the circles
			UpdateTurnRadiusCircles ();
			
			// This is read after the update, so these fields hold this frame's panel values,
			// including the demo overrides.
			TASValue = ConfigurationFilesLoader.StatusPanel_Instance.TASValue; //cache now, for Circle update function
			BankValue = ConfigurationFilesLoader.StatusPanel_Instance.BankValue; //same as above
		}
		
		private void UpdateTurnRadiusCircles ()
		{
			//major revision 8/23/2016:
			//now using both host-supplied, (2A), and ALSO (2B) calculated field-driven turn radius for calculations and comparison
			//the host supplied value is pre-converted at server to Meters, and so, is the calculated value
			//the results of the comparison are shown on the screen, in the readouts. hence the 2A and 2B references (also: field notes)
			
			if (ConfigurationFilesLoader.IsDemoMode == true)
			{
				// Demo mode forces the radius, TAS and bank values and always shows the circles.
				ConfigurationFilesLoader.AirplaneController_Instance.ReceivedTurnRadius = ConfigurationFilesLoader.DemoManager_Instance.DemoTurnRadius + RadiusOffset;
				ConfigurationFilesLoader.StatusPanel_Instance.TASValue = 140; //meters/sec
				ConfigurationFilesLoader.StatusPanel_Instance.BankValue = 21;  //degrees
				ResetRadiusCircles = true;
			}
			
			UpdateCircles ();
			UpdateTasAndBank ();
		}
		
		private void UpdateCircles ()
		{
			// When the received radius is 0, the radius is derived from the horizontal distance to
			// centre point 1, in metres, and scaled like a received radius. For example, the
			// aircraft at (0, y, 0) with the centre at (3, y, 4) is 500 m away, which gives
			// (500 plus the offset) times the scaler. A centre at x = 0 and z = 0 is treated as no
			// centre, and the radius becomes 0.
			if (ConfigurationFilesLoader.AirplaneController_Instance.ReceivedTurnRadius == 0)//sent by the server when calculations on its end fail - and we need to calculate it at UnityTS end........
			{
				var airplaneTransform = ConfigurationFilesLoader.AirplaneController_Instance.MyTransform;
				var airplanePos = airplaneTransform.position;
				
				var turnCenterPos = new Vector3 (ConfigurationFilesLoader.StatusPanel_Instance.TurnRadiusCenterPoint1.x, airplanePos.y, ConfigurationFilesLoader.StatusPanel_Instance.TurnRadiusCenterPoint1.z);
				var turnCenterDistance = MidMeridianPosition.NormlizedToMm ((airplanePos - turnCenterPos).magnitude);
				RadiusValue = (turnCenterDistance + RadiusOffset) * RadiusScaler;
				
				if (turnCenterPos.x.Equals (0f) && turnCenterPos.z.Equals (0f))
				{
					RadiusValue = 0;
				} //end test for zero error return
					
			}
			//end 2B
			else
			{
				//major revision 8/23/2016:
				//now using both host-supplied, (2A), and ALSO (2B) calculated field-driven turn radius for calculations and comparison
				//the host supplied value is pre-converted at server to Meters, and so, is the calculated value
				//the results of the comparison are shown on the screen, in the readouts. hence the 2A and 2B references (also: field notes)

				RadiusValue = (ConfigurationFilesLoader.AirplaneController_Instance.ReceivedTurnRadius + RadiusOffset) * RadiusScaler;	
			}
			
			// The parent follows the aircraft's position and rotation, so the local offsets below
			// stay relative to its heading.
			parentTransform.position = transform.position;
			parentTransform.localEulerAngles = ConfigurationFilesLoader.AirplaneController_Instance.MyTransform.localEulerAngles;
			
			turnradiusCircle1.lineWidth = LineWidth;
			turnradiusCircle2.lineWidth = LineWidth;
			
			//rebuild the circles from scratch, then move em again
			turnradiusCircle1.MakeCircle (origin1, Vector3.up, RadiusValue);
			turnradiusCircle2.MakeCircle (origin2, Vector3.up, RadiusValue);
			
			// Each circle's centre is moved one radius to the side, so both circles touch the
			// aircraft's position.
			circle1Transform.localPosition = new Vector3 (RadiusValue, 0f, circlesForwardOffset);
			circle2Transform.localPosition = new Vector3 (-RadiusValue, 0f, circlesForwardOffset);
		}
		
		private void UpdateTasAndBank ()
		{
			// The label scale grows with camera distance but is capped relative to the radius. For
			// example, a radius of 2 caps it at 0.35, and a distance of 200 gives 0.2.
			labelScaleMax = RadiusValue * labelMaxScaler; //set clamp for the radius labels
			labelScale = Mathf.Clamp (ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance () * labelScaler, 0f, labelScaleMax);
			
			label1Transform.localScale = new Vector3 (labelScale, labelScale, labelScale);
			label2Transform.localScale = new Vector3 (labelScale, labelScale, labelScale);
			
			float labelAngle = -ConfigurationFilesLoader.AirplaneController_Instance.transform.localEulerAngles.y;//passing this in as a var to clean up/shorten the Vector expression below
		
			if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode == true)
			{
				labelAngle = -ConfigurationFilesLoader.AirplaneController_Instance.transform.localEulerAngles.y 
					+ ConfigurationFilesLoader.AirplaneController_Instance.TrackupObjectTransform.localEulerAngles.y;
			}

			labelRotation = new Vector3 (labelRotation.x, labelAngle, labelRotation.z);
			// Because the offset is negative, label 1 ends up on the right and label 2 on the
			// left, each one radius out.
			labelRightOffset = -(RadiusValue * labelRadiusOffset);
			
			label1Transform.localEulerAngles = labelRotation;
			label1Transform.position = parentTransform.position - (parentTransform.right * labelRightOffset);
			
			label2Transform.localEulerAngles = labelRotation;
			label2Transform.position = parentTransform.position + (parentTransform.right * labelRightOffset);
			
			//update text graphics (tas & bank) - also, this would be a good time to update the background to a color further offset from what surrounds it
			radiusLabelTextMesh1.text = "R " + ConfigurationFilesLoader.StatusPanel_Instance.TASValue + '/' + ConfigurationFilesLoader.StatusPanel_Instance.BankValue;
			
			radiusLabelTextMesh2.text = "L " + ConfigurationFilesLoader.StatusPanel_Instance.TASValue + '/' + ConfigurationFilesLoader.StatusPanel_Instance.BankValue;
			
			//now get color from elsewhere
			if (IsLabelBGSet == false)
			{
				SetLabelBackground (radiusLabel1);
				SetLabelBackground (radiusLabel2);
				IsLabelBGSet = true;
			}//	end IsLabelBGSet
		}
		
		private void EnableRadiusLabels (bool enable)
		{
			radiusLabel1.GetComponent<Renderer> ().enabled = enable;
			label1Background.enabled = enable;
			
			radiusLabel2.GetComponent<Renderer> ().enabled = enable;
			label2Background.enabled = enable;
		}
		
		public void ShowTurnRadius ()
		{
			// This toggles only when a circle is inactive, so labels are not re-enabled every
			// frame.
			if (!turnradiusCircle1.active || !turnradiusCircle2.active)
			{
				turnradiusCircle1.active = true;
				turnradiusCircle2.active = true;
				
				EnableRadiusLabels (true);
			}
		}
		
		public void HideTurnRadius ()
		{
			turnradiusCircle1.active = false;
			turnradiusCircle2.active = false;
			
			EnableRadiusLabels (false); //important - since visibility state of these when circles re-appear must be consistent with their non-shown state
		}
		
		//RT8.5.134 - demo turn radius now matches this
		public void IncreaseRadiusCircleSize ()
		{
			if (!ConfigurationFilesLoader.IsDemoMode)
			{
				// Outside demo mode the offset moves in RadiusAmount steps and is clamped to
				// RadiusOffsetMin..RadiusOffsetMax, by default 0.25 within ±3.
				RadiusOffset += RadiusAmount; 
				if (RadiusOffset > RadiusOffsetMax)
				{
					RadiusOffset = RadiusOffsetMax;
				}
			}
			else
			{
				// In demo mode the step and limits come from the demo manager instead.
				RadiusOffset += ConfigurationFilesLoader.DemoManager_Instance.DemoTurnRadiusOffset;
				if (RadiusOffset > ConfigurationFilesLoader.DemoManager_Instance.DemoTurnOffsetMax)
				{
					RadiusOffset = ConfigurationFilesLoader.DemoManager_Instance.DemoTurnOffsetMax;
				}
			}
		}

		//RT8.5.134 - demo turn radius now matches this
		public void DecreaseRadiusCircleSize ()
		{
			if (!ConfigurationFilesLoader.IsDemoMode)
			{
				RadiusOffset -= RadiusAmount; 
				if (RadiusOffset < RadiusOffsetMin)
				{
					RadiusOffset = RadiusOffsetMin;
				}
			}
			else
			{								
				RadiusOffset -= ConfigurationFilesLoader.DemoManager_Instance.DemoTurnRadiusOffset;

				if (RadiusOffset < ConfigurationFilesLoader.DemoManager_Instance.DemoTurnOffsetMin)
				{
					RadiusOffset = ConfigurationFilesLoader.DemoManager_Instance.DemoTurnOffsetMin;
				}
			}
		}
		
		private void SetLabelBackground (GameObject radiusLabel)
		{ 
			radiusLabel.transform.FindChild ("Background").GetComponent<MeshRenderer> ().material.color = GameObject.FindGameObjectWithTag ("Ground").GetComponent<MeshRenderer> ().material.color;
		}
		
		public void RemoveRadiusCircles ()
		{
			// Requires an object named "LineManager" in the scene.
			LineManager lmgr = GameObject.Find ("LineManager").GetComponent<LineManager> ();
		
			lmgr.RemoveLine (turnradiusCircle1);
			lmgr.RemoveLine (turnradiusCircle2);
		}
	} //end class TurnRadiusScript
}
