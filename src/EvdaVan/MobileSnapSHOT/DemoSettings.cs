/*
 * Holds speed, rotation speed and accuracy values for two demo motions, plus a collision offset,
 * as a Serializable class so Unity can store the values with the objects that hold it.
 */
using UnityEngine;
using System;
namespace EvdaVan.MobileSnapSHOT
{
    [Serializable]
    public class DemoSettings
    {
        public float DemoCircleSpeed = 0.5f;
        public float DemoCircleRotSpeed = 0.25f;
        public float DemoCircleAccuracy = 2f;

        public float DemoRunSpeed = 0.1f;
        public float DemoRunRotSpeed = 2;
        public float DemoRunAccuracy = 0.1f;

        public float CollisionOffset = 1f;               

        public DemoSettings()
        {

        }

        /// <summary>
        /// Copies every field from ds into this instance one by one, so a new field must be added
        /// here as well; a null ds throws.
        /// </summary>
        public void Copy(DemoSettings ds)
        {
            DemoCircleSpeed = ds.DemoCircleSpeed;
            DemoCircleRotSpeed = ds.DemoCircleRotSpeed;
            DemoCircleAccuracy = ds.DemoCircleAccuracy;

            DemoRunSpeed = ds.DemoRunSpeed;
            DemoRunRotSpeed = ds.DemoRunRotSpeed;
            DemoRunAccuracy = ds.DemoRunAccuracy;
            CollisionOffset = ds.CollisionOffset;
        }

    }
}
