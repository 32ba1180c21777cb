/*
 * Shows a "first photo" notice on a panel whose backgrounds and label come from the
 * BackgroundPanelScript on the same object. Start caches those parts and hides them. Each frame,
 * only while the trackup view is in TrackUpMode with TVMode 4 or higher, the message is updated
 * and NGUIPanelHelper keeps the panel within bounds. ResetDistanceMessage writes the distance
 * text, shows all three parts together, and sets the far background's colour tween target.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class TrackupMessagePanelScript : MonoBehaviour
    {
        /// <summary>
        /// Cached once in Start so the per-frame bounds check reuses it.
        /// </summary>
        private Transform _transform;

        // Display the message for 1 nm, 3 nm, then 5 nm the first photo arrives.
        private const float nm1 = 1.0f;

        private const float nm3 = 3.0f;
        private const float nm5 = 5.0f;

        private Color nm1Color = Color.red;
        private Color nm3Color = Color.green;
        private Color nm5Color = Color.blue;

        public float ResetMessageDistance = 0.25f;

        private BackgroundPanelScript _backgroundScript;
        private UISprite _background0;
        private UISprite _background1;
        private UILabel _messageLabel;
        public UILabel RunDistanceLabel;

        private bool _showMessage;

        // Use this for initialization
        private void Start()
        {
            _transform = transform;
            _backgroundScript = GetComponent<BackgroundPanelScript>();
            _background0 = _backgroundScript.FarBackground;
            _background1 = _backgroundScript.NearBackground;
            _messageLabel = _backgroundScript.Label;

            ResetMessage(false);
        }

        // Update is called once per frame
        private void Update()
        {
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode && ConfigurationFilesLoader.TrackupView_Instance.TVMode >= 4)
            {
                UpdateTrackupMessage();

                // run through edges code
                NGUIPanelHelper.CheckPanelBounds(_transform);
            }
        }

        public void UpdateTrackupMessage()
        {
        }

        private void ResetDistanceMessage(string distance, Color color)
        {
            _messageLabel.text = "First photo in " + distance + "nm";
            ResetMessage(true);

            // Only the tween's end colour changes; its start colour is left as it was.
            _background0.gameObject.GetTweenColorComponent().to = color;
        }

        private void ResetMessage(bool enable)
        {
            NGUITools.SetActive(_background0.gameObject, enable);
            NGUITools.SetActive(_background1.gameObject, enable);
            NGUITools.SetActive(_messageLabel.gameObject, enable);
        }
    }
}
