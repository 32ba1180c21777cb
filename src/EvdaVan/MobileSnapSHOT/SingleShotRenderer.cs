using System;

using UnityEngine;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT
{
  /// <summary>
  /// This class renders the Single SHOT in the controller.
  /// </summary>
  public class SingleShotRenderer
  {
    private VectorLine SingleShotLine;
    private VectorPoints SingleShotDot;

    /// <summary>
    /// Create the single shot
    /// </summary>
    /// <param name="parent">The parent to draw the single shot into</param>
    /// <param name="strip">The current run/strip</param>
    /// <param name="pos">The position of the single shot</param>
    /// <param name="size">The size of the single shot</param>
    public void 
    CreateSingleShot(Transform parent, FlyPlanStrip strip, Vector3 pos, float size)
    {
      // The rectangle is a square centred on pos. A size of 10 gives corners at (-5,+5) and
      // (+5,-5) in x/z.
      float halfSize = size * 0.5f;
  
      Vector3 p1 = pos + new Vector3(-halfSize, 0, halfSize);
      Vector3 p2 = pos + new Vector3(halfSize, 0, -halfSize);

      // IMPORTANT: Needed for when running in Controller and using debug render features.
      string debugName = "Strip id:" + strip.id + ",sectionId:" + strip.sectionId
                       + ",legId:" + strip.legId + ",userId:" + strip.userId;
  
      // Renders a line to display the extent of the single shot being flown
      SingleShotLine = new VectorLine(debugName + "-Singleshot Rect",
                                             new Vector3[8], ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, 1);

      // Parenting the line under the given transform makes it move and hide with that parent.
      SingleShotLine.vectorObject.transform.parent = parent;
      // The 8-point array holds the four edges as pairs of points.
      SingleShotLine.MakeRect(p1, p2);
      SingleShotLine.vectorObject.GetComponent<Renderer>().material.color = 
        RenderHelper.GetColor32(custom_colors.VIOLETRED_1, 255);
      SingleShotLine.Draw3D();

  
      // Renders a point to display the extent of the singles chot being flown.
      SingleShotDot = new VectorPoints(debugName + "-Singleshot Dot", new Vector3[] {pos}, 
                                              ConfigurationFilesLoader.FlyPlanLoader_Instance.DotMaterial, 1);
      SingleShotDot.vectorObject.transform.parent = parent;
      SingleShotDot.Draw3D();

    } // end of >CreateSingleShot()

    public void 
    EnableSingleShot(bool enable)
    {
      // The rectangle is switched off whatever the argument. Only the dot follows enable.
      SingleShotLine.active = false; 
      SingleShotDot.active = enable; 
    } // end of >EnableSingleShot()

    public void 
    UpdateSingleShot(float linewidth)
    {
      SingleShotLine.lineWidth = linewidth;
      SingleShotLine.Draw3D();
      // The dot is drawn six times the line width so it stays visible over the line.
      SingleShotDot.lineWidth = linewidth * 6;
      SingleShotDot.Draw3D();
    } // end of >UpdateSingleShot() 
  } // end of >SingleShotRenderer
} // end of >namespace
