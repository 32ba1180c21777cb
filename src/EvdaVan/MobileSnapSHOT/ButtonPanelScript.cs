using UnityEngine;

namespace EvdaVan.MobileSnapSHOT{
public class ButtonPanelScript : MonoBehaviour {
private UIGrid _grid;
private int _childCount;

	// Use this for initialization
	void Start () {
		_grid = GetComponent<UIGrid>();
		_childCount = transform.childCount;
	}
	
	// Update is called once per frame
	void Update () {
		float width = Screen.width - _grid.cellWidth;
		float minwidth = _grid.maxPerLine * _grid.cellWidth;

		// Drops one button per row when a full row of cells no longer fits across the screen.
		if(Screen.width < minwidth){
			_grid.maxPerLine -= 1;
			_grid.enabled = true;
		}
		// Adds one button per row when the screen is wider than a full row plus one more cell.
		if(width > minwidth){
			_grid.maxPerLine += 1;
			_grid.enabled = true;
		}
	}

	void SetButtonSize(){
	}
}
}
