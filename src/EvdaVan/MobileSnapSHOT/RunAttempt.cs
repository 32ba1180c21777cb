using UnityEngine;
using System;

namespace EvdaVan.MobileSnapSHOT
{
  /// <summary>
  /// The structure to hold the Run attempt information
  /// </summary>
  public struct RunAttempt
  {
    /// <summary>
    /// Compared by value in isSameAs, along with the x/z of both end points.
    /// </summary>
    public int stripId;
    public Vector3 fromPos;
    public Vector3 toPos;

    /// <summary>
    /// Returns a string that represents the current object
    /// </summary>
    /// <returns>A string that represents the current object</returns>
    public override String ToString()
    {
      string s = string.Empty;
      s += "RunAttempt " + stripId + ": [" + fromPos.x + "," + fromPos.y + "," + fromPos.z + "] -->" 
                         + " [" + toPos.x + "," + toPos.y + "," + toPos.z + "] ";
      return s;
    } // end of >ToString()

    /// <summary>
    /// Is a specified run the same as this run attempt?
    /// </summary>
    /// <param name="other">The run to compare to</param>
    /// <returns>true if this run and the supplied parameter is the "same"; else false</returns>
    public bool
    isSameAs(RunAttempt other)
    {
      // Height (y) is ignored, so two attempts at different altitudes over the same ground track
      // count as the same. Coordinates must match exactly as floats, with no tolerance.
      return (stripId == other.stripId 
                       && fromPos.x == other.fromPos.x && fromPos.z == other.fromPos.z 
                       && toPos.x == other.toPos.x && toPos.z == other.toPos.z);
    }// end of >isSameAs()
  } // end of >RunAttempt
} // end of >namespace
