/*
 * Every frame, this copies the shared custom snapshot panel colours (Color0, Color1, IconColor and
 * LabelColor, read through ConfigurationFilesLoader.SnapShotPanelManager_Instance) onto the
 * panel's far and near background sprites, its icon and its label, so edits in the colour editor
 * appear on the next frame. When IsButton is set, it also pushes NormalColor, HoverColor and
 * PressedColor into the UIButton each frame. When IsToggle is set, the button's default colour is
 * then replaced with green or NormalColor, depending on the flag passed to ToggleButton.
 */
using UnityEngine;
namespace EvdaVan.MobileSnapSHOT
{
    public class BackgroundPanelScript : MonoBehaviour
    {
        public UISprite FarBackground;
        public UISprite NearBackground;
        public UISprite Icon;
        public UILabel Label;
        private Color prevFarColor, prevNearColor, prevIconColor, prevLabelColor;

        public bool IsButton, IsToggle;
        private bool isToggled = false;


        public UIButton Button;
        public bool UseCustomButtonColor;
        public Color NormalColor;
        public Color HoverColor;
        public Color PressedColor;


        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {
            // Button colours are written again every frame, so inspector changes take effect while
            // running; Button must be assigned whenever IsButton or IsToggle is true.
            if (IsButton)
            {

                Button.defaultColor = NormalColor;
                Button.hover = HoverColor;
                Button.pressed = PressedColor;
            }
            // This comes after the IsButton block so the toggle state overrides the defaultColor
            // written just above.
            if (IsToggle)
            {
                SetToggleColor();
            }

            // There is no change check, so all four targets are rewritten every frame from the
            // shared panel's current values.
            SetFarColor(ConfigurationFilesLoader.SnapShotPanelManager_Instance.CustomSnapShotPanel.Color0);
            SetNearColor(ConfigurationFilesLoader.SnapShotPanelManager_Instance.CustomSnapShotPanel.Color1);
            SetIconColor(ConfigurationFilesLoader.SnapShotPanelManager_Instance.CustomSnapShotPanel.IconColor);
            SetLabelColor(ConfigurationFilesLoader.SnapShotPanelManager_Instance.CustomSnapShotPanel.LabelColor);
        }

        private void SetFarColor(Color color)
        {
            SetBackgroundColor(FarBackground, color);
            prevFarColor = color;
        }

        private void SetNearColor(Color color)
        {
            SetBackgroundColor(NearBackground, color);
            prevNearColor = color;
        }

        private void SetIconColor(Color color)
        {
            SetBackgroundColor(Icon, color);
        }

        private void SetLabelColor(Color color)
        {
            if (Label != null)
            {
                Label.color = color;
            }
            prevLabelColor = color;
        }

        /// <summary>
        /// The null check lets any of the far, near or icon sprites be left unassigned.
        /// </summary>
        private void SetBackgroundColor(UISprite background, Color color)
        {
            if (background != null)
            {
                background.color = color;
            }
        }

        /// <summary>
        /// This only stores the state; the green colour shows on the next Update, and only when
        /// IsToggle is set.
        /// </summary>
        public void ToggleButton(bool enable)
        {
            isToggled = enable;
        }

        private void SetToggleColor()
        {
            if (isToggled)
            {
                Button.defaultColor = Color.green;
            }
            else
            {
                Button.defaultColor = NormalColor;

            }
        }
    }
}
