/*
 * Handles the column of view buttons and the camera commands behind it: zoom in, zoom out, reset,
 * center on the flight plan area and follow the airplane. A coroutine hides the column in track-up
 * mode. After the screen size changes, it waits a second, resizes each button to three quarters of
 * the top button size and restacks the column from the lower left. The follow-airplane flag is
 * shared. During a run, Update uses it to re-parent the camera to the airplane and keep child 4
 * green. The reset and center commands clear it and give child 4 the default color of child 3.
 */
using UnityEngine;
using System.Collections;

namespace EvdaVan.MobileSnapSHOT
{
	public class ViewButtonCommands : MonoBehaviour
	{
		#region Public Members
		/// <summary>
		/// Assigned by every instance that wakes, so the last one wins.
		/// </summary>
		public static ViewButtonCommands Instance;
		public GameObject ViewButtonWidget;
		/// <summary>
		/// Multiplies the base zoom step for both directions; ZoomScaleOffset further scales only
		/// zoom-out steps.
		/// </summary>
		public float ZoomScaler = 1.0f;
		public float ZoomScaleOffset = 0.575f;
		#endregion
		
		#region Private Members
		/// <summary>
		/// Alternates ZoomResetCommand between saving the current view and restoring it.
		/// </summary>
		private bool _isResetCenter;
		private bool _isCenterArea;
		/// <summary>
		/// The camera target position and distance captured when a reset starts, used to restore
		/// the view on the next reset press.
		/// </summary>
		private Vector3 _targetPosition;
		private float _targetDistance;
		private bool _isCenterAirplane;
		/// <summary>
		/// The last screen size the column was laid out for. Both start at 0, so the first
		/// coroutine pass lays out any screen with a non-zero size.
		/// </summary>
		private int _prevScreenWidth;
		private int _prevScreenHeight;
		#endregion

		#region Public Methods
		#endregion

		#region Private Methods

		void Awake()
		{
			Instance = this;
		}
		
		void Start()
		{
			// Starts hidden. The coroutine's first pass runs immediately and shows the column
			// unless track-up mode is on.
			ViewButtonWidget.SetActive(false);
			StartCoroutine(UpdateViewButtonPanelCoroutine());
		}

		void Update()
		{
			// While following the airplane during a run, the camera is parented to the airplane
			// and child 4 is forced green on every frame.
			if(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted
			   && _isCenterAirplane
			   && ConfigurationFilesLoader.Overview_Instance)
			{
				ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<MSS_Button_W_Icon>().IsOverideDefaultColor = true;
				ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<MSS_Button_W_Icon>().ButtonColor = Color.green;
				ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<UIButtonColor>().defaultColor = Color.green;
				
				ConfigurationFilesLoader.CameraController_Instance.SetCameraParent(ConfigurationFilesLoader.AirplaneController_Instance.gameObject.transform);
			}
		}

