/*
 * Drives the button that aborts the current flight line. Each frame it fetches the "abort" toolbar
 * entry, and on objects whose name contains "Abort" it shows its children and collider only while
 * a run is in progress. It also labels itself with the selected strip's userId. Outside demo mode,
 * click and press send the abort command over TCP. In demo mode, click, press and drag only raise
 * SnapShotInteraction.IsAbortLineFromServer.
 */
using UnityEngine;
using System.IO.IsolatedStorage;
using System;

namespace EvdaVan.MobileSnapSHOT
{
    public class AbortLineButtonScript : SnapShotButtonScript
    {
        BoxCollider _boxcollider;

        private void Start()
        {
            // Only an object whose name contains "Stop Run" runs SetupSnapShotButton; the "Abort"
            // object skips it.
            if (gameObject.name.Contains("Stop Run"))
                SetupSnapShotButton();

            _boxcollider = GetComponent<BoxCollider>();
        }

        private void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("abort");

            if (gameObject.name.Contains("Abort"))
            {
                // Until TrackupButton has a toolbar button, visibility is left alone, so children
                // and collider keep their current state.
                if (ConfigurationFilesLoader.SnapShotButtonPanel_Instance.TrackupButton.ToolbarButton != null)
                {
                    NGUITools.SetActiveChildren(gameObject, GlobalVariables.runInProgress);
                    _boxcollider.enabled = GlobalVariables.runInProgress;
                }
                
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip != null)
                {
                    transform.FindChild("Label").GetComponent<UILabel>().text = "Abort\nLine " + ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.userId;
                }
            }
        }

        void OnClick()
        {
            if (!ConfigurationFilesLoader.IsDemoMode)
                ConfigurationFilesLoader.TcpInteraction_Instance.AbortLineCommand();
            else
                SnapShotInteraction.IsAbortLineFromServer = true;

            // This runs in both modes, so online photo updates stop after any abort click.
            ConfigurationFilesLoader.TrackupView_Instance.IsUpdateOnlinePhotos = false;
        }

        void OnDrag()
        {
            // Outside demo mode a drag does nothing, so dragging off the button never sends the
            // abort command.
            if (!ConfigurationFilesLoader.IsDemoMode)
                return;
            else
                SnapShotInteraction.IsAbortLineFromServer = true;
        }

        void OnPress()
        {
            if (!ConfigurationFilesLoader.IsDemoMode)
                ConfigurationFilesLoader.TcpInteraction_Instance.AbortLineCommand();
            else
                SnapShotInteraction.IsAbortLineFromServer = true;
        }
    }
}
