/*
 * Component with its own ferry mode flag, false until set, apart from FerryModeButtonScript's
 * static one.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class FerryPlanLoader : MonoBehaviour
    {
        public bool IsFerryMode;
    }
}
