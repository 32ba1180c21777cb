using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class MenuSliderScript : MonoBehaviour
    {
        public UILabel NameLabel;
        public UILabel ValueLabel;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (name.Contains("Airspace 3D Scale"))
            {
                // An NGUI slider value runs from 0 to 1, so 0.5 shows "0.0005". Only a slider
                // whose name contains "Airspace 3D Scale" gets a value label.
                ValueLabel.text = (GetComponent<UISlider>().value * 0.001f).ToString();
            }
        }

    }
}
