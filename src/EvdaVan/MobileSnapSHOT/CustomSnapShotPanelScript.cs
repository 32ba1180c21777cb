/*
 * Holds the colour being edited for the custom snapshot panel and writes it to one of three
 * targets on ConfigurationFilesLoader.SnapShotPanelManager_Instance.CustomSnapShotPanel: the
 * background (Color0), the accent (Color1) or the label colour. It also tints the matching swatch
 * button with that colour. ColorMode picks the target and starts at ACCENT; the SetTo…Mode methods
 * only change it. A picked colour enters through SetSnapShotPanelColor, and the alpha slider
 * enters through SetColorAlphaValue. Both build CurrentColor from RGB plus
 * SnapShotColorAlphaValue, then dispatch through SetColorMode.
 */
using UnityEngine;
namespace EvdaVan.MobileSnapSHOT
{
    public class CustomSnapShotPanelScript : MonoBehaviour
    {

        public GameObject SnapShotColorPanel;
        public GameObject BackgroundColorButton;
        public GameObject AccentColorButton;
        public GameObject LabelColorButton;
        public Vector3 PanelOffset;
        public Color CurrentColor;
        public Color LabelColor;
        public Color Color0; // panel background
        public Color Color1; // panel accent (over the background color)
        public Color OnColor;
        public Color ButtonColor;
        public Color IconColor;
        public GameObject SnapShotColorAlphaLabel;
        public GameObject SnapShotColorAlphaSlider;


        public custom_color_modes ColorMode = custom_color_modes.ACCENT;

        /// <summary>
        /// Alpha in the 0–1 slider range; it starts at 1, so picked colours stay opaque until the
        /// slider moves.
        /// </summary>
        public float SnapShotColorAlphaValue = 1f;


        public void SetColorAlphaValue()
        {
            if (SnapShotColorAlphaSlider != null)
            {
                // The label shows alpha as a truncated 0–255 integer, for example a slider value
                // of 0.5 gives 127.5 and displays 127.
                SnapShotColorAlphaValue = SnapShotColorAlphaSlider.GetComponent<UISlider>().value;
                SnapShotColorAlphaLabel.transform.FindChild("Label").GetComponent<UILabel>().text =
                    ((int)(SnapShotColorAlphaSlider.GetComponent<UISlider>().value * 255)).ToString();
              
               
               
                // Reapplies the new alpha to the existing RGB and writes it to the current target.
                setsnapshotPanelColorAlpha();
            }
        }



        /// <summary>
        /// The incoming alpha is discarded: picking (1,0,0,1) with the slider at 0.5 gives
        /// (1,0,0,0.5).
        /// </summary>
        public void SetSnapShotPanelColor(Color color)
        {
            CurrentColor = new Color(color.r, color.g, color.b, SnapShotColorAlphaValue);

            SetColorMode(); 
        }



        /// <summary>
        /// Setting hover as well as defaultColor stops the swatch from shifting colour when
        /// hovered.
        /// </summary>
        private void SetBackgroundColor()
        {
            ConfigurationFilesLoader.SnapShotPanelManager_Instance.CustomSnapShotPanel.Color0 = CurrentColor;
            BackgroundColorButton.GetUIButtonComponent().defaultColor = CurrentColor;
            BackgroundColorButton.GetUIButtonComponent().hover = CurrentColor;
        }
        private void SetAccentColor()
        {
            ConfigurationFilesLoader.SnapShotPanelManager_Instance.CustomSnapShotPanel.Color1 = CurrentColor;
            AccentColorButton.GetUIButtonComponent().defaultColor = CurrentColor;
            AccentColorButton.GetUIButtonComponent().hover = CurrentColor;
        }

        private void SetLabeColor()
        {
            ConfigurationFilesLoader.SnapShotPanelManager_Instance.CustomSnapShotPanel.LabelColor = CurrentColor;
            LabelColorButton.GetUIButtonComponent().defaultColor = CurrentColor;
            LabelColorButton.GetUIButtonComponent().hover = CurrentColor;
        }

        /// <summary>
        /// Any ColorMode value outside these three cases writes nothing.
        /// </summary>
        private void SetColorMode()
        {
            switch (ColorMode)
            {
                case custom_color_modes.BACKGROUND:
                    SetBackgroundColor();
                    break;
                case custom_color_modes.ACCENT:
                    SetAccentColor();
                    break;
                case custom_color_modes.LABEL:
                    SetLabeColor();
                    break;
            }
        }


        private void setsnapshotPanelColorAlpha()
        {
            CurrentColor = new Color(CurrentColor.r, CurrentColor.g, CurrentColor.b, SnapShotColorAlphaValue);
            SetColorMode();
        }



        /// <summary>
        /// Switching mode writes nothing; the new target changes only on the next colour pick or
        /// slider move.
        /// </summary>
        public void SetToBackgroudMode()
        {
            ColorMode = custom_color_modes.BACKGROUND;
        }

        public void SetToAccentMode()
        {
            ColorMode = custom_color_modes.ACCENT;
        }

        public void SetToLabelMode()
        {
            ColorMode = custom_color_modes.LABEL;
        }
    }
}
