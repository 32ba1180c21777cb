using UnityEngine;
using System;
using EvdaVan.MobileSnapSHOT;

namespace EvdaVan.MobileSnapSHOT
{
  [Serializable]
  public class StripNumber
  {    
    public int id;
    public int userId;
    public int sectionId;
    public int legId;
    
    public GameObject StartNumber;
    public GameObject EndNumber;
   
    /// <summary>
    /// Initialize the starting and ending strip numbers
    /// </summary>
    /// <param name="strip">The current run strip</param>
    /// <param name="offsetY">The y offset of the strip</param>
    public void
    InitStripNumbers(FlyPlanStrip strip, float offsetY)
    {
      /// Save the id information (needed for strip number processing later).
      id = (int) strip.id;
      // These ids are stored for later strip number lookups and are reused in the object names.
      userId = (int) strip.userId;
      sectionId = (int) strip.sectionId;
      legId = (int) strip.legId;

      /// 1. Reference the starting strip number from the line number prefab.
      StartNumber = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.StripNumberPrefab, 
                                           Vector3.zero, ConfigurationFilesLoader.FlyPlanLoader_Instance.StripNumberPrefab.transform.rotation);
      // Grouped under the number parent for this leg.
      StartNumber.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsNumbersParent(legId)); 

      // The name encodes id, section, leg and user id plus -Start or -End, so each label can be
      // told apart by name.
      StartNumber.name = "Strip Number id:" + id 
        + ",sectionId:" + sectionId + ",legId:" + legId + ",userId:" + userId + "-Start";

      /// 2. Tag it as being the starting line number.
      StartNumber.tag = "StartStripNumber"; 
      
      /// 3. Reference the orginal starting position for the strip.  We need to subtract a bit to move us forwards down
      ///    to the original start position so we can be drawn on top and away from the required ending line number.
      StartNumber.transform.position = strip.GetFlatOriginalStartPosition() - Vector3.Normalize(strip.GetFlatDirection()) * 0.25f;

      /// 4. Change the direction to the end of the line (default for a line number is lying down), this will make it stand up.
      StartNumber.transform.localEulerAngles = new Vector3(90, 0, 0);

      /// 5. Set the local scalation of the strip number in the "global" scene (not applied to the parent).
      StartNumber.transform.localScale = new Vector3(0.025f, 0.025f, 1);

      /// 6. Set the userId ("display text")
      var text = StartNumber.GetComponent<TextMesh>();
      // The label text is the user id, not the internal id.
      text.text = userId.ToString();

      /// 7. Move the strip number to the appropriate position in the y dimension
      StartNumber.transform.SetPositionY(StartNumber.transform.position.y - offsetY);
      
      /// 1. Reference the ending strip number from the line number prefab.
      EndNumber = GameObject.Instantiate(ConfigurationFilesLoader.FlyPlanLoader_Instance.StripNumberPrefab, 
                                         Vector3.zero, ConfigurationFilesLoader.FlyPlanLoader_Instance.StripNumberPrefab.transform.rotation);
      // Same leg parent as the start label. The end label sits 0.25 past the end point along the
      // strip direction, mirroring the start label placed 0.25 before the start.
      EndNumber.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsNumbersParent(legId));
      EndNumber.name = "Strip Number id:" + id 
      + ",sectionId:" + sectionId + ",legId:" + legId + ",userId:" + userId + "-End";

      /// 2. Tag it as being the ending line number.
      EndNumber.tag = "EndStripNumber";
      
      /// 3. Reference the orginal ending position for the strip.  We need to add a bit to move us forwards up
      ///    to the original end position so we can be drawn on top and away from the required starting line number.
      EndNumber.transform.position = strip.GetFlatOriginalEndPosition() + UnityEngine.Vector3.Normalize(strip.GetFlatDirection()) * 0.25f;

      /// 4. Change the direction to the end of the line (default for a line number is lying down), this will make it stand up.
      EndNumber.transform.localEulerAngles = new Vector3(90, 0, 0);

      /// 5. Set the local scalation of the strip number in the "global" scene (not applied to the parent).
      EndNumber.transform.localScale = new Vector3(0.025f, 0.025f, 1);

      /// 6. Set the userId ("display text")
      text = EndNumber.GetComponent<TextMesh>();
      // Both labels show the same user id, one at each end of the strip.
      text.text = userId.ToString();

      /// 7. Move the strip number to the appropriate position in the y dimension
      EndNumber.transform.SetPositionY(EndNumber.transform.position.y - offsetY);
    } // end of >InitStripNumbers()
  } // end of >StripNumber
} // end of >namespace
