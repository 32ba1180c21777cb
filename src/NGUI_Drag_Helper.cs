/*
 * Configures an NGUI UIDragObject. InitDragObject stores it and turns off drag effects, and it
 * must precede InitDragObjectTarget, which sets what is moved. UpdateDragHelper copies
 * IsKeepVisible into restrictWithinPanel each frame.
 */
using UnityEngine;
using System.Collections;

public class NGUI_Drag_Helper : MonoBehaviour {
	private UIDragObject _dragObject;
	
	public bool CanDrag;
	public bool IsKeepVisible;
	private bool _prevDrag;
	
	public void InitDragObject(UIDragObject dragObject){
		_dragObject = dragObject;
		_dragObject.dragEffect = UIDragObject.DragEffect.None;
	}
	
	public void InitDragObjectTarget(Transform target){
		_dragObject.target = target;
	}
	
	IEnumerator UpdateDragHelper(){
		while (true) {
			_dragObject.restrictWithinPanel = IsKeepVisible;
			yield return null;
		}
	}
}
