using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// The run select panel; while its object is active, strips can't be tapped.
    /// </summary>
    public class RunSelectScript : MonoBehaviour
    {
    }
}
