/*
 * On click, sends this swatch button's default colour to the shared custom panel editor, which
 * applies it to its current colour mode.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class CustomSnapShotScript : MonoBehaviour
    {
        private UIButton button;



        // Use this for initialization
        private void Start()
        {
            button = GetComponent<UIButton>();
        }

        private void OnClick()
        {
            ConfigurationFilesLoader.SnapShotPanelManager_Instance.CustomSnapShotPanel.SetSnapShotPanelColor(button.defaultColor);
          
        }
    }
}
