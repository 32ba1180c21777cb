/*
 * Lets the user pick the order in which runs are flown. The first click starts picking: sequence
 * numbers are cleared and instructions are shown. AddLineToSequence then numbers each tapped strip
 * and chooses the end it starts from. Clicking again sends the sequence over TCP, resets the
 * loader's sequence and closes picking. Strip colliders are on only while picking.
 */
using System.Collections.Generic;
using UnityEngine;


namespace EvdaVan.MobileSnapSHOT
{
    public class SequenceButtonScript : SnapShotButtonScript 
    {
        #region static fields
        private static List<FlyPlanStrip> _sequenceList = new List<FlyPlanStrip>();
        private const string _toolTipTitle = "Pick-Sequence Instructions";
        private const string _toolTipText = "[1] Tap finger on desired line to select the first line\n\n" +
                                            "[2] A red sequence number will appear to show the sequence order\n\n" +
                                            "[3] Continue to pick runs to be flown in sequence\n\n" +
                                            "[4] After selections are done tap the Pick Sequence button to confirm sequence selection\n\n" +
                                            "* Tap outside this screen to hide this message";

        /// <summary>
        /// Next sequence number to hand out. It is reset to 1 whenever picking ends or a sequence
        /// is sent.
        /// </summary>
        private static int sequenceIndex = 1;

        public static bool isRunSequence = false;

        #endregion
        #region Unity Fucntion

        private void Start()
        {
            SetupSnapShotButton();
        }

        private void Update()
        {
            toolbarButton = ConfigurationFilesLoader.ToolBar_Instance.GetButtonByName("sequence");
            UpdateButton();
        }



        private void LateUpdate()
        {
            // During picking, a tap that was not a camera drag hides the instructions.
            if(TapRecognizer.isTapExecuted && isRunSequence && !DragRecognizer.isCameraDragged)
                ToolTipManager.Instance.HideToolTip();

            if (ConfigurationFilesLoader.IsDemoMode)
            {
                EnableButtonIcon(false);
                boxCollider.enabled = false;
                return;
            }


            // The button is lit only while picking, with run selection off and no run started.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPickSequence &&
                !RunSelectButtonScript.Instance.IsRunSelection && !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
                TurnOnButton();
            else
                TurnOffOButton();

            if (toolbarButton != null)
            {
                EnableButtonIcon(toolbarButton.shown);
                boxCollider.enabled = toolbarButton.shown;
            }

            
        }
        #endregion

        #region public functions

        private void OnClick()
        {

            ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPickSequence = !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPickSequence;

            // IsPickSequence has just been flipped, so false means this click ended picking.
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPickSequence == false)
            {
                isRunSequence = false;
                // The command is sent before resetRunSequence. ClosePickSequence then resets the
                // index and disables the colliders.
                SendRunSequenceCommand();
                ConfigurationFilesLoader.FlyPlanLoader_Instance.resetRunSequence();
                ClosePickSequence();

                ToolTipManager.Instance.HideToolTip();
            }
            else if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPickSequence)
            {
                isRunSequence = true;

                ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripSeqNumbers(false);

                ConfigurationFilesLoader.FlyPlanLoader_Instance.resetRunSequence();
                ConfigurationFilesLoader.FlyPlanLoader_Instance.ResetSequenceDisplay();

                ToolTipManager.Instance.ShowToolTip(_toolTipTitle, _toolTipText, 0f, 60f, 396);
            }

            ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripColliders(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPickSequence);

        }


        #endregion

        #region private functions
        private void SendRunSequenceCommand()
        {
            ConfigurationFilesLoader.TcpInteraction_Instance.ManualSequenceRunsCommand();

            sequenceIndex = 1;
        }

        public static void ClosePickSequence()
        {
            ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPickSequence = false;

            sequenceIndex = 1;

             ConfigurationFilesLoader.FlyPlanLoader_Instance.EnableStripColliders(false);

        }


        public static void AddLineToSequence(int id, Vector3 hitPoint, int legId)
        {

            // The section id is always passed as 1.
            FlyPlanStrip strip = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(id, 1, legId);

            // A strip that already has a sequence number is not numbered again, so tapping it
            // twice keeps its first place.
            if (strip.sequenceNumber > 0)
                return;


            // Both distances are scaled by the same ratio, and the nearer end decides the starting
            // photo. If the start is nearer, the first displayed photo is used; otherwise, ties
            // included, the last one is.
            float dist1 = Vector3.Distance(strip.startPosition * MidMeridianPosition.ScaleDownRatio, hitPoint * MidMeridianPosition.ScaleDownRatio);
            float dist2 = Vector3.Distance(strip.endPosition * MidMeridianPosition.ScaleDownRatio, hitPoint * MidMeridianPosition.ScaleDownRatio);
            

            if (dist1 < dist2)
            {
                strip.photoOnIndex = strip.displayedFirstPhotoIndex;
                Debug.Log("Sequence Strip:" + id + " | Start Point was selected");
            }else
            {
                strip.photoOnIndex = strip.displayedLastPhotoIndex;
                Debug.Log("Sequence Strip:" + id + " | End Point was selected");
            }

            // Post-increment: the first picked strip gets 1, the next gets 2, and so on.
            strip.sequenceNumber = sequenceIndex++;

            ConfigurationFilesLoader.FlyPlanLoader_Instance.IsProcessPreselect = true;
        }


        #endregion
    }

}
