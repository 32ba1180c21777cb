/*
 * Keeps the main-menu selection in a static string shared by every instance. Toggles whose object
 * name lacks "Status" read their "Label" child. The "Navigation and Camera Terminal" toggle sets
 * the selection at Start, and again on click while it is on. A click on any other non-Status label
 * moves "Main Menu Panel" to the origin. Status toggles do nothing.
 */
using UnityEngine;

public class ToggleScript : MonoBehaviour
{
    public static string MainMenuSelection
    {
        get { return mainmenuSelection; }
    }

    /// <summary>
    /// It stays empty until a toggle with the matching label starts.
    /// </summary>
    private static string mainmenuSelection = string.Empty;
    private UIToggle myToggle;

    // Use this for initialization
    private void Start()
    {
        string toggleName = gameObject.name;
        myToggle = GetComponent<UIToggle>();

        if (toggleName.Contains("Status") == false)
        {
            // At Start the selection is set whether or not the toggle is on.
            string labelText = transform.FindChild("Label").GetComponent<UILabel>().text;
            switch (labelText)
            {
                case ("Navigation and Camera Terminal"):
                    mainmenuSelection = labelText;
                    break;
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }


    private void OnClick()
    {
        if (name.Contains("Status"))
        {
        }
        else
        {
            string labelText = transform.FindChild("Label").GetComponent<UILabel>().text;
            switch (labelText)
            {
                case ("Navigation and Camera Terminal"):
                    // Unchecking leaves the previous selection unchanged.
                    if (myToggle.value)
                    {
                        mainmenuSelection = labelText;
                    }
                    break;
                default:
                    GameObject.Find("Main Menu Panel").transform.position = new Vector3(0, 0, 0);
                    break;
            }
        }
    }
}
