/*
 * Creates and holds the two marker objects for one flight-plan strip, one at its start and one at
 * its end. InitStartEndPoints picks a bottom and a top material from the strip's legId and builds
 * each marker with FlightPlanMeshGenerator.GenerateEndPoint. It places each marker at the strip's
 * flat original start or end plus the leg offset, turns it toward the strip's flat midpoint and
 * gives it a disabled box collider. The Scale and Reset methods enlarge a selected marker and
 * later put its scale back, using one saved scale for both markers.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{ 
    public class LinePoints
    {
        public GameObject   StartPoint;
        public BoxCollider  StartCollider;
        public GameObject   StartFootprint;
        public GameObject   EndPoint;
        public BoxCollider  EndCollider;
        public GameObject   EndFootprint;
        public Material     BottomMaterial;
        public Material     TopMaterial;
        public FlyPlanStrip Strip;
        public GameObject   StartSubMesh;
        public GameObject   EndSubMesh;
        /// <summary>
        /// Holds the scale saved by whichever of ScaleStartSelected or ScaleEndSelected ran last.
        /// Both Reset methods restore this one value, so each enlargement should be undone before
        /// the other marker is enlarged.
        /// </summary>
        private Vector3     _prevScale;
        /// <summary>
        /// Factor applied on selection. For example, a scale of (1, 1, 1) becomes (2, 2, 2).
        /// </summary>
        private float       _selectedScale = 2;


        /// <summary>
        /// Сохраним первоначальное положение конечных точек
        /// </summary>
        public void InitStartEndPoints(FlyPlanStrip strip)
        {
            this.Strip = strip;

            // legId values 1, 2 and 3 each choose a material pair. Any other value leaves
            // BottomMaterial and TopMaterial as they were, which is null on a fresh instance.
            switch (strip.legId)
            {
                case 1:
                    BottomMaterial = ConfigurationFilesLoader.FlyPlanLoader_Instance.EndPointOnMaterial;
                    TopMaterial    = ConfigurationFilesLoader.FlyPlanLoader_Instance.EndPointBlueMaterial;
                    break;
                case 2:
                    BottomMaterial = ConfigurationFilesLoader.FlyPlanLoader_Instance.EndPointOnRedMaterial;
                    TopMaterial    = ConfigurationFilesLoader.FlyPlanLoader_Instance.EndPointRedMaterial;
                    break;
                case 3:
                    BottomMaterial = ConfigurationFilesLoader.FlyPlanLoader_Instance.EndPointOnBlackMaterial;
                    TopMaterial    = ConfigurationFilesLoader.FlyPlanLoader_Instance.EndPointBlackMaterial;
                    break;
            }

            #region StartPoint

            StartPoint = FlightPlanMeshGenerator.GenerateEndPoint(BottomMaterial, TopMaterial);
            StartPoint.GetComponent<Renderer>().sharedMaterial = BottomMaterial;
            StartPoint.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsEndPointsParent(strip.legId));
                       
            StartPoint.name                  =  "Start Point id:" + Strip.id + ",sectionId:" + Strip.sectionId + ",legId:" + Strip.legId + ",userId:" + Strip.userId;
            StartPoint.tag                   = "StartPoint";

            // The marker is placed at the flat start plus the leg offset and then aimed at the
            // flat midpoint. The next line turns the LookAt result by a further -90 degrees on x
            // and -180 degrees on y.
            StartPoint.transform.position    = Strip.GetFlatOriginalStartPosition() + Strip.LegOffset;
            StartPoint.transform.LookAt(Strip.GetFlatCurrentMidPoint());
            StartPoint.transform.localEulerAngles = new Vector3(StartPoint.transform.localEulerAngles.x - 90f, StartPoint.transform.localEulerAngles.y - 180, StartPoint.transform.localEulerAngles.z);
                       

            // The start marker's scale is read once here and reused below for the end marker's
            // collider, so both colliders get the same size.
            float localScaleX = StartPoint.transform.localScale.x;
            float localScaleY = StartPoint.transform.localScale.y;
            float localScaleZ = StartPoint.transform.localScale.z;

            StartPoint.AddComponent<BoxCollider>();
            StartCollider      = StartPoint.GetComponent<BoxCollider>();
            StartCollider.size = new Vector3(localScaleX, localScaleY, localScaleZ);
            // Colliders start disabled, and nothing in this class enables them.
            StartCollider.enabled = false;
            // Child 0 of the generated marker takes TopMaterial and the same tag as its parent, so
            // a hit on either part reports StartPoint.
            StartSubMesh = StartPoint.transform.GetChild(0).gameObject;

            StartSubMesh.GetComponent<Renderer>().sharedMaterial = TopMaterial;
            StartSubMesh.tag = "StartPoint";

            #endregion

            #region EndPoint

            EndPoint = FlightPlanMeshGenerator.GenerateEndPoint(BottomMaterial, TopMaterial);
            EndPoint.GetComponent<Renderer>().sharedMaterial = BottomMaterial;
            EndPoint.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanStripsEndPointsParent(strip.legId));
            EndPoint.name = "End Point id:" + Strip.id + ",sectionId:" + Strip.sectionId + ",legId:" + Strip.legId + ",userId:" + Strip.userId;
            EndPoint.tag  = "EndPoint";
            EndPoint.transform.position = Strip.GetFlatOriginalEndPosition() + Strip.LegOffset;
            EndPoint.transform.LookAt(Strip.GetFlatCurrentMidPoint());
            EndPoint.transform.localEulerAngles = new Vector3(EndPoint.transform.localEulerAngles.x - 90f, EndPoint.transform.localEulerAngles.y - 180, EndPoint.transform.localEulerAngles.z);

            EndPoint.AddComponent<BoxCollider>();
            EndCollider = EndPoint.GetComponent<BoxCollider>();
            EndCollider.size = new Vector3(localScaleX, localScaleY, localScaleZ);
            EndCollider.enabled = false;
            EndSubMesh = EndPoint.transform.GetChild(0).gameObject;

            EndSubMesh.GetComponent<Renderer>().sharedMaterial = TopMaterial;
            EndSubMesh.tag = "EndPoint";

            #endregion
        }


        /// <summary>
        /// Saves the start marker's current scale for ResetStartScale, then multiplies it by
        /// _selectedScale.
        /// </summary>
        public void ScaleStartSelected()
        {
            _prevScale = StartPoint.transform.localScale;
            StartPoint.transform.localScale *= _selectedScale;
        }

        public void ScaleEndSelected()
        {
            _prevScale = EndPoint.transform.localScale;
            EndPoint.transform.localScale *= _selectedScale;
        }




        /// <summary>
        /// Restores the saved scale. If ScaleEndSelected ran after ScaleStartSelected, this applies
        /// the end marker's saved scale instead.
        /// </summary>
        public void ResetStartScale()
        {
            StartPoint.transform.localScale = _prevScale;            
        }

        public void ResetEndScale()
        {
            EndPoint.transform.localScale = _prevScale;
        }


    }
}
