using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
namespace EvdaVan.MobileSnapSHOT {
/// <summary>
/// Airspace class for airspaces in the flypands scene
/// </summary>
[System.Serializable]
public class Airspace
{
    #region Members marked with serializable.
    public long template_nr;
    public string template_name;
    public long back_nr;
    public string ICAO;
    public string information;
    public AirspaceCategories category;
    public subCategories subCategory;
    public Color color;
    public Color prevColor;
    public Vector3 center;
    public float minimumHeightInFeet;
    public float maximumHeightInFeet;
    public bool markerShown;
    #endregion
    public GameObject InfoObject;
    public AirspaceInfoScript InfoScript;
    public GameObject center2D;
    public GameObject template_nrLabel;
    public GameObject template_nameLabel;
    public GameObject back_nrLabel;
    public GameObject icaoLabel;
    public GameObject informationLabel;
    public GameObject categoryLabel;
    public GameObject subcategoryLabel;
    public GameObject lowupperlimitLabel;
    public List<Vector3> positions = new List<Vector3>();
    public VectorLine AirspacePoints;
    public List<Vector3> Points;
    public List<Vector3> flatpositions = new List<Vector3>();
    /// <summary>
    /// Represents the categories of the airspace
    /// </summary>
    public enum AirspaceCategories
    {
        None,
        Controlled,
        Restricted
    }
    /// <summary>
    /// Represents the subcategories of the airspace
    /// </summary>
    public enum subCategories
    {
        None,
        ClassA,
        ClassB,
        ClassC,
        ClassD,
        RadarZone,
        TerminalControlArea,
        ControlArea,
        Restricted,
        MilitaryAlert,
        Prohibited,
        Alert,
        Warning,
        Unknown
    }
    /// <summary>
    /// Color when the airspace is intersected over each other.
    /// </summary>
    public static readonly Color intersectedColor = Color.red;

