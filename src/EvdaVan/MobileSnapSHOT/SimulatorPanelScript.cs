/*
 * Shows and hides this panel by activating its children and fading it with its TweenAlpha, and
 * keeps the separate simulator panel off outside demo mode.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class SimulatorPanelScript : MonoBehaviour
    {
        Transform panelTransform;
        public GameObject simulatorPanel;

        TweenAlpha _tweenAlpha;
	
        // Use this for initialization
        void Start()
        {
            panelTransform = transform;
            _tweenAlpha = GetComponent<TweenAlpha>();
        }
	
        // Update is called once per frame
        void Update()
        {
            NGUIPanelHelper.CheckPanelBounds(panelTransform);

            // Checked every frame, so the simulator panel cannot stay active while demo mode is
            // off.
            if (!ConfigurationFilesLoader.IsDemoMode && simulatorPanel.activeSelf)
                simulatorPanel.SetActive(false);
        }

        public void ShowSimulatorPanel()
        {
            panelTransform.ResetLocalPosition();
            NGUITools.SetActiveChildren(gameObject, true);
            _tweenAlpha.to = 1;
            // Restarting from the beginning replays the fade on each call.
            _tweenAlpha.ResetToBeginning();
            _tweenAlpha.PlayForward();
        }

        public void HideSimulatorPanel()
        {
            NGUITools.SetActiveChildren(gameObject, false);
            _tweenAlpha.to = 0;
            _tweenAlpha.ResetToBeginning();
            _tweenAlpha.PlayForward();
        }
    }
}
