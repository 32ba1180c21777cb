/*
 * Clicking this NGUI button sets the ground color, through the shared background loader, to the
 * button's default color; Start looks up the button and a child Background sprite.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class CustomGroundScript : MonoBehaviour
    {
        private UISprite backgroundSprite;
        private UIButton button;

        void Start()
        {
            backgroundSprite = this.gameObject.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
            button = GetComponent<UIButton>();
        }

        void OnClick()
        {
            ConfigurationFilesLoader.BackgroundLoader_Instance.SetGroundColor(button.defaultColor);
        }
    }
}
