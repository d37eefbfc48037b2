/*
 * Holds a static third person flag, which the scene resets to false before loading.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class ThirdPersonButtonScript : MonoBehaviour
    {
        public static bool IsThirdPerson;
    }
}
