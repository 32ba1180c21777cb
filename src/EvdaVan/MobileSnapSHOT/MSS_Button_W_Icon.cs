using UnityEngine;
using System.Collections;

namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// A themed button with an icon: the icon twin of MSS_Button_W_Label.
	/// </summary>
	[RequireComponent(typeof(UISprite))]
	[RequireComponent(typeof(UIButton))]
	[RequireComponent(typeof(BoxCollider))]
	public class MSS_Button_W_Icon : MSS_Widget {
		public Color ButtonColor;
		public Color IconColor;
		public UISprite Icon;

		void Awake () {
			InitWidget();

			_background = gameObject.GetComponent<UISprite>();
			_button = gameObject.GetComponent<UIButton> ();
			_icon = Icon;
		}

		void Start () {
			StartCoroutine (UpdateCoroutine ());
		}

		/// <summary>
		/// Reapplies the button and icon colours every frame, so changes to ButtonColor, IconColor,
		/// the override flags or the shared colour settings take effect without events.
		/// </summary>
		IEnumerator UpdateCoroutine(){
			while (true) {
				UpdateButtonColor (ButtonColor);
				UpdateIconColor (IconColor);
				yield return null;
			}
		}
	}
}
