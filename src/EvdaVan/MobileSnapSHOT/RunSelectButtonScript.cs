/*
 * Handles a draggable Run Select button: once a strip is tapped, it counts down and then selects
 * that line. OnClick toggles selection mode and the strip colliders. StartRunSelectionTimer starts
 * the countdown and shows the message. The RunSelectUpdate coroutine runs every frame and fires
 * the selection once selectedTime has passed. It sends a TCP command, or confirms the line locally
 * in demo mode or when selection mode is off. The button position is restored from and saved to
 * player preferences, and its children are shown only while no run is started.
 */
using System.Collections;
using System.Collections.Generic;
using EvdaVan.MobileSnapSHOT;


using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class RunSelectButtonScript : MonoBehaviour
    {

        #region static fields
        /// <summary>
        /// Singleton instance. 
        /// </summary>
        public static RunSelectButtonScript Instance = null; //made it static so it can be found a runtime
        public GameObject RunSelectMessage;
        #endregion

        #region private fields
        private UILabel runSelectLabel;
        private UILabel runSelectButtonLabel;

        public Color NormalColor;
        public Color SelectedColor;
        public Color cancelSelectedColor;

        public int Padding = 4;
        /// <summary>
        /// True while selection mode is on. It is cleared by a second click, by a drag over a
        /// selected line, or when a selection fires.
        /// </summary>
        public bool IsRunSelection;
        private UISprite ToggleLayer;
        public float selectedTime = 2f;
        private float prevTime;
        private bool startTimer = false;

        private float countdownTimer;

        private Transform panelTransform;

        Vector3 prevPosition = new Vector3();
        #endregion

        /// <summary>
        /// While true, Update pins the button to the saved position; updateOff clears it after half
        /// a second.
        /// </summary>
        public bool updateOn = true;

		/// <summary>
		/// Holds the last value passed to Reset. It starts false, so if no run is started the
		/// children are shown on the first pass.
		/// </summary>
		bool prevReset = false;



        public Vector3 UIRunSelect;
        #region Unity functions
        private void Awake()
        {
            //Check if instance already exists
            if (Instance == null)

                //if not, set instance to this
                Instance = GetComponent<RunSelectButtonScript>();

            //If the component was not found:
            if (Instance == null)
            {
                Debug.Log("RunSelectButtonScript not found! May need to attach script to object");
            }


            UIRunSelect = PlayerPrefsX.GetVector3("UIRunSelect");
        }

        // Use this for initialization
        void Start()
        {
            ToggleLayer = gameObject.FindChildUISprite("Toggle Sprite");

            panelTransform = transform;

            runSelectButtonLabel = gameObject.FindChildUILabel("Label");
            runSelectLabel = RunSelectMessage.FindChildUILabel("Message Label");

            ResetRunSelectMessage(false);

            // The coroutines run independently. Anchors refresh every frame for five seconds, the
            // saved position is forced for half a second, and RunSelectUpdate loops for the
            // component's life.
            StartCoroutine(disableAnchor());

            StartCoroutine(RunSelectUpdate());
            StartCoroutine(updateOff());

        }

        IEnumerator disableAnchor()
        {
            stopUpdatingAnchor = false;
            gameObject.GetChildGameObject(0).GetComponent<UISprite>().UpdateAnchors();
            yield return new WaitForSeconds(5);
            stopUpdatingAnchor = true;
        }

        IEnumerator RunSelectUpdate()
        {
            while (true)
            {
                    if (prevPosition != panelTransform.localPosition)
                    {

                        NGUIPanelHelper.CheckPanelBounds(panelTransform);
                        prevPosition = panelTransform.localPosition;
                    }

                    // Fires once the timer has run longer than selectedTime. With the default 2
                    // seconds, a timer started at 10.0 fires on the first frame after 12.0.
                    if (startTimer && Time.time - prevTime > selectedTime)
                    {

                        // The server is told about the line only outside demo mode and while
                        // selection mode is still on. Otherwise the line is confirmed locally and
                        // the track-up toolbar button is enabled.
                        if (!ConfigurationFilesLoader.IsDemoMode && IsRunSelection)
                        {
                            ConfigurationFilesLoader.TcpInteraction_Instance.SelectALineCommand(
                                (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id,
                                (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.sectionId,
                                (int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId,
                                ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectLineHitPoint);
                        }
                        else
                        {
                            ConfigurationFilesLoader.SnapShotInteraction_Instance.ConfirmSelectLine((int)ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id, ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectLineHitPoint);
							ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.ToolbarButton.enabled = true;
                        }

                        // Either way the selection ends: timer and mode are cleared, the toggle
                        // color is reset and the message is hidden.
                        ConfigurationFilesLoader.SnapShotInteraction_Instance.HasSelectedLine = true;
                        startTimer = false;
                        IsRunSelection = false;
                        ToggleLayer.color = NormalColor;
                        ResetRunSelectMessage(false);
                    }



                    if (startTimer)
                    {
                        UpdateRunSelectMessage();
                    }

                    // Children are shown only while no run is started, and Reset is called only
                    // when that state changes.
                    if (prevReset != !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
                    {
                        Reset(!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted);
                        prevReset = !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted;
                    }
                


                yield return null;
            }

        }

        bool stopUpdatingAnchor = false;
        void Update()
        {
            gameObject.GetComponent<UIAnchor>().pixelOffset.x = 0;
            gameObject.GetComponent<UIAnchor>().pixelOffset.y = 0;

            if (!stopUpdatingAnchor)
                gameObject.GetChildGameObject(0).GetComponent<UISprite>().UpdateAnchors();

            // After the forcing period ends, the current position (moved by dragging or layout)
            // becomes UIRunSelect. It is saved to preferences whenever the transform reports a
            // change, and hasChanged is then cleared.
            if (updateOn)
                transform.localPosition = UIRunSelect;

            Vector3 pos = transform.localPosition;
            UIRunSelect = pos;

            if (transform.hasChanged) { 
                PlayerPrefsX.SetVector3("UIRunSelect", UIRunSelect);
                PlayerPrefs.Save();
                transform.hasChanged = false;
            
            }

            if (IsRunSelection)
                runSelectButtonLabel.color = Color.white;
            else
                runSelectButtonLabel.color = Color.black;
        }

        IEnumerator updateOff()
        {
            yield return new WaitForSeconds(0.5f);
            updateOn = false;
        }





        private void OnDrag()
        {

            // Dragging cancels a pending selection only when selection mode is on and a line is
            // selected. It undoes everything the selection set up, including the active strip.
            if (IsRunSelection && DragScript.isLineSelected)
            {

                IsRunSelection = false;

                DragScript.isLineSelected = false;

                startTimer = false;
                ResetRunSelectMessage(false);

                ToggleLayer.color = NormalColor;

                ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedVectorStrip.active = false;
				ConfigurationFilesLoader.SnapShotInteraction_Instance.DeselectLine();
            }
           
        }


        void OnClick()
        {
            if (name.Equals("Run Select Button"))
            {
                // Any selected line is dropped first. The strip colliders then follow the new
                // mode, so strips can be tapped only while it is on. Turning the mode off also
                // cancels a running countdown.
                ConfigurationFilesLoader.SnapShotInteraction_Instance.DeselectLine();                
                IsRunSelection = !IsRunSelection;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripColliders(IsRunSelection);

                if (IsRunSelection)
                {
                    ToggleLayer.color = SelectedColor;
                    runSelectButtonLabel.color = Color.white;
                }
                else
                {
                    ToggleLayer.color = NormalColor;
                    runSelectButtonLabel.color = Color.black;
                    startTimer = false;
                    ResetRunSelectMessage(false);
                }

                ConfigurationFilesLoader.CameraController_Instance.OnPanel = false;
            }
        }



        public void OnApplicationQuit()
        {
            PlayerPrefs.Save();
        }

        public void StartRunSelectionTimer()
        {
            startTimer = true;
            // prevTime is the start reference for RunSelectUpdate; calling this again restarts the
            // full countdown.
            prevTime = Time.time;
            countdownTimer = selectedTime;
            ResetRunSelectMessage(true);
        }

        public void Reset(bool enable)
        {
            NGUITools.SetActiveChildren(gameObject, enable);
        }

        public void ResetRunSelectMessage(bool enable)
        {
            NGUITools.SetActiveChildren(RunSelectMessage, enable);
        }

       


        
        private void UpdateRunSelectMessage()
        {
            countdownTimer -= Time.deltaTime;

            // The cast truncates. With selectedTime 2, 1.7 seconds left shows 1 and 0.4 shows 0;
            // values below zero are clamped to 0.
            int val = (int)countdownTimer;

            if (val <= 0)
            {
                val = 0;
            }

            runSelectLabel.text = "Line " + ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.userId + " will be selected in " + val;
        }
        #endregion


    }


}
