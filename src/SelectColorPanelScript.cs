/*
 * Applies the colour last picked from the swatches (the static SelectedColor, white at first) to a
 * UI sprite and to the object tagged "Ground" whenever SetTargetColor is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectColorPanelScript : MonoBehaviour
{
    public GameObject TargetObject ;
    public GameObject TargetObject2; 
	public static Color32 SelectedColor = Color.white;
	
	private GameObject colorpickerPanel;
	private List<GameObject> selectableObjects;
	
	// Use this for initialization
	void Start ()
	{
		colorpickerPanel = transform.FindChild ("Color Picker Panel").gameObject;
		selectableObjects = new List<GameObject>();
		for(int i=0;i<colorpickerPanel.transform.childCount;i++){
			selectableObjects.Add(colorpickerPanel.transform.GetChild(i).gameObject);
		}
        // The tag lookup at Start replaces any TargetObject2 set in the inspector.
        TargetObject2 = GameObject.FindGameObjectWithTag("Ground");
	}
	
	public void SetTargetColor (){
		TargetObject.GetComponent<UISprite>().color = SelectedColor;
        // Renderer.material gives this renderer its own material instance, so other objects
        // sharing the material keep their colour.
        TargetObject2.GetComponent<Renderer>().material.color = SelectedColor;

	}
}