    /// <summary>
    /// Toggle a airspace 2D display.
    /// </summary>
    public void ToggleAirspace2DDisplay(bool enable)
    {
        AirspacePoints.active = enable;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="Airspace"/> class.
    /// </summary>
    public Airspace() { }
    /// <summary>
    /// Convert the Airspace information to string.
    /// </summary>
    /// <returns>A string that represents the current Airspace object.</returns>
    public override string ToString()
    {
        string str = string.Empty;
        str += "Airspace " + this.back_nr + "-" + this.template_nr + "-" + this.template_name + "-" +
                this.ICAO + "-" + this.information + "-" + this.category + "-" + this.subCategory;
        return str;
    }
    /// <summary>
    /// Gets the color to display.
    /// </summary>
    /// <value>
    /// The color to display.
    /// </value>
    public Color displayColor
    {
        // Red overrides the stored colour while intersected is set; UpdateAirspaceColor must be
        // called for the line to show a change.
        get
        {
            //If the airspace is intersecting other airspace, use the intersected color
            if (intersected)
            {
                return intersectedColor;
            }
            //Otherwise, use the regular color
            else
            {
                return color;
            }
        }
    }
    #region CreateAirspace
    /// <summary>
    /// Appends to flatpositions without clearing it, so calling this twice duplicates the outline
    /// points.
    /// </summary>
    public void displayAirspace()
    {
        // Start the bounds at opposite infinities so the first position always replaces both
        // minimum and maximum on each axis.
        minPosX = float.PositiveInfinity;
        minPosZ = float.PositiveInfinity;
        maxPosX = float.NegativeInfinity;
        maxPosZ = float.NegativeInfinity;
        for (int i = 0; i < positions.Count; i++)
        {
            // Positions are flattened onto a plane 0.75 below the strip height, so the outline
            // draws just under the flight-plan strips.
            flatpositions.Add(new Vector3(positions[i].x, FlyPlanStrip.Height - 0.75f, positions[i].z));
            // Each point is compared against both min and max, so a single position sets both
            // and width is zero.
            if (positions[i].x < minPosX)
                minPosX = positions[i].x;
            if (positions[i].x > maxPosX)
                maxPosX = positions[i].x;
            if (positions[i].z < minPosZ)
                minPosZ = positions[i].z;
            if (positions[i].z > maxPosZ)
                maxPosZ = positions[i].z;
        }

        // Width and depth are the axis-aligned bounding box of the raw positions, e.g. x from 10
        // to 40 gives width 30.
        width = Mathf.Abs(maxPosX - minPosX);
        depth = Mathf.Abs(maxPosZ - minPosZ);



    }
    public void DrawVectorAirspace()
    {
        var points = flatpositions.ToArray();

        // Must run after displayAirspace has filled flatpositions, otherwise the line has no
        // points.
        AirspacePoints = new VectorLine("Airspace #" + back_nr + ": " + template_name, points, ConfigurationFilesLoader.FlyPlanLoader_Instance.LineMaterial, ConfigurationFilesLoader.AirspaceLoader_Instance.LineWidth, LineType.Continuous, Joins.Weld);
        Color32 cyan = RenderHelper.GetColor32(custom_colors.SNAPSHOT_CYAN, 0);
        // A cyan airspace is switched to the dark cyan variant with full alpha before its colour
        // is applied.
        if (RenderHelper.IsEqualColor(color, cyan))
        {
            color = RenderHelper.GetColor32(custom_colors.SNAPSHOT_CYAN_DARK, 255);
        }

        // The colour comes from displayColor, so an intersected airspace is drawn red regardless
        // of its own colour.
        AirspacePoints.vectorObject.GetComponent<Renderer>().material.color = displayColor;
        AirspacePoints.vectorObject.transform.parent = ConfigurationFilesLoader.AirspaceLoader_Instance.Line2DParent.transform;
        AirspacePoints.vectorObject.transform.tag = "Airspace2D";
        AirspacePoints.Draw3D();
    }

    public void UpdateAirspaceLineWidth()
    {
        float initialWidth = ConfigurationFilesLoader.AirspaceLoader_Instance.LineWidth;
        float intersectedWidth = ConfigurationFilesLoader.AirspaceLoader_Instance.RedAirspaceLineWidth;
        // The line object is hidden while its width is changed and redrawn, and shown again only
        // after Draw3D.
        AirspacePoints.vectorObject.SetActive(false);
        if (!intersected)
        {
            AirspacePoints.lineWidth = initialWidth;
        }
        else
        {
            AirspacePoints.lineWidth = intersectedWidth;
        }

        AirspacePoints.Draw3D();
        AirspacePoints.vectorObject.SetActive(true);
    }
    public void UpdateAirspaceColor()
    {
        AirspacePoints.vectorObject.GetComponent<Renderer>().material.color = displayColor;
        AirspacePoints.Draw3D();
    }

    /// <summary>
    /// Requires DrawVectorAirspace to have created the line object; the trigger box uses the
    /// flattened centre and the bounds from displayAirspace.
    /// </summary>
    public void SetAirspaceCollider()
    {
        // Adds a new trigger component on every call, and GetComponent then returns the first one,
        // so repeated calls stack components.
        AirspacePoints.vectorObject.AddComponent<FlightPlanTrigger>();
        AirspacePoints.vectorObject.GetComponent<FlightPlanTrigger>().TriggerType = fp_trigger_types.AIRSPACE;
        AirspacePoints.vectorObject.GetComponent<FlightPlanTrigger>().Center = new Vector3(center.x, FlyPlanStrip.Height, center.z);
        AirspacePoints.vectorObject.GetComponent<FlightPlanTrigger>().Width = width;
        AirspacePoints.vectorObject.GetComponent<FlightPlanTrigger>().Depth = depth;
    }

    #endregion
    public float minPosX;
    public float minPosZ;
    public float maxPosX;
    public float maxPosZ;
    public float width;
    public float depth;

    private BoxCollider boxCollider;

    /// <summary>
    /// Flag if there is another airspace intersecting
    /// </summary>
    public bool intersected;
    public bool isResetn = true;

    /// <summary>
    /// The start idx of the airspace points
    /// </summary>
    public int StartIndex;
    /// <summary>
    /// The end idx of the airspace points
    /// </summary>
    public int EndIndex;
}
}
