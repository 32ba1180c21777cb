/*
 * A button widget. Awake caches its sprite, button and assigned label, then a coroutine pushes
 * LabelText and LabelColor into the label every frame through MSS_Widget's helpers, so inspector
 * edits show at once.
 */
using UnityEngine;
using System.Collections;

namespace EvdaVan.MobileSnapSHOT
{
	[RequireComponent(typeof(UISprite))]
	[RequireComponent(typeof(UIButton))]
	[RequireComponent(typeof(BoxCollider))]
	public class MSS_Button_W_Label : MSS_Widget {
		public string LabelText = "Button w/Label";
		public Color ButtonColor;
		public Color LabelColor = Color.black;
		public UILabel Label;
		
		void Awake () {
			InitButtonWithLabel ();
		}

		public void InitButtonWithLabel(){
			InitWidget();
			
			_background = gameObject.GetComponent<UISprite>();
			_button = gameObject.GetComponent<UIButton> ();
			// Label must be assigned in the inspector before Awake runs.
			_label = Label.GetComponent<UILabel>();
		}
		
		void Start () {
			StartCoroutine (UpdateCoroutine ());
		}
		
		void Update () {
		}

		IEnumerator UpdateCoroutine(){
			while (true) {
				UpdateLabeText (LabelText);
				// LabelColor is used only when IsOverideLabelColor is set; otherwise the
				// configured label color is applied.
				UpdateLabelColor (LabelColor);
				yield return null;
			}
		}
	}
}