		/// <summary>
		/// Loops for the component's lifetime, checking once per frame.
		/// </summary>
		IEnumerator UpdateViewButtonPanelCoroutine()
		{
			while(true)
			{
				if(ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
				{
					ViewButtonWidget.SetActive(false);
				}
				else
				{
					if(ViewButtonWidget.activeSelf == false)
					{
						ViewButtonWidget.SetActive(true);
					}
				}
				
				// Layout waits one second after a size change, and the track-up check is paused
				// during that wait. The size recorded afterwards is the one read after the layout.
				if(_prevScreenWidth != Screen.width || _prevScreenHeight != Screen.height)
				{
					yield return new WaitForSeconds(1.0f);
					
					UpdateViewButtonPanel();
					
					_prevScreenWidth = Screen.width;
					_prevScreenHeight = Screen.height;
				}

				yield return null;
			}
		}

		/// <summary>
		/// Example with TopButtonRectSize 100 and 5 children: each button becomes 75 by 75 and its
		/// first child icon 75 - 7 = 68. Spacing is 7 and cells are 82 apart, so the column is 5 *
		/// 82 = 410 high. It sits at x = -Screen.width/2 + 93 and y = -Screen.height/2 + 410. Every
		/// child needs a UIWidget and a first child with a UIWidget.
		/// </summary>
		void UpdateViewButtonPanel()
		{
			int newWidth = (int)(SnapShotStaticPanelScript.TopButtonRectSize * 0.75f);

			for(int i = 0; i < ViewButtonWidget.transform.childCount; i++)
			{
				UIWidget bg = ViewButtonWidget.transform.GetChild(i).GetComponent<UIWidget>();
				bg.width = newWidth;
				bg.height = newWidth;
								
				UIWidget icon = bg.transform.GetChild(0).GetComponent<UIWidget>();
				icon.width = bg.width - (int)(bg.width * 0.1f);
				icon.height = bg.height - (int)(bg.height * 0.1f);
			}
			
			if(ViewButtonWidget != null)
			{
				int spacing = (int)(newWidth * 0.1f);
				float height = ViewButtonWidget.transform.childCount * (newWidth + spacing);
				
				ViewButtonWidget.GetComponent<UIWidget>().width = newWidth;
				ViewButtonWidget.GetComponent<UIWidget>().height = (int)height;
				ViewButtonWidget.GetComponent<UIGrid>().cellWidth = newWidth;
				ViewButtonWidget.GetComponent<UIGrid>().cellHeight = newWidth + spacing;

				ViewButtonWidget.SetLocalPositionX(-(Screen.width * 0.5f) + (SnapShotStaticPanelScript.TopButtonRectSize - spacing));
				
				ViewButtonWidget.SetLocalPositionY(-(Screen.height * 0.5f) + height);
				// Makes UIGrid re-position its children with the new cell size.
				ViewButtonWidget.GetComponent<UIGrid>().repositionNow = true;
			}
		}

		/// <summary>
		/// The base step from SnapShotInteraction is multiplied by ZoomScaler, and its sign is
		/// flipped when inverse zoom is set. Example: a step of 10 with a scaler of 1 gives 10, or
		/// -10 when inverted.
		/// </summary>
		float GetZoomDistance()
		{
			float zoomDistance = ConfigurationFilesLoader.SnapShotInteraction_Instance.GetZoomDistance() * ZoomScaler;
			if(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsInverseZoom)
			{
				zoomDistance *= -1;
			}
			
			return zoomDistance; 
		}
		#endregion

		public void ZoomInCommand()
		{
			ConfigurationFilesLoader.CameraController_Instance.Zoom(GetZoomDistance());
			ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
		}
		
		public void ZoomOutCommand()
		{
			// Zooming out uses the negated step times ZoomScaleOffset. With the defaults, a step
			// of 10 zooms out by 5.75 while zooming in moves 10.
			ConfigurationFilesLoader.CameraController_Instance.Zoom(-GetZoomDistance() * ZoomScaleOffset);
			ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
		}
		
		/// <summary>
		/// The first press saves the current target position and distance and then frames the whole
		/// area. The next press restores the saved pair. Either press ends airplane-follow.
		/// </summary>
		public void ZoomResetCommand()
		{
			_isResetCenter = !_isResetCenter;
			
			if(_isResetCenter)
			{
				_targetPosition = ConfigurationFilesLoader.CameraController_Instance.GetCameraTarget().position;
				_targetDistance = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance();
				
				ConfigurationFilesLoader.CameraController_Instance.SetCameraCenterArea();
				ConfigurationFilesLoader.Overview_Instance.SetFlightPlanObjectOverviewCamera();
				ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
			}
			else
			{
				ConfigurationFilesLoader.Overview_Instance.SetFlightPlanObjectOverviewCamera();
				ConfigurationFilesLoader.CameraController_Instance.SetCameraDistance(_targetDistance);
				ConfigurationFilesLoader.CameraController_Instance.SetCameraTargetPosition(_targetPosition);
				ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
			}
			
			if(_isCenterAirplane)
			{
				ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<MSS_Button_W_Icon>().IsOverideDefaultColor = false;
				// Child 3's default color serves as child 4's normal color, and the icon's
				// ButtonColor is then copied from it.
				ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<UIButtonColor>().defaultColor = ViewButtonWidget.GetChildGameObject(3).GetComponentInChildren<UIButtonColor>().defaultColor;
				ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<MSS_Button_W_Icon>().ButtonColor = ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<UIButtonColor>().defaultColor;
				_isCenterAirplane = false;
			}
		}
		
		/// <summary>
		/// Unlike the reset, this saves nothing and always targets the flight plan center object.
		/// </summary>
		public void CenterAreaCommand()
		{
			_isCenterArea = !_isCenterArea;
			
			ConfigurationFilesLoader.CameraController_Instance.SetCameraCenterArea();
			ConfigurationFilesLoader.Overview_Instance.SetFlightPlanObjectOverviewCamera();
			ConfigurationFilesLoader.CameraController_Instance.SetCameraTarget(ConfigurationFilesLoader.FlyPlanLoader_Instance.FlightPlanCenterObject.transform);
			ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
			
			if(_isCenterAirplane)
			{
				ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<MSS_Button_W_Icon>().IsOverideDefaultColor = false;
				ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<UIButtonColor>().defaultColor = ViewButtonWidget.GetChildGameObject(3).GetComponentInChildren<UIButtonColor>().defaultColor;
				ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<MSS_Button_W_Icon>().ButtonColor = ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<UIButtonColor>().defaultColor;
				_isCenterAirplane = false;
			}
		}
		
		/// <summary>
		/// The flag flips even without GPS or demo mode, and then no color or camera change happens
		/// here. Update still acts on the flag once a run starts.
		/// </summary>
		public void CenterAirplaneCommand()
		{
			_isCenterAirplane = !_isCenterAirplane;
			
			if(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive || ConfigurationFilesLoader.IsDemoMode)
			{
				if(_isCenterAirplane)
				{
					ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<MSS_Button_W_Icon>().IsOverideDefaultColor = true;
					ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<MSS_Button_W_Icon>().ButtonColor = Color.green;
					ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<UIButtonColor>().defaultColor = Color.green;
					ConfigurationFilesLoader.CameraController_Instance.SetCameraParent(ConfigurationFilesLoader.AirplaneController_Instance.gameObject.transform);
				}
				else if(!_isCenterAirplane)
				{
					ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<MSS_Button_W_Icon>().IsOverideDefaultColor = false;
					ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<UIButtonColor>().defaultColor = ViewButtonWidget.GetChildGameObject(3).GetComponentInChildren<UIButtonColor>().defaultColor;
					ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<MSS_Button_W_Icon>().ButtonColor = ViewButtonWidget.GetChildGameObject(4).GetComponentInChildren<UIButtonColor>().defaultColor;
					
					ConfigurationFilesLoader.Overview_Instance.SetAirplaneOverviewCamera();
				}
			}
		}
		
		/// <summary>
		/// Clears the follow flag without touching the button colors or the camera parent.
		/// </summary>
		public void DisableIsCenterAirplane()
		{
			_isCenterAirplane = false;
		}
	}
}
