using EvdaVan.MobileSnapSHOT;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Status entry that can be hidden in edit mode; only objects tagged NavStatusInfo or
    /// PhotoStatusInfo are set up.
    /// </summary>
    public class StatusButtonScript : MonoBehaviour
    {
        private const string StatusInfoButton = "Status Info Prefab";
        private const string NavStatusTag = "NavStatusInfo";
        private const string PhotoStatusTag = "PhotoStatusInfo";

        /// <summary>
        /// isEnabled means "currently updating" and isEdit means "currently in edit mode".
        /// </summary>
        private bool isEnabled;    // 현재 업데이트 중?
        private bool isEdit;        // 현재 편집중?
        private int id;     // 인스턴스 자신의 ID

        private static int idCounter;   // To trace Ids in Instances
        /// <summary>
        /// The global list of active buttons that have been disabled; nothing in this file creates
        /// it, so it stays null here.
        /// </summary>
        private static List<int> disabledList;  // 전역에서 관리하는 활성 버튼중에서 비활성된 인스턴스 목록

        // 컴포는트와 주요 게임 오브젝트 참조는 변경되지 않기 떄문에 캐슁
        private Transform _transform;
        private UIButton _button;
        private UISprite _highlight;
        private UISprite _background;
        private BoxCollider _collider;

        public UIToggle Toggle;
        private Transform _toggleTransform;
        private BoxCollider _uiToggleCollider;
        private float _toggleColliderSize;
        private UILabel _label;

        public bool IsEdit
        {
            get { return isEdit; }
        }

        public static List<int> DisabledList
        {
            get { return disabledList; }
        }

        private void Awake()
        {
            // We only configure status button who has Status tags
            if (gameObject.tag.Equals(NavStatusTag) || gameObject.tag.Equals(PhotoStatusTag))
            {
                _transform = transform;

                // Highlight Sprite for edit btn
                _highlight = gameObject.FindChildUISprite("Highlight");

                // Check Box Toggle UI Stuff
                Toggle = transform.FindChild("Status Toggle").GetComponent<UIToggle>();
                _toggleTransform = Toggle.transform;
                _uiToggleCollider = Toggle.gameObject.GetComponent<BoxCollider>();
                _toggleColliderSize = _uiToggleCollider.size.x;
                SetToggleCollider();

                // Background UI Stuff
                _background = gameObject.FindChildUISprite("Background");

                // Name(Label) UI Stuff
                _label = transform.FindChild("Name").GetComponent<UILabel>();

                // This object has box collider
                _collider = transform.GetComponent<BoxCollider>();
                _collider.enabled = false;
            }
        }

        private void Start()
        {
            // IDs are given out in the order Start runs and are never reused.
            id = idCounter++;

            _button = GetComponent<UIButton>();
        }

        public void SetCollider(bool enable)
        {
            _collider.enabled = enable;
        }

        private void SetToggleCollider()
        {
            float size = _toggleColliderSize;
            // Doubles the width of the tap area and shifts it inward by half a size, toward the
            // screen centre for each side.
            _uiToggleCollider.size = new Vector3(size * 2, size, 0);

            if (gameObject.tag.Equals(NavStatusTag))
                _uiToggleCollider.center = new Vector3(-size * .5f, 0, 0);
            else if (gameObject.tag.Equals(PhotoStatusTag))
                _uiToggleCollider.center = new Vector3(size * .5f, 0, 0);
        }

        /// <summary>
        ///     This activates the scripts checkbox aka "edit mode" so tap on it to
        ///     turn it off or delete
        /// </summary>   
        public void ToggleEditMode()
        {
            if (Toggle != null)
            {
                SetToggleCollider();

                // Start a ritual to invert the boolean (awkward...)
                isEdit = !isEdit;
                if (!isEdit)    // When status buttons go back to normal mode
                {
                    // On leaving edit mode the checkbox choice is saved before the value is
                    // reloaded from the entry below.
                    DisplayStatusEntry.SetDisplayStatusEntryVisible(_label.text, Toggle.value);
                }

                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(Toggle.gameObject, isEdit);

                Toggle.value = DisplayStatusEntry.FindDisplayStatusEntry(_label.text).isVisible;

                // The checkbox is mirrored onto the inner side, so right-side panels put it on the
                // left and left-side panels on the right.
                if (_transform.parent.localPosition.x >= 0)
                {
                    if (_toggleTransform.localPosition.x >= 0)
                        _toggleTransform.localPosition =
                            new Vector3(-_toggleTransform.localPosition.x, _toggleTransform.localPosition.y,
                                _toggleTransform.localPosition.z);
                }
                else // _transform.parent.localPosition.x < 0
                {
                    if (_toggleTransform.localPosition.x < 0)
                        _toggleTransform.localPosition = new Vector3(Math.Abs(_toggleTransform.localPosition.x),
                            _toggleTransform.localPosition.y, _toggleTransform.localPosition.z);
                }

                if (!isEdit)    // When status buttons go back to normal mode
                {
                    TurnOffEditMode();
                }
            }
        }

        public void TurnOffEditMode()
        {
            if (Toggle != null)
            {
                // Manually turn off the script's edit mode "checkbox"
                isEdit = false;
                NGUITools.SetActive(Toggle.gameObject, isEdit);

                // now im going to reenable/disable itself based on the result of the above edit
                // if checkbox unchecked when going back to normal mode 
                if (!Toggle.value)
                {
                    // An unchecked entry disables itself; edit mode reactivates it through
                    // NGUITools.SetActive.
                    NGUITools.SetActive(gameObject, false);
                }
            }
        }

        /// <summary>
        /// Looks to see if the highlight child component exists, updates its sorting layer based on the buttons depth.
        /// </summary>
        /// <param name="enable"> Whether or not to enable the highlighter </param>
        public void EnableHighlight(bool enable)
        {
            if (_highlight != null)
            {
                NGUITools.SetActive(_highlight.gameObject, enable);
                // Drawn one depth level below the background.
                _highlight.depth = _background.depth - 1;
            }
        }
    }
}
