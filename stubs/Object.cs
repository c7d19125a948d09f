// Stand-in for the Unity engine: objects, components and transforms, written for this game's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        /// <summary>A destroyed object counts as null, as the engine's objects do.</summary>
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool alive_a = a, alive_b = b;
            return alive_a ? alive_b && ReferenceEquals(a, b) : !alive_b;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o) => Engine.Destroy(o);

        /// <summary>
        /// Copies the object and its children, with their components and field values. References
        /// that led inside the original lead to the copy's own parts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Unlike Unity, the copy keeps the original's name without a (Clone) suffix, and its
            // Awake waits for the next Engine.Step. Every field is copied, private ones too, and
            // lists and other non-Object values are shared with the original, not duplicated.
            var copies = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            foreach (var o in Engine.Tree(original))
            {
                var copy = new GameObject(o.name, null) { tag = o.tag, activeSelf = o.activeSelf };
                copies[o] = copy;
                foreach (var c in o.components)
                {
                    var cc = copy.Add((Component)System.Activator.CreateInstance(c.GetType()));
                    copies[c] = cc;
                    pairs.Add((c, cc));
                }
            }
            foreach (var (from, to) in pairs)
            {
                for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(from);
                        f.SetValue(to, value is Object v && copies.TryGetValue(v, out var mapped) ? mapped : value);
                    }
                }
            }
            var root = (GameObject)copies[original];
            root.transform.parent = parent;
            return root;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name) : this(name, new Transform()) { }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            Engine.objects.Add(this);
            if (transform is not null) { Add(transform); }
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Making an object active wakes its components at once, or sends OnEnable again.</summary>
        public void SetActive(bool value)
        {
            // Switching an object off sends nothing, whereas Unity sends OnDisable.
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) { Engine.Enable(this); }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components)
            {
                if (c is T found && !c.destroyed) { return found; }
            }
            return null;
        }

        /// <summary>Adding a RectTransform replaces the plain Transform, as UI objects have.</summary>
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                if (transform is not null)
                {
                    t.parent = transform.parent;
                    t.localPosition = transform.localPosition;
                    components.Remove(transform);
                }
                transform = t;
                components.Insert(0, t);
                return c;
            }
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool woken, started;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        /// <summary>The components of this object and of its children that are active in the hierarchy.</summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            foreach (var o in Engine.Tree(gameObject))
            {
                // Takes only the first match on each object, whereas Unity returns every matching
                // component.
                if (o.activeInHierarchy && o.GetComponent<T>() is T c) { found.Add(c); }
            }
            return found.ToArray();
        }
    }

    public class MonoBehaviour : Component { }

    /// <summary>A child's world position is its parent's plus the local position turned by the parent's rotation.</summary>
    public class Transform : Component
    {
        /// <summary>
        /// A plain field: assigning it keeps the local position, so the world position moves,
        /// whereas Unity's parent setter keeps the world position.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Ignores scale, which Unity's position includes.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
    }

    public struct Rect
    {
        public float width, height;
        public Rect(float width, float height) { this.width = width; this.height = height; }
    }
}
