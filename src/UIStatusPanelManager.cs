using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;				// Needed for Unity UI

public class StatusEntry
{
	public string Name;
	public string Value;
	public Color TextColor;
	public Color BGColor;

	public Button UIButton;
	public Image UIButtonImage;
	public Text NameText;
	public Text ValueText;
	
	/// <summary>
	/// Builds the UI row immediately; the prefab needs a Button, an Image and Text children, and
	/// NameText/ValueText stay null without a child named "Name" and one other.
	/// </summary>
	public StatusEntry(GameObject prefab, GameObject parent, string name, string value, Color textColor, Color bgColor)
	{
		Name = name;
		Value = value;
		TextColor = textColor;
		BGColor = bgColor;

		// Instantiate the new gameobject by passing the prefab object, position, and rotation
		GameObject newGameObject = MonoBehaviour.Instantiate<GameObject> (prefab, Vector3.zero, Quaternion.identity);
		
		// Setting parent directly keeps world position, so the row's layout depends on the
		// parent's layout components.
		newGameObject.transform.parent = parent.transform;
		
		// Grab button component
		UIButton = newGameObject.GetComponent<Button>();
		
		UIButtonImage = newGameObject.GetComponent<Image>();
		UIButtonImage.color = BGColor;
				
		// Get the childern for this entry
		Text[] texts = newGameObject.GetComponentsInChildren<Text>() as Text[];
		foreach (Text t in texts) {
			// Every Text not named "Name" goes to ValueText; with several, the last one wins.
			if (t.name.Equals("Name"))
				NameText = t;
			else
				ValueText = t;				
		}

		NameText.text = Name;
		ValueText.text = Value;
		NameText.color = TextColor;
		ValueText.color = TextColor;
	}
}
	


public class UIStatusPanelManager : MonoBehaviour
{
	public static UIStatusPanelManager Instance;						// This is a singleton. So this is how we allow global access to this object.

	// Prefabs
	public GameObject StatusEntryPrefab;
	public GameObject PhotoEntryPanel;

	private List<StatusEntry> photoEntryList;

	// This is where we assign our Instance
	void Awake() 
	{
		if (Instance == null) 					// If we don't have an instance then we set it to this instance.
			Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		FillEntryList(PhotoEntryPanel);
	}

	// Update is called once per frame
	void Update () 
	{
		// Run each frame so a dragged or resized panel is pulled back on screen.
		UIHelper.CheckPanelBounds(PhotoEntryPanel.GetComponent<RectTransform>());
	}


	/// <summary>
	/// Five sample rows; panel height is row height times count, e.g. 5 rows of 30 give 150,
	/// assuming all rows share the last row's height.
	/// </summary>
	void FillEntryList(GameObject parent)
	{
		float itemHeight = 0f;
		
		
		List<StatusEntry> entryList = new List<StatusEntry>();
		for (int i = 0; i < 5; i++)
		{
			entryList.Add(new StatusEntry(StatusEntryPrefab, parent, "Entry: " + i, "Value: " + i, Color.yellow, Color.black));
			itemHeight = entryList[i].UIButton.GetComponent<RectTransform>().sizeDelta.y;
		}
		
		float panelHeight = itemHeight * entryList.Count;

		parent.GetComponent<RectTransform>().sizeDelta = new Vector2(parent.GetComponent<RectTransform>().sizeDelta.x, panelHeight);
	}
}
