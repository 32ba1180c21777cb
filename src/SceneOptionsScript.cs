/*
 * Holds a screen resolution chosen in the inspector from a fixed list of four.
 */
using UnityEngine;

public class SceneOptionsScript : MonoBehaviour
{

    /// <summary>
    /// Each member name gives the width and height of its resolution.
    /// </summary>
    public enum screen_resolutions
    {
        SR_1366x768,
        SR_1920x1080,
        SR_1280x800,
        SR_1600x900
    }

    public screen_resolutions CurrenResolution;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SetScreenResolution()
    {
        // Only the 1366x768 case is listed.
        switch (CurrenResolution)
        {
            case screen_resolutions.SR_1366x768:
                {
                }
                break;
            default:
                break;
        }
    }

}
