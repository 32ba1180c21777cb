/*
 * MonoBehaviour with empty Start, Update and OnClick handlers; it does nothing.
 */
using EvdaVan.MobileSnapSHOT;
using UnityEngine;

public class TestButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        
	    
	}

    void Update()
    {

    }
	
	void OnClick()
	{
        
	}
	
}
