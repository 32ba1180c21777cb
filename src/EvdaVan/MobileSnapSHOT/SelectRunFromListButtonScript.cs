/*
 * Builds a clickable list with one item per flight plan strip and shows or hides it when the
 * button is clicked. Start creates the items under ClippedPanel, labels each with its ids and
 * sizes them. It then lays them out with the grid. The list starts hidden.
 */
using EvdaVan.MobileSnapSHOT;


using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	public class SelectRunFromListButtonScript : SnapShotButtonScript {

        public GameObject ListItemPrefab;
        
        private bool isOpen;

        public GameObject ListPanel;
        public GameObject ClippedPanel;
        #region Unity fucntions

        private void Start()
        {
            SetupSnapShotButton();

            foreach (FlyPlanStrip strip in ConfigurationFilesLoader.FlyPlanLoader_Instance.strips)
            {

                GameObject go = Instantiate(ListItemPrefab) as GameObject;

                go.transform.parent = ClippedPanel.gameObject.transform;
                go.name = "Run Select Item";
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                // Collider and background are both 110 by 30, so the clickable area matches the
                // visible item. The label is 100 wide, shifted 50 to the left, and shrinks its
                // text to fit.
                go.GetComponent<BoxCollider>().size = new Vector3(110, 30, 0);

                go.transform.FindChild("Label").transform.localPosition = new Vector3(-50, 0, 0);
                go.transform.FindChild("Label").GetComponent<UILabel>().text = "id:" + strip.id + ",sId:" + strip.sectionId + ",lId:" + strip.legId + ",uId:" + strip.userId;
                go.transform.FindChild("Label").GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ShrinkContent;
                go.transform.FindChild("Label").GetComponent<UILabel>().width = 100;
                go.transform.FindChild("Label").GetComponent<UILabel>().height = 32;

                go.transform.FindChild("Background").GetComponent<UISprite>().width = 110;
                go.transform.FindChild("Background").GetComponent<UISprite>().height = 30;
            }

            // The panel moves up 113 while its clip range is centered at -113. These offsets
            // cancel, so the clipping window stays at the parent's origin while the content is
            // shifted.
            ClippedPanel.transform.localPosition = new Vector3(0, 113, 0);

            ClippedPanel.GetComponent<UIPanel>().clipRange = new Vector4(0, -113, ClippedPanel.GetComponent<UIPanel>().clipRange.z, ClippedPanel.GetComponent<UIPanel>().clipRange.w);

            ClippedPanel.GetComponent<UIGrid>().Reposition();


            ListPanel.SetActive(isOpen);
        }

        private void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("pick run");
            UpdateButton();

         
        }


        private void OnClick()
        {
    
            isOpen = !isOpen;

            ListPanel.SetActive(isOpen);

            
        }
        #endregion
	}
}
