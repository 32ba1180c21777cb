/*
 * A panel widget. In Awake it calls InitWidget, then applies PanelColor to its sprite and
 * TitleText and TitleColor to the assigned Title label, once only.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	[RequireComponent(typeof(UISprite))]
	public class MSS_Panel : MSS_Widget {
		private UISprite _sprite;

		public Color PanelColor = Color.white;
		public string TitleText = "Title";
		public Color TitleColor = Color.black;

		public UILabel Title;

		void Awake () {
			InitWidget();

			_sprite = gameObject.GetComponent<UISprite>();
			_sprite.color = PanelColor;
			Title.text = TitleText;
			Title.color = TitleColor;
		}
		
		void Start () {
			
		}
		
		void Update () {
		}
	}
}
