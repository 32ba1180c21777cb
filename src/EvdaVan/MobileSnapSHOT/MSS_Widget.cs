/*
 * Base component for the MSS widgets. It caches its GameObject, Transform and UIWidget, toggles
 * activity, and applies text and colors to the button, label and icon references that subclasses
 * assign. Each color helper chooses between a value from
 * ConfigurationFilesLoader.SnapShotButtonPanel_Instance and a caller-supplied color, depending on
 * the matching override flag. InitWidget must run before EnableWidget or DisableWidget, which act
 * on the cached _go.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	public class MSS_Widget : MonoBehaviour
	{
		protected GameObject 	_go;
		protected Transform 	_transform;
		protected UIWidget 		_widget;

		protected UISprite		_background;
		protected UIButton		_button;
		protected UILabel		_label;
		protected UISprite		_icon;

		/// <summary>
		/// When false, the matching Update*Color method takes its color from the shared
		/// configuration instance; when true, from its argument.
		/// </summary>
		public bool IsOverideDefaultColor;
		public bool IsOverideLabelColor;
		public bool IsOverideIconColor;

		public Transform 		Parent;
		protected UIWidget		_parentWidget;

		public UIWidget ParentWidget{ get{return _parentWidget;}}
			
		public void InitWidget(){
			_go 			= gameObject;
			_transform 		= transform;

			_widget 		= gameObject.GetComponent<UIWidget>();
		}
		
		public void EnableWidget(){
			_go.SetActive(true);
		}
		
		public void DisableWidget(){
			_go.SetActive(false);
		}
		
		protected void DisableParentWidget(){
			Parent.gameObject.SetActive(false);
		}

		protected void UpdateButtonColor(Color overrideColor){
			// The hover color follows configuration regardless of the override flags. The
			// comparison skips the assignment when the value is unchanged.
			if(_button.hover != ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OnButtonColor){
				_button.hover = ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OnButtonColor;  
			}
			
			if(!IsOverideDefaultColor){
				_button.defaultColor = ConfigurationFilesLoader.SnapShotButtonPanel_Instance.PrimaryButtonColor;  
			}else{
				_button.defaultColor = overrideColor;
			}
		}
		
		protected void UpdateLabeText(string text){
			// Assigning only on change makes it cheap to call this every frame.
			if(_label.text != text){
				_label.text = text;
			}
		}

		protected void UpdateLabelColor(Color overrideColor){
			if(!IsOverideLabelColor){
				_label.color = ConfigurationFilesLoader.SnapShotButtonPanel_Instance.LabelColor;
			}else{
				_label.color = overrideColor;
			}
		}

		protected void UpdateIconColor(Color overrideColor){
			if(!IsOverideIconColor){
				_icon.color = ConfigurationFilesLoader.SnapShotButtonPanel_Instance.IconColor;
			}else{
				_icon.color = overrideColor;
			}
		}
	}
}
