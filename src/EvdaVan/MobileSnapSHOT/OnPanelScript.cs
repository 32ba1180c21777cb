/*
 * Tracks presses on UI panels through static state shared by every instance, so a press on one
 * panel is visible to all of them. OnPress records when and on which object a press began. Each
 * instance's Update then measures the hold time, lets only the pressed object fire its long-press
 * handler once the hold exceeds PressedTimer, and tells the camera controller whether a panel is
 * under the finger. The long-press handler opens the options menu that matches the pressed panel's
 * name, or the ferry load panel for a ferry label.
 */
using UnityEngine;
using System;

namespace EvdaVan.MobileSnapSHOT
{
    public class OnPanelScript : MonoBehaviour
    {
        /// <summary>
        /// After a release, IsReleased stays true for this many seconds, which keeps the camera's
        /// OnPanel flag set just after lifting the finger.
        /// </summary>
        static float releaseTime = 0.5f;

        static string onPanelName;
        static float prevReleaseTime;

        public static bool IsReleased;
        public static bool IsPressed;
        public static bool WasDragging;
        public static float TotalPressedTime;
        public static float PressedTimer = 0.5f;
        static float pTimer = 0.5f;
        static float prevPressedTime;
        /// <summary>
        /// Name of the object where the current press began; only the instance with this name fires
        /// the long press.
        /// </summary>
        static string acitvePanel;

        public bool IsPressButton;
        public bool IsOptionsMenu;
        public string OnPanelName;

        // Use this for initialization
        void Start()
        {
            PressedTimer = pTimer;
        }

        // Update is called once per frame
        void Update()
        {
            OnPanelName = onPanelName;

            // Example: released at t = 10.0, the flag clears on the first Update after t = 10.5.
            if (IsReleased && Time.time - prevReleaseTime > releaseTime)
                IsReleased = false;

            if (IsPressed)
            {
                // Pressed at t = 10.0 with PressedTimer 0.5, TotalPressedTime exceeds 0.5 after t
                // = 10.5 and the long press fires.
                TotalPressedTime = Time.time - prevPressedTime;
                // Once the press is held longer than PressedTimer, the pressed panel's long-press
                // handler fires on every later frame until the press is released.
                if (TotalPressedTime > PressedTimer && name == acitvePanel)
                    SetLongPressEvent();
            }

            if (IsReleased || IsPressed)
                ConfigurationFilesLoader.CameraController_Instance.OnPanel = true;
            else
                ConfigurationFilesLoader.CameraController_Instance.OnPanel = false;
        }

        void OnPress(bool pressed)
        {
            // Only the start of a press records the time and owner, so repeated pressed events do
            // not restart the timer.
            if (!IsPressed && pressed)
            {
                prevPressedTime = Time.time;
                acitvePanel = name;
                ConfigurationFilesLoader.SnapShotInteraction_Instance.SetTouchCursor(Input.mousePosition);
            }

            //if previous frame was pressed and panel was moved and this frame we are not pressed disable highlights
            if (!pressed && StatusOptionButtonScript.IsMovePanel && !StatusOptionButtonScript.IsMoveOptionPanel)
            {
                StatusOptionButtonScript.Instance.DisableAllPanels();
            }

            // A release marks the release time and clears WasDragging, which OnDrag sets while the
            // press lasts.
            if (!pressed)
            {
                IsReleased = true;
                WasDragging = false;
                prevReleaseTime = Time.time;
            }

            // The static flag is shared by all panels; IsPressButton is this instance's own copy.
            IsPressed = pressed;
            IsPressButton = pressed;
        }

        void OnDrag(Vector2 delta)
        {
            WasDragging = true;
        }

        void SetLongPressEvent()
        {
            onPanelName = gameObject.name;

            // Ferry labels and either panel-move mode skip the menus. Names are matched by
            // substring in order and the first match wins, so a name containing both "Altitude"
            // and "Heading" opens the altitude menu.
            if (!onPanelName.Contains("Ferry 2D Label") && !StatusOptionButtonScript.IsMovePanel && !StatusOptionButtonScript.IsMoveOptionPanel)
            {
                StatusOptionButtonScript.Instance.DisableHighlights();

                if (acitvePanel.Contains("Altitude"))
                    StatusOptionButtonScript.Instance.EnableGagePanelMenu("Altitude Deviation");

                else if (acitvePanel.Contains("Course Deviation"))
                    StatusOptionButtonScript.Instance.EnableGagePanelMenu("Course Deviation");

                else if (acitvePanel.Contains("Cross Course"))
                    StatusOptionButtonScript.Instance.EnableGagePanelMenu("Cross Course");

                else if (acitvePanel.Contains("Heading"))
                    StatusOptionButtonScript.Instance.EnableGagePanelMenu("Heading");

                else if (acitvePanel.Contains("Cross Track"))
                    StatusOptionButtonScript.Instance.EnableGagePanelMenu("Cross Track");

                else if (acitvePanel.Contains("Navigation Panel"))
                    StatusOptionButtonScript.Instance.EnableNavigationPanelMenu();

                else if (acitvePanel.Contains("Photo Panel"))
                    StatusOptionButtonScript.Instance.EnablePhotoPanelMenu();
            }
            else if(acitvePanel.Contains("Ferry 2D Label"))
            {
                // For a ferry label, the label text becomes onPanelName, and the load panel opens
                // unless this object's name equals the current plan's display name.
                onPanelName = gameObject.GetComponent<UILabel>().text;
                if(!name.Equals(ConfigurationFilesLoader.FerryPlanLoader_Instance.CurrentPlan.displayName))
                    ConfigurationFilesLoader.FerryPlanLoader_Instance.EnableFerryLoadPanel(true);

                UIConfigCommands.Instance.DisableAllPanels();
            }
            
        }
    }
}
