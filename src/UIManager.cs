using UnityEngine;

/// <summary>
/// Only the first instance becomes Instance; later copies stay active but are not reachable through
/// it.
/// </summary>
public class UIManager : MonoBehaviour 
{
	public static UIManager Instance;					// This is a singleton. So this is how we allow global access to this object.

	public Animator ContentPanel;						// This is the Animator script for the ContentPanel.
	public Animator SpinImage;
	
	void Awake()
	{
		if (Instance == null) 						// If we don't have an instance then we set it to this instance.
			Instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		// Pushes the panel down by its own height so it starts off screen before the animator
		// first shows it.
		RectTransform cp = ContentPanel.gameObject.transform as RectTransform;
		Vector2 pos = cp.anchoredPosition;
		pos.y -= cp.rect.height;
		cp.anchoredPosition = pos;

	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	// This function is going to hide/show the ContentPanel. This function is called from a UI OnButton call. This calls a hide or the show in the animator for the ContentPanel.
	public void ToggleMenu()
	{
		// The animators are enabled on first use so the Start offset is not overridden before the
		// user opens the menu.
		ContentPanel.enabled = true;
		// Both animators flip the same "isHidden" flag, so they stay in step only while both start
		// with the same value.
		bool toggle = ContentPanel.GetBool("isHidden");
		ContentPanel.SetBool("isHidden", !toggle);

		SpinImage.enabled = true;
		bool spinToggle = SpinImage.GetBool("isHidden");
		SpinImage.SetBool("isHidden", !spinToggle);
	}
}
