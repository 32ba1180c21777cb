/*
 * Shows a flight information panel and fills its labels: RunLogInfo and FlightPlanInfo group the
 * labels for the run log and the flight plan, and InformationPanelScript toggles the panel and
 * refreshes them. ResetFlightInfoPanel activates the panel's children, plays the alpha tween
 * forward, enables the box collider and starts a timer. Once ResetnTimer seconds pass, Update
 * rewrites the labels every frame until HideFlightInfoPanel clears the flag. Counts are read from
 * ConfigurationFilesLoader and its flight plan and interaction instances.
 */
using UnityEngine;
using System.Collections;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Labels set in the Inspector and written by UpdateRunLog.
    /// </summary>
    [System.Serializable]
    public class RunLogInfo
    {
        public UILabel TotalPhotoTakenLabel;
        public UILabel DisplayCountLabel;
        public UILabel DisplayMaxLabel;
        public UILabel TotalRunsLabel;
        public UILabel TotalAbortsLabel; 
        public UILabel CurrentRunCountLabel;
        public UILabel LineCountLabel;

        public int LastRunTakenCount;
        public int LastRunLineCount;
    }

    [System.Serializable]
    public class FlightPlanInfo
    {
        public UILabel PhotoCountLabel;
        public UILabel LineCountLabel;
    }

    public class InformationPanelScript : MonoBehaviour
    {
        public GameObject FlighInfoPanel;
        
        public RunLogInfo RunLogPanel;
        public FlightPlanInfo FlightPlanPanel;

        /// <summary>
        /// Seconds between showing the panel and the first label refresh.
        /// </summary>
        public float ResetnTimer = .5f;
        

        private bool isResetn = false;
        public bool IsResetn { get { return isResetn; } }

        private BoxCollider _boxCollider;

        // Use this for initialization
        void Start()
        {
            // Collider is cached because showing and hiding toggle it; Start then hides the panel,
            // so it begins with its children inactive and the collider off.
            _boxCollider = GetComponent<BoxCollider>();
            HideFlightInfoPanel();
        }

        // Update is called once per frame
        void Update()
        {
        	if(isResetn)
				UpdatePanel();	
        }

        public void ResetFlightInfoPanel()
        {            
            NGUITools.SetActiveChildren(FlighInfoPanel, true);
            
            NGUIExtensions.ResetAndPlayOnceTweenForward(FlighInfoPanel, tween_types.ALPHA);
            _boxCollider.enabled = true;

            StartCoroutine(ResetTimer());
        }

        public void HideFlightInfoPanel()
        {
            NGUITools.SetActiveChildren(FlighInfoPanel, false);
            NGUIExtensions.ResetAndPlayOnceTweenReverse(FlighInfoPanel, tween_types.ALPHA);
            _boxCollider.enabled = false;
            isResetn = false;
        }

        public void UpdatePanel()
        {
            UpdateRunLog();
            UpdateFlightPlan();
        }

        private void UpdateRunLog()
        {
			// Run-log labels are rewritten only while GPS is active; otherwise they keep their
			// last text.
			if(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsGPSActive){
	            RunLogPanel.TotalPhotoTakenLabel.text = "Total Photos Taken: " + ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions.Count;	
	            RunLogPanel.DisplayCountLabel.text = "Display Count: " + (ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanUpdatedPhotosParent(ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.legId).childCount);
	            RunLogPanel.DisplayMaxLabel.text = "Display Max: " + ConfigurationFilesLoader.FlyPlanLoader_Instance.UpdatePhotoMAX;	
	            RunLogPanel.TotalRunsLabel.text = "Total Runs: " + ConfigurationFilesLoader.Instance.TotalRuns;	
	            RunLogPanel.TotalAbortsLabel.text = "Total Aborts: " + ConfigurationFilesLoader.Instance.TotalAborts;
	            // Child count is halved with integer division, so 7 children read as 3.
	            RunLogPanel.CurrentRunCountLabel.text = "Current Run Count: " + (ConfigurationFilesLoader.FlyPlanLoader_Instance.parentUpdatedPhotoXsGameObject.transform.childCount / 2);

	            // The line count keeps its last text while no run is started.
	            if(ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
	            	RunLogPanel.LineCountLabel.text = "Line Photo Count: " + ConfigurationFilesLoader.SnapShotInteraction_Instance.GetSelectedPhotos().Count;
			}
        }

        private void UpdateFlightPlan()
        {
            FlightPlanPanel.PhotoCountLabel.text = "Planned Photos: " + ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count;
            FlightPlanPanel.LineCountLabel.text = "Line Count: " + ConfigurationFilesLoader.FlyPlanLoader_Instance.strips.Count;
        }

        IEnumerator ResetTimer()
        {
            // Flag is cleared at once, so refreshes stop until the wait ends.
            isResetn = false;
            yield return new WaitForSeconds(ResetnTimer);
            isResetn = true;
        }
    }
}
