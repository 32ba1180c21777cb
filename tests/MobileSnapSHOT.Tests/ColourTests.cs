using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using Xunit;

namespace MobileSnapSHOT.Tests
{
    /// <summary>The theme colours of the panels and the ground colour (demo).</summary>
    public class ColourTests
    {
        const string OpenColourPanel = "call Snap Shot Panel Manager SnapShotPanelManagerScript.ResetSnapSHOTColorPanel";
        const string Theme = "call Snap Shot Panel Manager/CustomSnapShotPanel CustomSnapShotPanelScript.";
        static readonly Color Red = new Color(0.8f, 0.1f, 0.1f, 1f), Blue = new Color(0.1f, 0.2f, 0.8f, 1f), Grey = new Color(0.3f, 0.3f, 0.3f, 1f);

        static Color Ground
        {
            get { return ConfigurationFilesLoader.BackgroundLoader_Instance.groundObject.GetComponent<Renderer>().material.color; }
        }

        [Fact]
        public void ThemeModesAlphaSliderAndSwatchesRecolourThePanels()
        {
            using (App app = App.InDemo())
            {
                // The swatches cannot be found before the colour panel is opened, so the test
                // starts from a closed panel.
                Assert.Null(App.Find("Blue Swatch"));
                app.Do(OpenColourPanel, "click Grey Swatch", Theme + "SetToBackgroudMode");
                BackgroundPanelScript navigation = ConfigurationFilesLoader.NavigationPanel_Instance.GetComponent<BackgroundPanelScript>();
                Assert.Equal(Grey, navigation.NearBackground.color);
                // In background mode the grey goes to the near background only; the far background
                // stays transparent black.
                Assert.Equal(new Color(0, 0, 0, 0), navigation.FarBackground.color);

                // The alpha is set before the blue and red swatches, so those two get alpha 0.5
                // while the grey picked earlier keeps 1.
                app.Do("call Alpha Slider UISlider.set_value 0.5", Theme + "SetColorAlphaValue", "click Blue Swatch",
                    Theme + "SetToLabelMode", "click Red Swatch", "wait 0.2");
                // The label shows 0.5 × 255 = 127.5 cut down to 127, whereas the RGB sliders'
                // labels round up to 128.
                Assert.Equal("127", App.Find("Alpha Value").transform.Find("Label").GetComponent<UILabel>().text);
                Assert.Equal(new Color(Blue.r, Blue.g, Blue.b, 0.5f), navigation.FarBackground.color);
                Assert.Equal(new Color(Red.r, Red.g, Red.b, 0.5f), navigation.Label.color);
                Assert.Equal(Grey, navigation.NearBackground.color);
                Assert.Equal(new Color(Red.r, Red.g, Red.b, 0.5f), ConfigurationFilesLoader.PhotoPanel_Instance.GetComponent<BackgroundPanelScript>().Label.color);
                // The background colour button takes the last background colour, blue at half
                // alpha.
                Assert.Equal(new Color(Blue.r, Blue.g, Blue.b, 0.5f), App.Find("Background Color Button").GetComponent<UIButton>().defaultColor);
            }
        }

        [Fact]
        public void GroundColourButtonSetsTheGroundForGood()
        {
            using (App app = App.InDemo())
            {
                app.Do(OpenColourPanel, "click Ground Color Button", "wait 0.5");
                Assert.Equal(new Color(0.4f, 0.5f, 0.3f, 1f), Ground);
            }
        }

        [Fact]
        public void ColourPickerSwatchAppliedSetsItsPreviewAndTheVisibleGround()
        {
            using (App app = App.InDemo())
            {
                app.Do(OpenColourPanel, "click Color Picker Panel/Forest", "call Select Color Panel SelectColorPanelScript.SetTargetColor", "wait 0.5");
                // The colour goes through Color32, so each channel lands on a step of 1/255 (0.4
                // becomes 102/255); a plain Color would not compare equal.
                Color forest = (Color32)new Color(0.1f, 0.4f, 0.1f, 1f);
                Assert.Equal(forest, Ground);
                Assert.Equal(forest, App.Find("Select Color Panel").GetComponent<SelectColorPanelScript>().TargetObject.GetComponent<UISprite>().color);
                // The loader's ground object must be the one tagged "Ground", or the visible
                // ground would not change.
                Assert.Equal(ConfigurationFilesLoader.BackgroundLoader_Instance.groundObject, GameObject.FindGameObjectWithTag("Ground"));
            }
        }

        [Fact]
        public void RgbSlidersTintTheirObjectAndResetBackToWhite()
        {
            using (App app = App.InDemo())
            {
                const string Rgb = "call Color RGB Selector ColorRGBSelectorScript.";
                // Only red and alpha change, so the white object becomes (0.5, 1, 1, 0.2). R 0.5 ×
                // 255 = 127.5 shows as 128, and A 0.2 × 255 as 51.
                app.Do(OpenColourPanel, "call R Slider UISlider.set_value 0.5", Rgb + "RedSliderChange",
                    "call A Slider UISlider.set_value 0.2", Rgb + "AlphaSliderChange");
                ColorRGBSelectorScript rgb = App.Find("Color RGB Selector").GetComponent<ColorRGBSelectorScript>();
                Assert.Equal("R: 128", App.Find("R Slider").transform.Find("Label").GetComponent<UILabel>().text);
                Assert.Equal("A: 51", App.Find("A Slider").transform.Find("Label").GetComponent<UILabel>().text);
                Assert.Equal(new Color(0.5f, 1f, 1f, 0.2f), rgb.ColorRGBObject.GetComponent<Renderer>().material.color);

                // The reset puts the sliders back to full and the object back to white.
                app.Do(Rgb + "ResetRGBColor");
                Assert.Equal("R: 255", App.Find("R Slider").transform.Find("Label").GetComponent<UILabel>().text);
                Assert.Equal(1f, App.Find("A Slider").GetComponent<UISlider>().value);
                Assert.Equal(Color.white, rgb.ColorRGBObject.GetComponent<Renderer>().material.color);
            }
        }
    }
}
