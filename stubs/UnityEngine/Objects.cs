// Stand-in for the Unity engine (UnityEngine): the scene objects and components that the project's
// scripts call, kept in memory so that the scripts run without Unity. Written here, not Unity's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
            }
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>Active objects only, as in Unity.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Nothing is returned here, where Unity returns a Coroutine. The routine also runs in
        /// Frames apart from this behaviour, so deactivating the object does not stop it, as it
        /// would in Unity.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Frames.StartCoroutine(routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Positions are kept in world space; moving an object moves its children with it. The
    /// rotation is what setting up gives.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 worldPosition;
        private Quaternion rotation = Quaternion.identity;

        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return worldPosition; }
            set
            {
                Vector3 delta = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children)
                {
                    child.position += delta;
                }
            }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parent == null ? 0 : parent.children.IndexOf(this);
        }

        /// <summary>A direct child by name, as the old Unity call did.</summary>
        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(child => child.name == name);
        }

        /// <summary>
        /// Passing null throws here, since newParent.children is read; Unity takes null and makes
        /// the object a root.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            newParent.children.Add(this);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - worldPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        /// <summary>The drawn box around the object's position, set by the code that draws it.</summary>
        public Bounds localBounds;

        /// <summary>
        /// Only the position is added here; Unity's world bounds also follow the object's scale and
        /// rotation.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position + localBounds.center, localBounds.size); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
