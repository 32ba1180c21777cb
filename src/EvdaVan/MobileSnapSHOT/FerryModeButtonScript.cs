/*
 * Drives the ferry mode toolbar button. While no run is started the button is shown and clickable;
 * during a run its icon and collider are switched off. The icon color shows the ferry plan
 * loader's ferry mode: DefaultColor when on, DisabledColor when off. A click flips the loader's
 * ferry mode and rescales the flight plan, unless demo mode is on or no ferry plan is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace EvdaVan.MobileSnapSHOT
{
    public class FerryModeButtonScript : SnapShotButtonScript 
    {
        #region static fields
        /// <summary>
        /// This static toggle is flipped on every click, including clicks ignored in demo mode or
        /// with no plan loaded, so it can differ from the loader's IsFerryMode.
        /// </summary>
        public static bool isFerryMode = false;
        #endregion
        #region public fields
        public Color DefaultColor;
        public Color DisabledColor;
        #endregion

        #region private fields
        private int secondsWaited = 0;
        #endregion


        #region Unity Fucntion

        private void Start()
        {
            SetupSnapShotButton();
            
            // At startup the icon's current color replaces any inspector value.
            DefaultColor = ButtonIcon.color;

            isFerryMode = false;
        }

        private void Update()
        {
            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
                TurnOnButton();
            else
                TurnOffOButton();

            boxCollider.enabled = !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted;

            UpdateButton();


        }

        private void LateUpdate()
        {
            // In demo mode the icon is hidden every frame, whatever the run state.
            if (ConfigurationFilesLoader.IsDemoMode)
            {
                EnableButtonIcon(false);
                return;
            }


            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                EnableButtonIcon(true);
                if (ConfigurationFilesLoader.FerryPlanLoader_Instance.IsFerryMode)
                    SetIconColor(DefaultColor);
                else
                    SetIconColor(DisabledColor);
            }
            else
            {
                EnableButtonIcon(false);
            }

            

        }

        private IEnumerator ForceUpdatePhotoRenderers()
        {

            while (true)
            {

                if (secondsWaited == 2)
                    break;

                if (secondsWaited == 0 && isFerryMode == false)
                    StartCoroutine(WaitSeconds());

                yield return null;
            }
        }


        /// <summary>
        /// Counts seconds: secondsWaited becomes 1, then 2 a second later. After one more second it
        /// is reset to 0 and the coroutine ends.
        /// </summary>
        private IEnumerator WaitSeconds()
        {
            while (true)
            {
                secondsWaited++;
                yield return new WaitForSeconds(1);

                if (secondsWaited == 2)
                {
                    secondsWaited = 0;
                    break;
                }
            }
        }

        #endregion

        #region public fucntions

        void OnClick()
        {
            isFerryMode = !isFerryMode;
            if (ConfigurationFilesLoader.IsDemoMode)
                return;


            if (ConfigurationFilesLoader.FerryPlanLoader_Instance.IsFerryPlanNULL)
            {
                ConfigurationFilesLoader.Instance.ResetMessageBox("Ferry Plan", "Ferry Plan not loaded!");
                return;
            }
            
            ConfigurationFilesLoader.FerryPlanLoader_Instance.IsFerryMode = !ConfigurationFilesLoader.FerryPlanLoader_Instance.IsFerryMode;
            ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
        }

        #endregion
    }

}
