// Stand-in for Vectrosity (an asset-store line-drawing plug-in): a line of points drawn as one
// object with a MeshRenderer, whose bounds stand for the drawn mesh. Written here from the project's
// calls, not the plug-in's code.
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        public Vector3[] points3;
        public float lineWidth;
        public GameObject vectorObject;

        public VectorLine(string name, Vector3[] points, float width)
        {
            points3 = points;
            lineWidth = width;
            vectorObject = new GameObject(name);
            vectorObject.AddComponent<MeshRenderer>();
        }

        public Color color
        {
            get { return vectorObject.GetComponent<MeshRenderer>().material.color; }
            set { vectorObject.GetComponent<MeshRenderer>().material.color = value; }
        }

        public bool active
        {
            get { return vectorObject.activeSelf; }
            set { vectorObject.SetActive(value); }
        }

        /// <summary>Sets the renderer's bounds to the points, widened by the line width.</summary>
        public void Draw3D()
        {
            Vector3 min = points3[0], max = points3[0];
            foreach (Vector3 point in points3)
            {
                min = Vector3.Min(min, point);
                max = Vector3.Max(max, point);
            }
            vectorObject.GetComponent<MeshRenderer>().localBounds = new Bounds((min + max) / 2 - vectorObject.transform.position,
                max - min + Vector3.one * lineWidth);
        }
    }
}
