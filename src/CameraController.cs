using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class CameraController : MonoBehaviour
    {
        public bool IsTrackup;

        /// <summary>
        /// The camera's height over the map, which lies at y = 0.
        /// </summary>
        public float GetCameraDistance()
        {
            return transform.position.y;
        }
    }
}
