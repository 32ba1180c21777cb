/*
 * Creates six end-point triangles under this object when it starts, one filled and one border
 * triangle for each of legs 1 to 3. Each triangle gets fixed arguments and is parented here. Start
 * sets status to On and selected to true, and only the filled triangles receive setStatus. Update
 * re-sends status and selected to list entries 0, 2 and 4, the filled triangles, whenever either
 * public field differs from its stored previous value.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EvdaVan.MobileSnapSHOT {
    public class EndPointTriangleCreator : MonoBehaviour {

        public List<EndPointTriangles> triangles = new List<EndPointTriangles>();

        // ---------------- Status -------------------
        public EndPointTriangles.StatusChoices status = EndPointTriangles.StatusChoices.NA;
        /// <summary>
        /// Previous values that Update compares against to detect a change.
        /// </summary>
        private EndPointTriangles.StatusChoices status_prev = EndPointTriangles.StatusChoices.NA;
        public bool selected = false;
        private bool selected_prev = false;
        private EndPointTriangles triangle1;
        private EndPointTriangles triangle2;

        // Use this for initialization
        void Start() {
            status = EndPointTriangles.StatusChoices.On;
            selected = true;

            // Initialize all the triangles
            EndPointTriangles triangle = new EndPointTriangles();
            // Filled triangles pass false as the third argument and border triangles true; only
            // the filled ones are given setStatus here and in Update.
            triangle.initializeTriangles("Triangle-filled-leg 1", 1, false);
            triangle.updateTriangle(new Vector3(1,1,1), 1, 0, 0.1f);
            triangle.setStatus(status, selected);
            triangle.setParent(transform);
            triangles.Add(triangle);

             triangle = new EndPointTriangles();
            triangle.initializeTriangles("Triangle-border-leg 1", 1, true);
            triangle.updateTriangle(new Vector3(2,2,2), 1, 0, 0.1f);
            triangle.setParent(transform);
            triangles.Add(triangle);

            //--------------------------------------
            triangle = new EndPointTriangles();
            triangle.initializeTriangles("Triangle-filled-leg 2", 2, false);
            triangle.updateTriangle(new Vector3(3,3,3), 1, 0, 0.1f);
            triangle.setStatus(status, selected);
            triangle.setParent(transform);
            triangles.Add(triangle);

             triangle = new EndPointTriangles();
            triangle.initializeTriangles("Triangle-border-leg 2", 2, true);
            triangle.updateTriangle(new Vector3(4,4,4), 1, 0, 0.1f);
            triangle.setParent(transform);
            triangles.Add(triangle);

            //------------------------------
            triangle = new EndPointTriangles();
            triangle.initializeTriangles("Triangle-filled-leg 3", 3, false);
            triangle.updateTriangle(new Vector3(5,5,5), 1, 0, 0.1f);
            triangle.setStatus(status, selected);
            triangle.setParent(transform);
            triangles.Add(triangle);

            triangle = new EndPointTriangles();
            triangle.initializeTriangles("Triangle-border-leg 3", 3, true);
            triangle.updateTriangle(new Vector3(6,6,6), 1, 0, 0.1f);
            triangle.setParent(transform);
            triangles.Add(triangle);
        }
        
        // Update is called once per frame
        void Update() {
            // ------------------ Set Status -------------
            if (this.status != this.status_prev || this.selected != this.selected_prev)
            {
                // Indices 0, 2 and 4 are the filled triangles only because of the order Start adds
                // them, so that order must be kept.
                triangles[0].setStatus(this.status, this.selected);
                triangles[2].setStatus(this.status, this.selected);
                triangles[4].setStatus(this.status, this.selected);
            }

        }
    }
}
