using System.Collections.Generic;

// Stands in for the Unity engine: scene objects, their components and scripts, with only what
// the scripts call. The host's part that runs them is in Host.cs.
namespace UnityEngine {

    public class Object {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        public string name;

        // False for null and for destroyed objects, as in `if (ship1 && !ship2)`.
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        // Clones a GameObject, or the GameObject of a component and gives the clone's match.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            if (original is GameObject g) {
                return g.Clone(position, rotation) as T;
            }
            Component c = original as Component;
            return c.gameObject.Clone(position, rotation).components[c.gameObject.components.IndexOf(c)] as T;
        }

        // A copy with its own id, as a clone is a new object.
        internal Object Copy() {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) {
            Host.Destroy(obj);
        }
    }

    public class GameObject : Object {
        public Transform transform;
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        // Joins the running scene.
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Null when absent; a subclass matches.
        public T GetComponent<T>() {
            foreach (Component c in components) {
                if (c is T found) {
                    return found;
                }
            }
            return default(T);
        }

        internal GameObject Clone(Vector3 position, Quaternion rotation) {
            GameObject copy = new GameObject(name + "(Clone)");
            copy.layer = layer;
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.components.Clear();
            foreach (Component c in components) {
                Component part = (Component)c.Copy();
                part.gameObject = copy;
                if (part is MonoBehaviour script) {
                    script.started = false;
                }
                copy.components.Add(part);
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.parent = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // Positions are kept in world space; a child does not follow its parent by itself.
    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public Vector3 up => rotation * new Vector3(0, 1, 0);
    }

    public class RectTransform : Transform {
    }

    public class MonoBehaviour : Component {
        internal bool started;
        internal System.Action update;

        // Calls this script's own method of that name, public or private.
        public void Invoke(string methodName, float time) {
            Host.Schedule(this, methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            Host.Schedule(this, methodName, time, repeatRate);
        }
    }
}
