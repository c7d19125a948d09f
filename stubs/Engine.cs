// Stand-in for the Unity engine: the frame loop, time and keyboard input.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's frame loop. One step is one frame of 0.02 s: objects wake, Start runs once,
    /// then FixedUpdate, the physics step with its trigger messages, Update, OnRenderImage and the
    /// frame's destroys. Messages are sent by name, private methods included.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static HashSet<(Collider trigger, Collider other)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        static readonly RenderTexture screen = new RenderTexture();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), held_before = new HashSet<KeyCode>();

        /// <summary>The clips that AudioSource.Play started in the last step.</summary>
        public static readonly List<AudioClip> played = new List<AudioClip>();

        public static void Step(params KeyCode[] keys)
        {
            held_before = held;
            held = new HashSet<KeyCode>(keys);
            played.Clear();

            Each(Wake);
            Send("FixedUpdate");
            Physics();
            Send("Update");
            Send("OnRenderImage", screen, screen);

            foreach (var o in doomed.ToArray()) { Remove(o); }
            doomed.Clear();
            Time.time += Time.deltaTime;
        }

        /// <summary>Destroys every object at once, as loading a scene again does.</summary>
        public static void Clear()
        {
            foreach (var o in objects.ToArray()) { Remove(o); }
            doomed.Clear();
            touching.Clear();
        }

        internal static void Destroy(Object o) => doomed.Add(o);

        /// <summary>The object and everything under it, in the order they were made.</summary>
        internal static List<GameObject> Tree(GameObject root)
        {
            var tree = new List<GameObject>();
            foreach (var o in objects)
            {
                for (var t = o.transform; t is not null; t = t.parent)
                {
                    if (ReferenceEquals(t.gameObject, root)) { tree.Add(o); break; }
                }
            }
            return tree;
        }

        internal static void Enable(GameObject go)
        {
            foreach (var o in Tree(go))
            {
                foreach (var c in o.components.ToArray())
                {
                    if (!o.activeInHierarchy) { continue; }
                    if (c.woken) { Call(c, "OnEnable"); } else { Wake(c); }
                }
            }
        }

        static void Wake(Component c)
        {
            if (c.woken) { return; }
            c.woken = true;
            Call(c, "Awake");
            Call(c, "OnEnable");
        }

        static void Begin(Component c)
        {
            if (c.started) { return; }
            c.started = true;
            Call(c, "Start");
        }

        static void Each(System.Action<Component> act)
        {
            foreach (var o in objects.ToArray())
            {
                foreach (var c in o.components.ToArray())
                {
                    if (!c.destroyed && o.activeInHierarchy) { act(c); }
                }
            }
        }

        /// <summary>Components made since the last message get their Start first, all of them before any other call.</summary>
        static void Send(string message, params object[] args)
        {
            Each(Begin);
            Each(c => Call(c, message, args));
        }

        static void Call(Component c, string message, params object[] args)
        {
            if (c is not MonoBehaviour || c.destroyed) { return; }
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
            {
                methods[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// Moves each Rigidbody by its velocity, then sends OnTriggerEnter and OnTriggerExit to both
        /// sides when a trigger starts or stops overlapping the collider of an object with a Rigidbody.
        /// No gravity and no solid collisions.
        /// </summary>
        static void Physics()
        {
            var colliders = new List<Collider>();
            Each(c =>
            {
                if (c is Rigidbody rb) { rb.transform.position += rb.velocity * Time.fixedDeltaTime; }
                if (c is Collider col) { colliders.Add(col); }
            });

            var now = new HashSet<(Collider, Collider)>();
            foreach (var trigger in colliders)
            {
                foreach (var other in colliders)
                {
                    if (trigger.isTrigger && other.gameObject != trigger.gameObject && other.GetComponent<Rigidbody>() != null && trigger.Overlaps(other))
                    {
                        now.Add((trigger, other));
                    }
                }
            }
            foreach (var pair in now)
            {
                if (!touching.Contains(pair)) { Touch(pair, "OnTriggerEnter"); }
            }
            foreach (var pair in touching)
            {
                // A side that was hidden or destroyed leaves without a message.
                if (!now.Contains(pair) && Live(pair.trigger) && Live(pair.other)) { Touch(pair, "OnTriggerExit"); }
            }
            touching = now;
        }

        static bool Live(Collider c) => c && c.gameObject.activeInHierarchy;

        static void Touch((Collider trigger, Collider other) pair, string message)
        {
            foreach (var c in pair.trigger.gameObject.components.ToArray()) { Call(c, message, pair.other); }
            foreach (var c in pair.other.gameObject.components.ToArray()) { Call(c, message, pair.trigger); }
        }

        static void Remove(Object o)
        {
            if (o is GameObject go)
            {
                foreach (var part in Tree(go))
                {
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                    objects.Remove(part);
                }
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => fixedDeltaTime;
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.held.Contains(key) && !Engine.held_before.Contains(key);
    }

    /// <summary>A to Z are consecutive.</summary>
    public enum KeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha8, Alpha9, Minus, Equals
    }
}
