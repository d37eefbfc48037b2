/*
 * Holds a static ferry mode flag, which the scene resets to false before loading a plan.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class FerryModeButtonScript : MonoBehaviour
    {
        public static bool isFerryMode;
    }
}
