/*
 * Every instance of these tool buttons acts on the "Tools Tab Panel" object found at Start, using
 * its TabPanelScript and ToolPanelScript. ButtonType selects what a click does. A tab button
 * toggles the panel's expansion, then resets or hides the tool panel to match. A strip button
 * toggles expansion and the search-line panel. A strip-list button passes its own label to
 * SelectStripClick.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class ToolButtonScript : MonoBehaviour
    {
        public enum types
        {
            TOOL_TAB_BUTTON,
            SELECT_STRIP_BUTTON,
            SELECT_STRIP_LIST_BUTTON
        }

        public types ButtonType;
        private GameObject _toolsPanelObject;
        private TabPanelScript _tabPanel;
        private ToolPanelScript _toolPanel;

        // Use this for initialization
        private void Start()
        {
            // This is looked up by name once; the object must exist when the button starts, or the
            // GetComponent calls below throw.
            _toolsPanelObject = GameObject.Find("Tools Tab Panel");
            _tabPanel = _toolsPanelObject.GetComponent<TabPanelScript>();
            _toolPanel = _toolsPanelObject.GetComponent<ToolPanelScript>();

            switch (ButtonType)
            {
                case types.TOOL_TAB_BUTTON:
                    break;
                case types.SELECT_STRIP_BUTTON:
                    break;
                case types.SELECT_STRIP_LIST_BUTTON:
                    break;
            }
        }

        // Update is called once per frame
        private void Update()
        {
        }

        private void OnClick()
        {
            switch (ButtonType)
            {
                case types.TOOL_TAB_BUTTON:
                    _tabPanel.ToggleExpandPanel();
                    // IsExpanded is read after the toggle, so expanding resets the tool panel and
                    // collapsing hides it.
                    if (_tabPanel.IsExpanded)
                    {
                        _toolPanel.ResetToolTabPanel();
                    }
                    else
                    {
                        _toolPanel.HideToolTabPanel();
                    }
                    break;
                case types.SELECT_STRIP_BUTTON:
                    // IsExpanded is not checked here, so the two panels toggle independently of
                    // each other.
                    _tabPanel.ToggleExpandPanel();
                    _toolPanel.ToggleSearchLinePanel();
                    break;
                case types.SELECT_STRIP_LIST_BUTTON:
                    _toolPanel.SelectStripClick(gameObject.GetUILabelComponent());
                    break;
            }
        }
    }
}
