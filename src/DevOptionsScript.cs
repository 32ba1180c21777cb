using UnityEngine;

/// <summary>
/// This class runs the nested scene of the simulator scene for developer testing
/// </summary>
public class DevOptionsScript : MonoBehaviour {

    private view_modes currentView;

    // Realtime Running Test Measurments

    /// <summary>
    /// Time left on run
    /// </summary>
    private float runTimeLeft;
    /// <summary>
    /// Total time for the run
    /// </summary>
    private float runTotalTime;
    /// <summary>
    /// halftime must be equal to runTotalTime * 0.5f
    /// </summary>
    private float halfTime;

    /// <summary>
    /// check if first screenshot of run was taken
    /// </summary>
    private bool isScreenshotStartTime;
    /// <summary>
    /// check if second screenshot of run was taken
    /// </summary>
    private bool isScreenshotHalfTime;
    /// <summary>
    /// check if last screenshot of run was taken
    /// </summary>
    private bool isScreenShotEndTime;

    private enum view_modes{
        OVERVIEW,
        TRACKUP,
        TRACKUP_3D
    }

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    /// <summary>
    /// Simulate the Overview mode button being clicked
    /// </summary>
    private void SimOverviewButtonClick(){
    }
    
    /// <summary>
    /// Simulate the Trackup mode button being clicked
    /// </summary>
    private void SimTrackupviewButtonClick(){
    }

    /// <summary>
    /// Simulate the Trackup-3D mode button being clicked
    /// </summary>
    private void SimTrackupview3DButtonClick(){
    }

    private void TakeScreenshot(){
    }

    private void SaveScreenshot(){
    }

    /// <summary>
    /// Helper function to store half of the run's total time
    /// </summary>
    private void SetHalfTime(){
        // For example, a 60 second run gives 30.
        halfTime = runTotalTime * 0.5f;
    }

    

    /// <summary>
    /// Check if the time left on the run is half of the total time or more
    /// </summary>
    /// <returns>true - if the time left is half the run or greater</returns>
    private bool CheckHalfTime(){
        // This is true while at least half the run remains, meaning during the first half.
        if (runTimeLeft >= halfTime) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// This sets the mode and simulates the matching button, so currentView and the shown view stay
    /// in step.
    /// </summary>
    private void SwitchView(view_modes newView){
        currentView = newView;
        switch (currentView) {
            case view_modes.OVERVIEW:
                SimOverviewButtonClick();
                break;
            case view_modes.TRACKUP:
                SimTrackupviewButtonClick();
                break;
            case view_modes.TRACKUP_3D:
                SimTrackupview3DButtonClick();
                break;
        }
    }

    /// <summary>
    /// The cycle runs forward as overview, then trackup, then trackup 3D, then back to overview.
    /// </summary>
    private void NextView(){
        switch (currentView) {
            case view_modes.OVERVIEW:
                currentView = view_modes.TRACKUP;
                SimTrackupviewButtonClick();
                break;
            case view_modes.TRACKUP:
                currentView = view_modes.TRACKUP_3D;
                SimTrackupview3DButtonClick();
                break;
            case view_modes.TRACKUP_3D:
                currentView = view_modes.OVERVIEW;
                SimOverviewButtonClick();
                break;
        }
    }

    /// <summary>
    /// The cycle runs in reverse order to NextView, wrapping from overview to trackup 3D.
    /// </summary>
    private void PreviousView(){
        switch (currentView) {
            case view_modes.OVERVIEW:
                currentView = view_modes.TRACKUP_3D;
                SimTrackupview3DButtonClick();
                break;
            case view_modes.TRACKUP:
                currentView = view_modes.OVERVIEW;
                SimOverviewButtonClick();
                break;
            case view_modes.TRACKUP_3D:
                currentView = view_modes.TRACKUP;
                SimTrackupviewButtonClick();
                break;
        }
    }
}
