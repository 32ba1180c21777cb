using System;
using System.Collections;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
  /// <summary>
  /// Adds the photo position to the photo update list when the airplane passes the photo
  /// </summary>
  public class PhotoScript : MonoBehaviour
  {
    public Vector3 Position;

    /// <summary>
    /// constructor
    /// </summary>
    public PhotoScript() {
    } // end of >ctor()

    #region Unitiy Overrides
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// When the game objects trigger collider enters a trigger collider
    /// </summary>
    /// <param name="collider"></param>
    void 
    OnTriggerEnter(Collider collider)
    {
      // Fires for every trigger contact, including ones that go on to add no photo.
      Debug.Log(gameObject.name + " collided with " + collider.gameObject.name);
      // Only add the photo position if the demo strip has completed OR
      // if we are not in the demo at all.
      if (ConfigurationFilesLoader.AirplaneController_Instance.DemoStartRunTimeLeft == 0) {
        // Photos count only once the demo start timer is at zero. This covers both a finished demo
        // start and no demo at all.
        StartCoroutine(AddPhoto());
      }
    } // end of >OnTriggerEnter()
    #endregion /// Unitiy Overrides

    #region Private Methods
    /// <summary>
    /// Extract the photo number from the object name via proper string parsing
    /// </summary>
    /// <param name="name">The name of the object from which to extract the photo number</param>
    /// <returns>The parsed photo number</returns>
    private int 
    GetPhotoNumber(string name)
    {
      // Expects names shaped like "Photo id:12,legId:1,stripId:3". Splitting on the three markers
      // gives ["", "12", "1", "3"], so element 1 is the photo number.
      string[] StringArray = name.Split(new string[] { "Photo id:", ",legId:", ",stripId:" }, StringSplitOptions.None);
      string PhotoIndexString = StringArray[1].Replace("Photo id", string.Empty);
      // int.Parse throws on a name that does not follow this pattern, and the coroutine then stops
      // before adding anything.
      return int.Parse(PhotoIndexString);
    } // end of >GetPhotoNumber()

    /// <summary>
    /// Delay the airplane collider re-enable
    /// </summary>
    private IEnumerator 
    delayAirplaneCollider()
    {
      // Waits the demo's photo delay before switching the airplane collider back on.
      yield return new WaitForSeconds(ConfigurationFilesLoader.DemoManager_Instance.DemoPhotoDelay);
      ConfigurationFilesLoader.AirplaneController_Instance.AirplaneCollider.enabled = true;
    } // end of >delayAirplaneCollider()

    /// <summary>
    /// Execute the add of the photo
    /// </summary>
    private IEnumerator
    AddPhoto()
    {
      // Waits one frame, so the photo is added on the frame after the trigger and not inside the
      // physics callback.
      yield return null;

      /// Don't add extra photos if we are in the  middle of the end demo.
      if (!ConfigurationFilesLoader.AirplaneController_Instance.DemoEndStarted) {
        // This number indexes photoPositions directly, so it must be a valid index into that list.
        int PhotoNumber = GetPhotoNumber(gameObject.name);

        FlightPlanPhotoPosition FlyPhotoPosition = new FlightPlanPhotoPosition();

        Transform trackupTrans = ConfigurationFilesLoader.AirplaneController_Instance.TrackupObjectTransform;

        // Add the current photo position to the list of photo positions to update/highlight in the 
        // lister lines and dots.
        FlyPhotoPosition.position = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[PhotoNumber].GetFlatPosition();
        FlyPhotoPosition.type = FlightPlanPhotoPosition.Type.Update;
        // The flag state is read when the photo is added, not when the trigger fires.
        FlyPhotoPosition.flagged = ConfigurationFilesLoader.SnapShotInteraction_Instance.IsFlag;

        ConfigurationFilesLoader.FlyPlanLoader_Instance.photoUpdatePositions.Add(FlyPhotoPosition);

        // Tells the loader that photoUpdatePositions has new entries to apply to the lines and
        // dots.
        ConfigurationFilesLoader.FlyPlanLoader_Instance.IsUpdatePhotos = true;

        // Counts every photo added, whether or not a demo is running.
        ConfigurationFilesLoader.DemoManager_Instance.DemoRunCount++;
      } // end of ...if we aren't in the middle of the end demo
    } // end of >AddPhoto()
    #endregion /// Private Methods
  } // end of >PhotoScript
} // end of namespace
