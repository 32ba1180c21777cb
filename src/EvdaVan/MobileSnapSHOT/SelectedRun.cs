using System;
using System.Collections.Generic;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
  /// <summary>
  /// The currently selected run and its photo/MSL data
  /// </summary>
  [Serializable]
  public class SelectedRun
  {
    public int runId;     /// Run Id of the flight line with selected run
    public int sectionId; /// Section Id of the flight line with selected run
    public int legId;     /// Leg Id of the flight line with selected run

		public FlyPlanStrip selectedStrip;
    
    // photos that are displayed on the map
    // the first one is approaching photo
    // the last one is the exiting photo
    // the approaching and exiting photos are extended, outside of the flight run
    // the rest photos are inside the flight run
		public int displayedFirstPhotoIndex;
		public int displayedLastPhotoIndex;
    
    // used to calculate unapproached photos and copy photos to the display photo list
		public int oldDisplayedFirstPhotoIndex;
		public int oldDisplayedLastPhotoIndex;
    
    /// <summary>
    /// Indexes into the loader's photoPositions. The approaching index can be larger than the
    /// exiting one when the run is flown backwards.
    /// </summary>
    public int approachingPhotoIndex;  // the index of approaching photo in ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions list
    public int exitingPhotoIndex;  // the index of exiting photo in ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions list
    
    public bool singleShotRun;
    
    public int total_photos;
    /// <summary>
    /// Does the selected run have sufficient MSL data?
    /// </summary>
    public bool hasMslData;
    /// <summary>
    /// The photo_* lists are parallel. Entry n is the n-th photo counted from the approaching
    /// photo.
    /// </summary>
    public List<float> photo_msl;
    public List<int>  photo_msl_peaks;
    public List<bool> photo_msl_hide;
    public List<int> photo_id;
    public List<Vector3> photo_positions;
    public List<Vector3> photo_x_z_distance_to_run_start;

    public bool validPhotoMslData;
    public float photo_msl_max;
    public float photo_msl_min;

    #region Debugging Instance Fields
    GameObject firstPhotoMarker;
    GameObject lastPhotoMarker;
    GameObject go3;
    #endregion /// Debugging Instance Fields
    
    /// <summary>
    /// constructor
    /// </summary>
    public SelectedRun()
    {
      photo_msl = new List<float>();
      photo_msl_peaks = new List<int>();
      photo_msl_hide = new List<bool>();
      photo_positions = new List<Vector3>();
      photo_id = new List<int>();
      photo_x_z_distance_to_run_start = new List<Vector3>();
    } // end of >ctor()

    /// <summary>
    /// Looks up the strip of the selected run by its ids
    /// </summary>
    public FlyPlanStrip
    getSelectedStrip()
    {
      return ConfigurationFilesLoader.FlyPlanLoader_Instance.GetStripByID(runId, sectionId, legId);
    } // end of >getSelectedStrip()

    /// <summary>
    /// Returns the first displayed photo position or (0,0,0) if we don't have the photo yet.
    /// </summary>
    /// <returns>The first displayed photo's position</returns>
    public Vector3 displayedFirstPhotoPosition
    {
      get {
        // Out-of-range indexes, including -1 for no photo yet, give zero and do not throw.
        if (displayedFirstPhotoIndex < 0 || displayedFirstPhotoIndex >= ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count) {
          return Vector3.zero;
        }
        return ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[displayedFirstPhotoIndex].position;
      } // end of >get
    } // end of >displayFirstPhotoPosition

    /// <summary>
    /// Returns the last displayed photo position or (0,0,0) if we don't have the photo yet.
    /// </summary>
    /// <returns>The last displayed photo's position</returns>
    public Vector3 displayedLastPhotoPosition
    {
      get {
        if (displayedLastPhotoIndex < 0 || displayedLastPhotoIndex >= ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count) {
          return Vector3.zero;
        } 
        return ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[displayedLastPhotoIndex].position;
      } // end of >get
    } // end of >displayedLastPhotoPosition

    /// <summary>
    /// Return the approaching (first photo in this MM) position or (0,0,0) if we don't have it yet.
    /// </summary>
    /// <returns>The approaching photo's position</returns>
    public Vector3 
    approachingPhotoPosition
    {
      get {
        if (approachingPhotoIndex < 0 || approachingPhotoIndex >= ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count) {
          return Vector3.zero;
        }
        return ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[approachingPhotoIndex].position;
      } // end of >get
    } // end of >approachingPhotoPosition

    public MidMeridianPosition
    approachingMmPhotoPosition
    {
      get {
        if (approachingPhotoIndex < 0 || approachingPhotoIndex >= ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count) {
          // Same range guard as the Vector3 variant, returning a zero position.
          return new MidMeridianPosition(0, 0);
        }
        return ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[approachingPhotoIndex].mm_position;
      } // end of >get
    } // end of >approachingMmPhotoPosition
    

    /// <summary>
    /// Return the exiting (last photo in this MM) position or (0,0,0) if we don't have it yet.
    /// </summary>
    /// <returns>The exiting photo's position</returns>
    public Vector3
    exitingPhotoPosition
    {
      get {
        if (exitingPhotoIndex < 0 || exitingPhotoIndex >= ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count) {
          return Vector3.zero;
        }
        return ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[exitingPhotoIndex].position;
      } // end of >get
    } // end of >exitingPhotoPosition

    public MidMeridianPosition
    exitingMmPhotoPosition
    {
      get {
        if (exitingPhotoIndex < 0 || exitingPhotoIndex >= ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count) {
          return new MidMeridianPosition(0, 0);
        }
        return ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[exitingPhotoIndex].mm_position;
      } // end of >get
    } // end of >exitingMmPhotoPosition) 

    /// <summary>
    /// Reset all the displayed values
    /// </summary>
    public void 
    abortRun()
    {
      runId = 0;
      sectionId = 0;
      legId = 0;
      selectedStrip = null;

      validPhotoMslData = false;

      // Reset all the photo configuration data that may have been imported from previous runs.
      for (int photoNumber = 0; photoNumber < total_photos; photoNumber++) {
        photo_msl[photoNumber] = 0f;
        photo_msl_peaks[photoNumber] = 0;
        photo_msl_hide[photoNumber] = false;
        photo_positions[photoNumber] = Vector3.zero;
        photo_id[photoNumber] = -1;
        photo_x_z_distance_to_run_start[photoNumber] = Vector3.zero;
      } // end of ...loop through existing photo msl data
      total_photos = 0;
    } // end of >abortRun()

    /// <summary>
    /// Sets up the MSL lists used in the Instrument Panel MSL Curves
    /// </summary>
    public void
    setupMslLists()
    {
      try
      { 
        if (!hasMslData) {
          return; // no data
        }
        if (selectedStrip == null) {
          return; // no run is set yet
        }
        if (selectedStrip.isSinglePhotoStrip) {
          return; // no need since for the very simple system, we don't need this for one photo only strips.
        }
        if (!ConfigurationFilesLoader.FlyPlanLoader_Instance.confNavRecord.use_photo_msl) {
          return; // no need if no msl data was save in the nav record 
        }
        // From here on at least two photos are processed, which the photo_msl[1] read further down
        // relies on.
        if (approachingPhotoIndex == exitingPhotoIndex) {
          return; // no need if no photos to process, even if only photo, if we get to this line,
                  // we found that this was NOT a single photo run; this is here for additional
                  // security if something more obscure (something was off in Controller and it got
                  // elevated to a Snap++).  If this is the case, we need to skip processing the
                  // run/photo data.
        }
            
        /// 1. Determine the number photos in the *display* of the timeline
        total_photos = System.Math.Abs(exitingPhotoIndex - approachingPhotoIndex) + 1;

        // Walks from the approaching photo towards the exiting one. With approaching 10 and
        // exiting 6 there are 5 photos, direction is -1 and the indexes are 10, 9, 8, 7, 6.
        int direction;        
        if (approachingPhotoIndex < exitingPhotoIndex) {
          direction = +1;
        } else {
          direction = -1;
        } // end of ...if run is forward in the indicies or running "backwards")

        int photoNumber;

        // 2. Save our assumptions of the photo msl properties (if needed)
        photoNumber = photo_msl.Count;
        // These lists only ever grow to total_photos and are never shortened. Entries past
        // total_photos keep values from earlier runs.
        for (; photoNumber < total_photos; photoNumber++)
        {
          photo_msl.Add(0f);
        } // end of ...loop until we add enough elements to the photo_msl data

        /// 3. Save our assumptions of the photo msl properties (if needed)
        //     Yes, this is redundate (see #2 above), but necessary if we find that one or the other (or both)
        //     is not initialized.
        photoNumber = photo_msl_peaks.Count;
        for (; photoNumber < total_photos; photoNumber++)
        {
          photo_msl_peaks.Add(0);
        } // end of ...

        /// 4. Save our assumptions of the photo msl properties (if needed)
        //     Yes, this is redundate (see #2,3 above), but necessary if we find that one or the other (or both)
        //     is not initialized.        
        photoNumber = photo_msl_hide.Count;
        for (; photoNumber < total_photos; photoNumber++)
        {
          photo_msl_hide.Add(false);
        } // end of ...loop until we add enough elements to the photo_msl data
        
        /// 5. Save our assumptions of the photo msl properties (if needed)
        //     Yes, this is redundate (see #2,3,4 above), but necessary if we find that one or the other (or both)
        //     is not initialized.        
        photoNumber = photo_positions.Count;
        for (; photoNumber < total_photos; photoNumber++)
        {
          photo_positions.Add(Vector3.zero);
        } // end of ...loop until we add enough elements to the photo_msl data        

        /// 5. Save our assumptions of the photo msl properties (if needed)
        //     Yes, this is redundate (see #2,3,4 above), but necessary if we find that one or the other (or both)
        //     is not initialized.        
        photoNumber = photo_x_z_distance_to_run_start.Count;
        for (; photoNumber < total_photos; photoNumber++)
        {
          photo_x_z_distance_to_run_start.Add(Vector3.zero);
        } // end of ...loop until we add enough elements to the photo_msl data                

        /// 5. Save our assumptions of the photo msl properties (if needed)
        //     Yes, this is redundate (see #2,3,4 above), but necessary if we find that one or the other (or both)
        //     is not initialized.
        photoNumber = photo_id.Count;
        for (; photoNumber < total_photos; photoNumber++)
        {
          photo_id.Add(-1);
        } // end of ...loop until we add enough elements to the photo_msl data
        
        for (photoNumber = 0; photoNumber < total_photos; photoNumber++)
        {
          // Index into photoPositions for the n-th displayed photo.
          int index = approachingPhotoIndex + photoNumber * direction;
          photo_id[photoNumber] = (int) ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[index].id;
          // A photo is hidden when it is not shown or its MSL value is not valid.
          photo_msl_hide[photoNumber] = (!ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[index].shown || 
            !ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[index].validMsl);
          photo_positions[photoNumber] = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[index].position;
          // Ground offset from the approaching photo, with y forced to 0.
          photo_x_z_distance_to_run_start[photoNumber] = new Vector3(
            ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[index].position.x - ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[approachingPhotoIndex].position.x, 
            0, 
            ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[index].position.z - ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[approachingPhotoIndex].position.z);
          // Hidden photos get 0, which the interpolation below treats as missing data.
          if (!photo_msl_hide[photoNumber]) { 
            photo_msl[photoNumber] = ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions[index].msl;
          } else {
            photo_msl[photoNumber] = 0;
          } // end of ...if the photo is supposed to be hidden or otherwise not (yet) valid
        } // end of ...loop through display photos

        // if some lat and lon values are 0 (not read from the log file), 
        // the linear interpolator fills there elevation values using replica mode
        int lastMslPhotoIndex = -1;
        int firstMslPhotoIndex = -1;
        float step = 0;
        // Fills zero gaps. A gap between two known values is filled linearly, and zeros before the
        // first known value copy it. Trailing zeros stay 0. Example: [0,0,30,0,50] becomes
        // [30,30,30,40,50].
        for (photoNumber = 1; photoNumber < total_photos; photoNumber++)
        {
          if (photo_msl[photoNumber] != 0)
          {
            if (photo_msl[photoNumber - 1] != 0)
            {
              firstMslPhotoIndex = photoNumber - 1;
            }
            lastMslPhotoIndex = photoNumber;
            if (firstMslPhotoIndex >= 0)
            {
              step = (photo_msl[lastMslPhotoIndex] - photo_msl[firstMslPhotoIndex]) / (lastMslPhotoIndex - firstMslPhotoIndex);
            }
            for (int j = firstMslPhotoIndex + 1; j <= lastMslPhotoIndex - 1; j++)
            {
              if (firstMslPhotoIndex >= 0) // not first photo or isolated data
              {
                photo_msl[j] = (j - firstMslPhotoIndex) * step + photo_msl[firstMslPhotoIndex];
              }
              else // first photo or isolated data
              {
                photo_msl[j] = photo_msl[lastMslPhotoIndex]; // replica
              }
            }
          }
          else if (photo_msl[photoNumber - 1] != 0)
          {
            firstMslPhotoIndex = photoNumber - 1;
          }
        } // end of ...loop through the displayed photos
        photo_msl_min = float.MaxValue;
        photo_msl_max = float.MinValue;
        // Min and max are taken over the displayed photos only.
        for (int j = 0; j < total_photos; j++)
        {
          if (photo_msl[j] < photo_msl_min)
          {
            photo_msl_min = photo_msl[j];
          }
          if (photo_msl[j] > photo_msl_max)
          {
            photo_msl_max = photo_msl[j];
          }
        }

        // the second derivative (the iteration of the differences)
        float difference;
        // Marks a peak where the slope between neighbours changes by more than 1 MSL unit.
        float prev_difference = (photo_msl[1] - photo_msl[0]);
        for (photoNumber = 1; photoNumber < total_photos; photoNumber++)
        {
          difference = (photo_msl[photoNumber] - photo_msl[photoNumber - 1]);
          if (Math.Abs(difference - prev_difference) > 1)
          {
            photo_msl_peaks[photoNumber] = 1;
          }
          else
          {
            photo_msl_peaks[photoNumber] = 0;
          }
          prev_difference = difference;
        }
        // The last photo is always a peak, so the countdown below always has an end.
        photo_msl_peaks[total_photos - 1] = 1;
        int time_to_turn = 1;
        // Walks backwards and turns each non-peak into a count of photos to the next peak. Peaks
        // are 1. Hidden photos copy the count but do not increase it. Example: flags [0,0,1,0,1]
        // become [3,2,1,2,1].
        for (photoNumber=total_photos-1; photoNumber >= 0; photoNumber--)
        {
          if (photo_msl_peaks[photoNumber] == 1)
          {
            time_to_turn = 1;
          }
          else if(!photo_msl_hide[photoNumber]) //do NOT increment these if MSL is hidden.
          {
            time_to_turn++;
            photo_msl_peaks[photoNumber] = time_to_turn;
          }
          else
          {
            photo_msl_peaks[photoNumber] = time_to_turn;
          }
        }
        
        /// 6. Mark we have updated this photo so we don't do it again.
        validPhotoMslData = true; 
      } catch (Exception exc) {
        // Any exception is only logged. If it happens before the end, validPhotoMslData is not set
        // by this call.
        Debug.LogError(exc);
        Debug.LogError(exc.StackTrace);
      } // end of ...catch-clause
    } // end of >setupMslLists()

    /// <summary>
    /// Returns a string that represents the current object
    /// </summary>
    /// <returns>A string that represents the current object</returns>
    override public string
    ToString()
    {
      string s = string.Empty;
      s = "SelectedRun " + runId + "-" + sectionId + "-" + legId + ": ";
      s += "displayedFirstPhotoIndex: " + displayedFirstPhotoIndex;
      s += " displayedLastPhotoIndex: " + displayedLastPhotoIndex;
      s += " approachingPhotoIndex: " + approachingPhotoIndex;
      return s;
    } // end of >ToString()

    #region Debugging Methods    
    /// <summary>
    /// Display the Debug objects in the scene.
    /// </summary>
    public void
    DebugDisplay()
    {
			// Debug cubes are created on first use and reused on later calls.
			if (firstPhotoMarker == null)
			{
				firstPhotoMarker = GameObject.CreatePrimitive(PrimitiveType.Cube);
				firstPhotoMarker.name = "Selected Run First Photo";
			} // end of ...if the game object was not initialized.
			if (lastPhotoMarker == null)
			{
        lastPhotoMarker = GameObject.CreatePrimitive(PrimitiveType.Cube);
				lastPhotoMarker.name = "Selected Run Last Photo";
			} // end of >if the game object was not initialized

			firstPhotoMarker.transform.localScale = new Vector3(10, 10, 10);
			lastPhotoMarker.transform.localScale = new Vector3(10, 10, 10);

			firstPhotoMarker.transform.position = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.displayedFirstPhotoPosition;
			lastPhotoMarker.transform.position = ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.displayedLastPhotoPosition;

			// Red marks the approaching photo, green the exiting photo and blue a photo inside the
			// run.
			if (ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.displayedFirstPhotoIndex == ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.approachingPhotoIndex)
				firstPhotoMarker.GetComponent<Renderer> ().material.color = Color.red; // run boundary
			else if (ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.displayedFirstPhotoIndex == ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.exitingPhotoIndex)
				firstPhotoMarker.GetComponent<Renderer> ().material.color = Color.green; // run boundary
			else
				firstPhotoMarker.GetComponent<Renderer> ().material.color = Color.blue; // in run

			if (ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.displayedLastPhotoIndex == ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.approachingPhotoIndex)
				lastPhotoMarker.GetComponent<Renderer> ().material.color = Color.red;
			else if (ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.displayedLastPhotoIndex == ConfigurationFilesLoader.FlyPlanLoader_Instance.selectedRun.exitingPhotoIndex)
				lastPhotoMarker.GetComponent<Renderer> ().material.color = Color.green;
			else
				lastPhotoMarker.GetComponent<Renderer> ().material.color = Color.blue;
		} // end of >DebugDisplay()
    #endregion /// Debugging Methods
  } // end of >SelectedRun
} // end of >namespace
