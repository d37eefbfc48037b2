/*
 * Extension helpers over Unity's transform hierarchy: find a descendant by name, get a child by
 * index, count children, list them as an array, set a world position, and switch all direct
 * children on or off. GetChildrenArray builds on GetChildCount and GetChildGameObject, and
 * SetActiveChildren builds on GetChildrenArray.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// A descendant by name, searched depth first; null when there is none.
        /// </summary>
        public static Transform FindChildTransform(this Transform transform, string name)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                // A child is checked by name, then its whole subtree, before the next sibling, so
                // a deep match under an earlier child wins over a later direct child.
                Transform found = child.name == name ? child : child.FindChildTransform(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static Transform FindChildTransform(this GameObject gameObject, string name)
        {
            return gameObject.transform.FindChildTransform(name);
        }

        public static GameObject GetChildGameObject(this Transform transform, int index)
        {
            // The index must be within the child count.
            return transform.GetChild(index).gameObject;
        }

        public static GameObject GetChildGameObject(this GameObject gameObject, int index)
        {
            return gameObject.transform.GetChildGameObject(index);
        }

        public static int GetChildCount(this GameObject gameObject)
        {
            return gameObject.transform.childCount;
        }

        public static GameObject[] GetChildrenArray(this GameObject gameObject)
        {
            // A snapshot in child order; an object with no children gives an empty array.
            GameObject[] children = new GameObject[gameObject.GetChildCount()];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = gameObject.GetChildGameObject(i);
            }
            return children;
        }

        public static void SetPosition(this Transform transform, Vector3 position)
        {
            transform.position = position;
        }

        public static void SetActiveChildren(this GameObject gameObject, bool active)
        {
            // Only direct children change; deeper descendants keep their own active flags.
            foreach (GameObject child in gameObject.GetChildrenArray())
            {
                child.SetActive(active);
            }
        }
    }
}
