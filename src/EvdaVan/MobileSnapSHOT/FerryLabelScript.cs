/*
 * Links a 2D label to the ferry plan whose display name matches the label's text, and highlights
 * that plan when the label is clicked. Start caches the shared ferry plan loader and the label's
 * starting color. Update keeps searching for the matching plan until one is found. A click colors
 * this label and its plan border: red for the current plan, magenta for any other. It then marks
 * the plan selected in the loader, returns every other plan to its normal look and asks the loader
 * to update pins.
 */
using UnityEngine;


namespace EvdaVan.MobileSnapSHOT
{
    public class FerryLabelScript : MonoBehaviour 
    {
        #region private fields
        private FerryPlanLoader _ferryPlanLoader;
        private CameraControllerScript _cameraController;
        private Color _normalColor;

        private FerryPlan _ferryPlan;
        #endregion

        #region getters/setters
        public FerryPlan FPlan { get { return _ferryPlan; } }
        #endregion

        #region unity functions
	    private void Start () 
        {
            _ferryPlanLoader = ConfigurationFilesLoader.FerryPlanLoader_Instance;
            _cameraController =  ConfigurationFilesLoader.CameraController_Instance;

            // The starting label color is kept so SetNormalColor can restore it after a highlight.
            _normalColor = gameObject.GetUILabelComponent().color;
	    }
	
	    private void Update () 
        {
            // The plan is looked up lazily each frame until found, because the plans may not be
            // loaded yet when Start runs. Until a match exists, OnClick does nothing.
            if(_ferryPlan == null)
                SetFerryPlan();

        }
        #endregion

        #region button outputs

        private void OnClick()
        {
            if (_ferryPlan == null)
                return;

            if(_ferryPlan.isCurrent == true)
                SetCurrentColor();
            else
                SetToggleColor();


            // Other plans are found by comparing fpIndex rather than references. Each is returned
            // to its normal label color and normal 3D pin, so only the clicked plan stays
            // highlighted.
            for (int i=0; i < _ferryPlanLoader.parent2DLabels.GetChildCount(); i++ )
            {
                if (_ferryPlan.fpIndex != _ferryPlanLoader.Plans[i].fpIndex)
                {
                    _ferryPlanLoader.Plans[i].FerryScript.SetNormalColor();

                    _ferryPlanLoader.Plans[i].SetNormal3DPin();
                }
            }

            _ferryPlanLoader.IsUpdatePins = true;
            
        }


        #endregion

        #region private fucntions
        private void SetFerryPlan()
        {
            // The first plan whose displayName equals the label text exactly (ordinal,
            // case-sensitive) wins. If none matches, _ferryPlan stays null and Update tries again
            // next frame.
            for (int i = 0; i < _ferryPlanLoader.Plans.Count; i++ )
            {
                string name = _ferryPlanLoader.Plans[i].displayName;
                string label2Dname = gameObject.GetUILabelComponent().text;

                if (label2Dname.Equals(name))
                {
                    _ferryPlan = _ferryPlanLoader.Plans[i];
                    break;
                }

            }
        }


        #endregion

        #region public functions

        public void SetNormalColor()
        {
            gameObject.SetUIComponentColor(ngui_types.LABEL, _normalColor);

            if (_ferryPlan != null)
                RenderFerryPlan(_ferryPlanLoader.BorderWidth, new Color(1,1,1,_ferryPlanLoader.Label2DAlpha) * Color.black, false);
            
        }

        public void SetToggleColor()
        {
            gameObject.SetUIComponentColor(ngui_types.LABEL, Color.black);

            if (_ferryPlan != null)
            {
                RenderFerryPlan(_ferryPlanLoader.BorderHighlightWidth, Color.magenta, true);
                _ferryPlanLoader.SetSelectedFerryPlan(_ferryPlan, Color.black);
                
                _ferryPlan.SetSelected3DPin();
            }
            
        }

        public void SetCurrentColor()
        {
            gameObject.SetUIComponentColor(ngui_types.LABEL, Color.red);
            if (_ferryPlan != null)
            {
                RenderFerryPlan(_ferryPlanLoader.BorderHighlightWidth, Color.red, true);

               
                _ferryPlanLoader.SetSelectedFerryPlan(_ferryPlan, Color.black);
                
                _ferryPlan.SetSelected3DPin();
            }
        }

        /// <summary>
        /// Width and color are applied before the border and plane are enabled or disabled, so a
        /// border being shown already has its new look.
        /// </summary>
        private void RenderFerryPlan(float borderWidth, Color borderColor, bool enable)
        {
            _ferryPlan.SetBorderWidth(borderWidth);
            _ferryPlan.SetBorderColor(borderColor);

            _ferryPlan.EnableBorder(enable);
            _ferryPlan.EnablePlane(enable);
        }


        #endregion
    }

}
