using UnityEngine;

/// <summary>
/// This holds configuration values set in the inspector. The component has no behaviour of its own.
/// </summary>
public class PanelConfigScript : MonoBehaviour
{
    public ConfigPanelInfoContainter PanelInfoContainer;
    public bool InverseZoom;
	public float PinchZoomSpeed = 0.1f;
	
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

}
