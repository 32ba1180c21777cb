using System;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
  /// <summary>
  /// This class supports the Continuous Run In Chain Feature.
  /// It holds the information/data to position the next run in the chain
  /// to start at the the [start position|middle position|end position] of the end of the current run
  /// </summary>
  [Serializable]
  public class NextRunInChain
  {
    /// <summary>
    /// Strip of the next run, with three points on it, start, middle and end, where the chained run
    /// can begin. reset() clears all four back to null and zero.
    /// </summary>
    public FlyPlanStrip strip;
    public Vector3 startPosition;
    public Vector3 middlePosition;
    public Vector3 endPosition;
        
    /// <summary>
    /// default constructor
    /// </summary>
    public NextRunInChain() { 
    }

    /// <summary>
    /// Resets the next run in chain to its defaults
    /// </summary>
    public void reset()
    {
      strip = null;
      startPosition = Vector3.zero;
      middlePosition = Vector3.zero;
      endPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns a string that represents the current object
    /// </summary>
    /// <returns>A string that represents the current object</returns>
    public override String ToString()
    {
      // Lists the three positions in order, start first, then middle, then end.
      string s = startPosition.toStringExt() + " --> "
               + middlePosition.toStringExt() + " --> "
               + endPosition.toStringExt();
      return s;
    } // end of > ToString()

  } // end of >NextRunInChain
} // end of namespace
