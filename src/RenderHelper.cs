using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public static class RenderHelper
    {
        /// <summary>
        /// Shows or hides the MeshRenderer of each active object with the tag.
        /// </summary>
        public static void ToggleObjectsMeshRenderer(string tag, bool enable)
        {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
            {
                go.GetComponent<MeshRenderer>().enabled = enable;
            }
        }
    }
}
