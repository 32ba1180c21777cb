/*
 * At start, copies this object's TextMesh text into every direct child whose name contains
 * Outline, so the outline copies show the same text.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextMeshOutlineScript : MonoBehaviour {
	
	private List<TextMesh> TextOutlines = new List<TextMesh>();

	
	// Use this for initialization
	void Start () {
		
		for(int i =0; i< transform.childCount; i++)
		{
			if(transform.GetChild(i).name.Contains("Outline"))
			{
				TextMesh outlinedTextMesh = transform.GetChild(i).GetComponent<TextMesh>();
				outlinedTextMesh.text = GetComponent<TextMesh>().text;
			}
		}
	}
	

}
