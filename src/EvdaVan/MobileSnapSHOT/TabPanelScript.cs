using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class TabPanelScript : MonoBehaviour
    {
        /// <summary>
        /// The off screen offset only shows the amount the panel will move.
        /// This panel will stick out a tab to trigger the panel..
        /// </summary>
        public Vector3 OffScreenOffset;

        /// <summary>
        /// The on screen offset is the amount the panel will move from its start position.
        /// </summary>
        public Vector3 OnScreenOffset;
        private Vector3 prevOffScreenOffset;
        private Vector3 prevOnScreenOffset;

        public bool HasFadeTarget;
        public GameObject FadeTarget;

        private bool isExpanded;
        private UIAnchor _anchor;
        private TweenPosition _tweenPos;
        private TweenAlpha _tweenAlpha;
        private Vector3 offscreenPos;
        private Vector3 onscreenPos;

        public bool IsTweenPosition = true;

        public bool IsExpanded
        {
            get { return isExpanded; }
        }

        // Use this for initialization
        void Start()
        {
            _anchor = GetComponent<UIAnchor>();
            // Both positions are fixed from the scene position at Start, so the offsets are
            // relative to where the panel sits when the scene loads; moving the panel later does
            // not update them.
            offscreenPos = transform.localPosition + OffScreenOffset;
            onscreenPos = transform.localPosition + OnScreenOffset;

            if (IsTweenPosition)
            {
                _tweenPos = GetComponent<TweenPosition>();
                // The tween is disabled so it does not play on load; it is set to run from the
                // off-screen to the on-screen position.
                _tweenPos.enabled = false;
                _tweenPos.from = offscreenPos;
                _tweenPos.to = onscreenPos;
                prevOnScreenOffset = OnScreenOffset;
            }

            if (HasFadeTarget)
            {
                _tweenAlpha = FadeTarget.GetComponent<TweenAlpha>();
                _tweenAlpha.enabled = false;
            }
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// This only flips the flag; nothing in this class moves the panel or fades the target when
        /// it changes.
        /// </summary>
        public void ToggleExpandPanel()
        {
            isExpanded = !isExpanded;
        }
    }
}
