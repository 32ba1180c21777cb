/*
 * Sets the title and message text shown by a message box; both labels must be assigned.
 */
using UnityEngine;
namespace EvdaVan.MobileSnapSHOT
{
    public class MessageBoxScript : MonoBehaviour
    {
        public UILabel TitleLabel;
        public UILabel MessageLabel;

        public void ResetMessageBox(string title, string message)
        {
            TitleLabel.text = title;
            MessageLabel.text = message;
        }
    }
}
