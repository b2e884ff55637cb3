// Stand-in for the Unity engine's objects: game objects, components and transforms, with the
// engine's null comparison for destroyed objects. Only what the scripts and the example call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public string name;
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Destruction here takes effect at once, whereas Unity defers it to the end of the frame.
        /// An object destroyed mid-frame therefore compares equal to null immediately afterwards.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is Component c) {
                c.gameObject.components.Remove(c);
            } else if (obj is GameObject o) {
                Engine.objects.Remove(o);
                o.components.ForEach(part => part.destroyed = true);
                foreach (var child in o.transform.children.ToArray()) Destroy(child.gameObject);
            }
            obj.destroyed = true;
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here, whereas Unity also sends OnEnable or OnDisable to the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        /// <summary>
        /// Awake does not run here; the engine sends Awake and Start on the next frame. Unity calls
        /// Awake inside AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() {
            foreach (var c in components) if (c is T found) return found;
            return default;
        }
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() {
            for (var t = transform; t != null; t = t.parent) {
                var found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    /// <summary>
    /// Position and rotation are kept local to the parent and composed on reading; the parent's
    /// scale does not enter the composition.
    /// </summary>
    public class Transform : Component {
        Vector3 local;
        Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 position {
            get => parent == null ? local : parent.position + parent.rotation * local;
            set => local = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 eulerAngles {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent {
            get => parentTransform == null ? null : parentTransform;
            set {
                var (p, r) = (position, rotation);
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Transform root => parent == null ? this : parent.root;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
    }

    public class MonoBehaviour : Component {
        internal bool started;
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time {
        public static float deltaTime;
        public static float time;
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }
    public class RangeAttribute : System.Attribute { public RangeAttribute(float min, float max) { } }
    public class RequireComponent : System.Attribute { public RequireComponent(System.Type type) { } }
}
