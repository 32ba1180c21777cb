using UnityEngine;

public class TextMeshScript : MonoBehaviour
{
	public GameObject Background;
	
	private TextMesh textMesh;
	private Vector3 initialBackgroundScale;
	
	// Use this for initialization
	void Start () {
		textMesh = GetComponent<TextMesh>();
		initialBackgroundScale = Background.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		// The width grows linearly with the character count, so an empty text gives a zero-width
		// background.
		Background.transform.localScale = new Vector3 (initialBackgroundScale.x*textMesh.text.Length,initialBackgroundScale.y,initialBackgroundScale.z); 
	}
}
