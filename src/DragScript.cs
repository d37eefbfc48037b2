using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// The state of a finger drag on the map, set by the finger handling.
    /// </summary>
    public class DragScript : MonoBehaviour
    {
        public static bool IsDrag;
        public static bool isFoundEndPoint;
        public static bool isEndPointSelected;
        //where the finger is, on the map
        public static Vector3 globalDrags;
    }
}
