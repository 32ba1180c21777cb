/*
 * Builds and drives a stack of navigation status rows. At start it clones the row prefab once for
 * each status entry whose panel name contains "Navigation". On the first Update it builds a
 * name-to-label map, and from then on it copies the latest entry values into the rows' value
 * labels every frame. Scale, position and options-panel scale go through clamped setters that
 * recompute the panel's x from its width. Edit mode, highlights and collider states are pushed to
 * every StatusButtonScript gathered with that map, and each edit-mode change flags the panel
 * collider to be resized on the next Update; grouping changes are picked up in LateUpdate and
 * switch the panel's clipping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class NavigationPanelScript : MonoBehaviour
    {
        public GameObject StatusInfoPrefab;
        public bool isGrouped = true;
        public StatusPanelScript StatusPanelScript;
        public GameObject NavigationPanelOptions;
        public float NavigationPanelScale;
        public float NavigationPanelOptionsScale;
        public UISprite Highlight;
        float defaultXPos;
        float defaultYPos;
        public bool isEdit = false;
        bool prevGrouped;
        public float PanelWidth;
        float _panelScaleMin = 1.0f;
        float _panelScaleMax = 2.0f;
        float _optionsPanelScaleMin = 0.25f;
        float _optionsPanelScaleMax = 3.0f;
        /// <summary>
        /// Keyed by each row's Name label text; filled once, lazily, in UpdateNavigationInfoPanels,
        /// together with _statusbuttonList.
        /// </summary>
        Dictionary<string, UILabel> panelEntries = new Dictionary<string, UILabel>();
        List<StatusButtonScript> _statusbuttonList = new List<StatusButtonScript>();
        /// <summary>
        /// Active objects tagged "NavStatusInfo"; its length sets the collider height.
        /// </summary>
        GameObject[] StatusInfoList;
        Transform _transform;
        BoxCollider _collider;
        UIGrid _grid;
        UIPanel _panel;
        UIDragObject _dragObject;
        /// <summary>
        /// Set whenever edit mode changes; the next Update resizes the collider once and clears it.
        /// </summary>
        bool _isUpdateColliderSize = true;
        /// <summary>
        /// Depth saved at Start so EnableHighlights(false) can restore it after raising the panel.
        /// </summary>
        int panelDepth;

        // Use this for initialization
        void Start()
        {
            _transform = transform;
            _collider = _transform.GetComponent<BoxCollider>();
            _collider.enabled = true;
            _grid = GetComponent<UIGrid>();
            // With a 40-pixel background the cell height is 39, so adjacent rows overlap by one
            // pixel.
            _grid.cellHeight = StatusInfoPrefab.FindChildUISprite("Background").height - 1; //-1 to remove any gaps in panel highlighting.
            _dragObject = _transform.GetComponent<UIDragObject>();
            _dragObject.enabled = false;

            // The grid must already be fetched here, because ResetPanelPosition repositions it
            // after the rows are cloned.
            ResetAlleNavigationPanel();
            ResetPanelPosition();

            _panel = GetComponent<UIPanel>();
            // The clip rectangle is screen-sized and centred at the negated local position; at
            // localPosition (460, 100) its centre is (-460, -100).
            _panel.clipRange = new Vector4(_transform.localPosition.x * -1, _transform.localPosition.y * -1, Screen.width, Screen.height);
            _panel.clipSoftness = Vector2.one;
            panelDepth = _panel.depth;
            // Starts with the options panel hidden and edit mode off; _statusbuttonList is still
            // empty at this point, so only the grid is relaid.
            HidePanel();
        }

        // Update is called once per frame
        void Update()
        {
            UpdateNavigationInfoPanels();
            
            NGUIPanelHelper.CheckPanelBounds(_transform);
            NGUIPanelHelper.CheckPanelBounds(NavigationPanelOptions.transform);
        }

        void LateUpdate()
        {
            // prevGrouped starts false and isGrouped starts true, so GroupPanel also runs on the
            // first frame.
            if (prevGrouped != isGrouped)
                GroupPanel();

            prevGrouped = isGrouped;
        }

        void UpdateNavigationInfoPanels()
        {	
            // Scale is reapplied every frame, so a changed NavigationPanelScale shows up even
            // without a setter call.
            _transform.localScale = new Vector3(NavigationPanelScale, NavigationPanelScale, NavigationPanelScale);
			
            // The map is built only while empty. Every child row is scanned for each entry, and a
            // row is added when that entry's panel name contains "Navigation" and the row's Name
            // text is not already a key, so each row appears once. If nothing is added, the scan
            // repeats on the next frame.
            if (panelEntries.Count == 0)
            {
                foreach (DisplayStatusEntry _entry in GlobalVariables.displayStatusEntries)
                {
                    for (int i = 0; i < _transform.childCount; i++)
                    {
                        Transform document = _transform.GetChild(i);					
                        string name = document.FindChild("Name").GetComponent<UILabel>().text;
						
                        if (_entry.panelName.Contains("Navigation") && !panelEntries.ContainsKey(name))
                        {
                            panelEntries.Add(name, document.FindChild("Value").GetComponent<UILabel>());
                            _statusbuttonList.Add(document.GetComponent<StatusButtonScript>());
                        }
                    }
                }
            }
		
            // Entries whose entryName matches no row key are skipped.
            foreach (DisplayStatusEntry _entry in GlobalVariables.displayStatusEntries)
            {
                UILabel entry;
                if (panelEntries.TryGetValue(_entry.entryName, out entry))
                    entry.text = _entry.entryValue;	
            }

            if (_isUpdateColliderSize)
            {
                UpdateColliderSize();
                _isUpdateColliderSize = false;
            }
        }
		
       /// <summary>
       /// Applied to every collected status button; only the edit-mode methods call this.
       /// </summary>
       void UpdateStatusButtonColliders(bool enable)
        {
            for (int i = 0; i < _statusbuttonList.Count; i++)
                _statusbuttonList[i].SetCollider(enable);
        }
		
        public void ResetPanelPosition()
        {
            // Half the prefab collider width times scale: with a width of 240 and scale 1.5 this
            // is 180, and on a 1280-wide screen defaultXPos is 640 - 180 = 460.
            PanelWidth = StatusInfoPrefab.GetComponent<BoxCollider>().size.x * 0.5f * NavigationPanelScale;
            defaultXPos = Screen.width * 0.5f - PanelWidth;
            // The y position is twice the top button size minus 18.
            defaultYPos = SnapShotStaticPanelScript.TopButtonRectSize * 2 - 18;

            _transform.localPosition = new Vector3(defaultXPos, defaultYPos, 0);
            _grid.Reposition();
        }

        public void ChangePanelSize(float amount)
        {
            // Clamped to 1..2, so a scale of 1.8 plus 0.5 becomes 2; x is then recomputed from the
            // new width while y is kept.
            NavigationPanelScale += amount;
            NavigationPanelScale = Mathf.Clamp(NavigationPanelScale, _panelScaleMin, _panelScaleMax);
            PanelWidth = StatusInfoPrefab.GetComponent<BoxCollider>().size.x * 0.5f * NavigationPanelScale;

            _transform.localPosition = new Vector3(Screen.width * 0.5f - PanelWidth, gameObject.transform.localPosition.y, 0);
            _grid.Reposition();
        }
		
        public void SetPanelPosition(Vector3 position)
        {
            // Takes the position as given, with no clamping, and relays the grid.
            _transform.localPosition = position;
            _grid.Reposition();
        }
	
        public void SetPanelScale(float scale)
        {
            // Same clamping and x recomputation as ChangePanelSize, but with an absolute scale
            // instead of a delta.
            NavigationPanelScale = scale;
            NavigationPanelScale = Mathf.Clamp(NavigationPanelScale, _panelScaleMin, _panelScaleMax);
            PanelWidth = StatusInfoPrefab.GetComponent<BoxCollider>().size.x * 0.5f * NavigationPanelScale;

            _transform.localPosition = new Vector3(Screen.width * 0.5f - PanelWidth, gameObject.transform.localPosition.y, 0);
            _grid.Reposition();
        }

        public void SetPanelOptionsScale(float scale)
        {
            NavigationPanelOptionsScale = scale;
            // Clamped to 0.25..3, then applied uniformly to the options panel.
            NavigationPanelOptionsScale = Mathf.Clamp(NavigationPanelOptionsScale, _optionsPanelScaleMin, _optionsPanelScaleMax);

            NavigationPanelOptions.transform.localScale = Vector3.one * NavigationPanelOptionsScale;
        }

        void UpdateColliderSize()
        {
            // Height is rows times cell height, for example 5 rows of 39 give 195; the 240 width
            // and the -200 centre offset are fixed.
            _collider.size = (new Vector2(240f, StatusInfoList.Length * _grid.cellHeight));	      
            _collider.center = new Vector3(0, -200f, 0);
        }

        void ResetAlleNavigationPanel()
        {
            foreach (DisplayStatusEntry _entry in GlobalVariables.displayStatusEntries)
            {
                if (_entry.panelName.Contains("Navigation"))
                {
                    // Each row is cloned at the panel's pose, then parented and reset to unit
                    // scale so it takes on the panel's own scale.
                    GameObject _infoPanel = GameObject.Instantiate(StatusInfoPrefab, _transform.position, _transform.rotation) as GameObject;
                
                    _infoPanel.transform.parent = _transform;
                    _infoPanel.name = "Navigation Status Info";
                    _infoPanel.transform.localScale = Vector3.one;
					
                    _infoPanel.transform.FindChild("Background").GetComponent<UISprite>().color = _entry.backgroundColor;
                    // All four button states get the background colour, so the row keeps its
                    // colour on hover, press and disable.
                    _infoPanel.SetUIButtonNormalColor(_entry.backgroundColor);
                    _infoPanel.SetUIButtonHoverlColor(_entry.backgroundColor);
                    _infoPanel.SetUIButtonPressedColor(_entry.backgroundColor);
                    _infoPanel.SetUIButtonDisabledColor(_entry.backgroundColor);
					
                    _infoPanel.transform.FindChild("Name").GetComponent<UILabel>().text = _entry.entryName;	
                    _infoPanel.transform.FindChild("Name").GetComponent<UILabel>().color = _entry.color;
					
                    _infoPanel.transform.FindChild("Value").GetComponent<UILabel>().text = _entry.entryValue;	
                    _infoPanel.transform.FindChild("Value").GetComponent<UILabel>().color = _entry.color;

                    // Rows for hidden entries are created inactive, which keeps them out of the
                    // tag search below.
                    _infoPanel.SetActive(_entry.isVisible);

                    Vector3 toggleDefPos = _infoPanel.transform.FindChild("Status Toggle").transform.position;
                    // Mirrors the toggle by negating its world x position.
                    _infoPanel.transform.FindChild("Status Toggle").transform.position = new Vector3(toggleDefPos.x * -1, toggleDefPos.y, toggleDefPos.z);
                }
            }

            // Only active tagged objects are returned; SetActiveList reruns this same search.
            StatusInfoList = GameObject.FindGameObjectsWithTag("NavStatusInfo");
        }
		
        /// <summary>
        /// Grouped: the grid is relaid and clipping is turned off. Ungrouped: soft clipping is set
        /// with a screen-sized rectangle centred at the negated local position.
        /// </summary>
        void GroupPanel()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject _obj = transform.GetChild(i).gameObject;
                if (isGrouped)
                    _grid.Reposition();
            }

            if (!isGrouped)
            {
                _panel.clipping = UIDrawCall.Clipping.SoftClip;
                _panel.clipRange = new Vector4(gameObject.transform.localPosition.x *-1, gameObject.transform.localPosition.y *-1, Screen.width, Screen.height);
                _panel.clipSoftness = Vector2.one;
            }
            else
            {
                _panel.clipping = UIDrawCall.Clipping.None;
            }
        }

        public void ResetPanel()
        {
            // Brings the options panel back to its local origin, shows it and enables its
            // collider, resets the configuration button label, and ends edit mode.
            NavigationPanelOptions.transform.localPosition = Vector3.zero;
            NGUITools.SetActive(NavigationPanelOptions, true);
            NavigationPanelOptions.GetComponent<BoxCollider>().enabled = true;
            GameObject.Find("Navigation Configuration Button").transform.FindChild("Label").GetComponent<UILabel>().text = "Configuration";
            TurnOffEditMode();
        }

        public void HidePanel()
        {
            // Moves the options panel out to x 2000, deactivates it and disables its collider,
            // then ends edit mode.
            NavigationPanelOptions.transform.localPosition = new Vector3(2000, 0, 0);
            NGUITools.SetActive(NavigationPanelOptions, false);
            NavigationPanelOptions.GetComponent<BoxCollider>().enabled = false;
            TurnOffEditMode();
        }
		
        public void SetActiveList()
        {
            // Reruns the tag search so UpdateColliderSize counts the rows active now; the resize
            // itself waits for _isUpdateColliderSize.
            StatusInfoList = GameObject.FindGameObjectsWithTag("NavStatusInfo");
        }	
		
        public void EnableHighlights(bool enable)
        {
            // Raises the panel to the status panel's TopDepth so it draws above it.
            if (enable)
                _panel.depth = ConfigurationFilesLoader.StatusPanel_Instance.TopDepth;
            else
            {
                // Disabling restores the depth saved at Start and also ends edit mode.
                _panel.depth = panelDepth;
                TurnOffEditMode();
            }

            for (int i = 0; i < _statusbuttonList.Count; i++)
                _statusbuttonList[i].EnableHighlight(enable);
        }

        public void SetDraggable(bool enable)
        {
            // Dragging is off from Start until enabled here.
            _dragObject.enabled = enable;
        }

        public void ToggleEditMode()
        {
            // Flips the panel flag and toggles each button; highlights and colliders then follow
            // the new flag, and the collider is resized on the next Update.
            isEdit = !isEdit;

            for (int i = 0; i < _statusbuttonList.Count; i++)
            {
                _statusbuttonList[i].ToggleEditMode();
                _statusbuttonList[i].EnableHighlight(isEdit);
            }

            UpdateStatusButtonColliders(isEdit);
            _isUpdateColliderSize = true;
            _grid.Reposition();
        }

        public void TurnOffEditMode()
        {
            // Forces edit mode off on the panel and on every button, clearing their highlights and
            // colliders.
            isEdit = false;

            for (int i = 0; i < _statusbuttonList.Count; i++)
            {
                _statusbuttonList[i].TurnOffEditMode();
                _statusbuttonList[i].EnableHighlight(false);
            }

            UpdateStatusButtonColliders(false);
            _isUpdateColliderSize = true;
            _grid.Reposition();
        }
    }
}
