/*
 * Holds the base LineWidth, 0.5, that strip and photo tick lines start from.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class AirspaceLoader : MonoBehaviour
    {
        public float LineWidth = 0.5f;
    }
}
