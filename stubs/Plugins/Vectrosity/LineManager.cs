// Stand-in for the Vectrosity plug-in: the component that keeps lines drawn each frame; RemoveLine stops that.
using UnityEngine;

namespace Vectrosity
{
    public class LineManager : MonoBehaviour
    {
        public void RemoveLine(VectorLine vectorLine)
        {
            if (vectorLine != null)
            {
                vectorLine.autoDraw = false;
            }
        }
    }
}
