/*
 * Holds one static photo tick flag, true by default; the scene resets it before loading.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class DisplayOptionCommands : MonoBehaviour
    {
        public static bool isPhotoTickEnabled = true;
    }
}
