using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// A strip's two end points, which a finger drags, and their colliders.
    /// </summary>
    public class StripEndPoints
    {
        public GameObject StartPoint;
        public GameObject EndPoint;
        public BoxCollider StartCollider;
        public BoxCollider EndCollider;
    }
}
