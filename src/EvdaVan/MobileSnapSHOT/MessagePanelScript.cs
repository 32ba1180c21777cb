using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class MessagePanelScript : MonoBehaviour
    {
        public MessageBoxScript MessageBoxOK;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Activates the OK box's children before filling it, so it shows even after being hidden.
        /// </summary>
        public void ResetOKMessageBox(string title, string message)
        {
            NGUITools.SetActiveChildren(MessageBoxOK.gameObject, true);
            MessageBoxOK.ResetMessageBox(title, message);
        }
    }
}
