/*
 * Toggles adjust-line mode for the "cursors" toolbar button. OnClick flips
 * SnapShotInteraction.IsAdjustLine and switches the sub-flight-plan adjust colliders and endpoint
 * adjustment to match. LateUpdate then enforces the mode every frame: it stays on only while
 * neither run selection nor a started run is active. Otherwise LateUpdate clears the flag,
 * disables the adjust colliders and turns the button off. Two coroutines share secondsWaited as a
 * countdown after adjust mode is switched off.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// toolbar cursors
    /// </summary>
    public class AdjustLineButtonScript : SnapShotButtonScript
    {
        /// <summary>
        /// Static, so it is shared by every instance; this class only ever sets it to false.
        /// </summary>
        public static bool isAdjustLineExec = false;
        /// <summary>
        /// The counter shared by both coroutines. WaitSeconds moves it 0 to 1 to 2 and then back to
        /// 0, and ForceUpdatePhotoRenderers stops once it reads 2.
        /// </summary>
        int secondsWaited = 0;

        void Start()
        {
            SetupSnapShotButton();
        }

        void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("cursors");

            UpdateButton();
        }

        void LateUpdate()
        {
            // Adjust mode survives only while IsAdjustLine is set, no run is being selected and no
            // run has started; any other case turns it off below.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine && !RunSelectButtonScript.Instance.IsRunSelection && !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                TurnOnButton();

                FlightPlanPhotoPosition fpp = ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.LegPhotos.FirstOrDefault();
                // Only the first leg photo is checked. FirstOrDefault returns null on an empty
                // list, so fpp is checked before its collider is read.
                if (fpp != null && fpp.colliderBox != null && !fpp.colliderBox.enabled)
                {
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableSubFlightPlanAdjustColliders(true);
                }
            }
            else
            {
                // Colliders are disabled only on the frame the flag goes from on to off, not on
                // every frame while the mode stays off.
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
                {
                    ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine = false;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableSubFlightPlanAdjustColliders(false);
                }

                isAdjustLineExec = false;

                TurnOffOButton();
            }

            // Icon and collider follow the toolbar entry's shown flag; without a "cursors" entry
            // they are left as they are.
            if (toolbarButton != null)
            {
                EnableButtonIcon(toolbarButton.shown);
                boxCollider.enabled = toolbarButton.shown;
            }
        }
        /// <summary>
        /// Polls once per frame. It starts WaitSeconds only when the counter is 0 and adjust mode
        /// is off, then exits once the counter reaches 2.
        /// </summary>
        IEnumerator ForceUpdatePhotoRenderers()
        {
            while (true)
            {
                if (secondsWaited == 2)
                {
                    break;
                }
                if (secondsWaited == 0 && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine == false)
                {
                    StartCoroutine(WaitSeconds());
                }
                yield return null;
            }
        }
        /// <summary>
        /// Trace: the counter goes 0 to 1, then after one second to 2, then after another second it
        /// reads 2, is reset to 0 and the loop ends. The poller sees the 2 during that second wait.
        /// </summary>
        IEnumerator WaitSeconds()
        {
            while(true)
            {
                secondsWaited ++;  //increments
                yield return new WaitForSeconds(1);

                if (secondsWaited == 2f)
                {
                    secondsWaited = 0;
                    break;
                }
            }
        }

        void OnClick()
        {
            ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine = !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine;
            
            //if trigger off is clicked, manually enable the photo renderers
            if (ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count < ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
            {
                StartCoroutine(ForceUpdatePhotoRenderers());
            }

            // When turning off with fewer photos than plannedPhotoMAX, a second
            // ForceUpdatePhotoRenderers starts beside the first, and both poll the same counter.
            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
            {
                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count < ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
                {
                    StartCoroutine(ForceUpdatePhotoRenderers());
                }
                ConfigurationFilesLoader.SnapShotInteraction_Instance.DisableSelectedEndPointFootprint();
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableSubFlightPlanAdjustColliders(false);
                // Strip colliders are enabled on both branches; only the adjust colliders depend
                // on the new mode.
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripColliders(true);
            }
            else
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableSubFlightPlanAdjustColliders(true);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripColliders(true);
            }

            // Endpoint adjustment follows the flag value set at the top of this click.
            ConfigurationFilesLoader.SnapShotInteraction_Instance.EnableAdjustEndPoints(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine);
        }
    }
}
