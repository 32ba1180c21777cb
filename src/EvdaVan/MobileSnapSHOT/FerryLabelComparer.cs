/*
 * Orders label GameObjects by ascending world z position, for use with sorting; their x and y
 * positions play no part.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EvdaVan.MobileSnapSHOT
{
    public class FerryLabelComparer : IComparer<GameObject>
    {
       public int Compare(GameObject label1, GameObject label2)
       {
           Vector3 pos1 = label1.transform.position;
           Vector3 pos2 = label2.transform.position;

           return pos1.z.CompareTo(pos2.z);
       }
    }
}
