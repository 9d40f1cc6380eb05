// Stand-in for the Unity engine: the hooks that the start uses in place of Unity's player (not Unity's API),
// and the frame loop, messages and trigger physics that they run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // Seconds of real time in a frame, and the fixed physics step.
        public const float Step = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int active = -1;
        internal static int? loading;
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double clock, physicsClock;

        // The scenes in build order: a name and the code that fills it with objects.
        public static void Register(params (string name, Action build)[] buildOrder) => scenes = buildOrder.ToList();

        public static void Hold(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key);
            else Input.held.Remove(key);
        }

        public static void Pointer(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        // Takes an object and its children out of the scene, to be copied by Instantiate.
        public static GameObject Prefab(GameObject prefab)
        {
            foreach (var t in prefab.InChildren<Transform>()) objects.Remove(t.gameObject);
            return prefab;
        }

        // The active objects of the scene.
        public static IEnumerable<GameObject> Objects => objects.Where(g => g.activeInHierarchy);

        // Set by Application.Quit.
        public static bool Quit { get; internal set; }

        public static void Frame()
        {
            Time.time = (float)(clock += Step * Time.timeScale);
            Input.Edges();
            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
            foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            for (physicsClock += Step * Time.timeScale; physicsClock > Step / 2; physicsClock -= Step)
            {
                Time.deltaTime = Step;
                foreach (var b in Behaviours().Where(b => b.started)) Send(b, "FixedUpdate");
                Physics();
            }
            Time.deltaTime = Step * Time.timeScale;
            foreach (var b in Behaviours().Where(b => b.started)) Send(b, "Update");
            foreach (var call in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (!call.target.destroyed) Send(call.target, call.method);
            }
            EndFrame();
        }

        static List<MonoBehaviour> Behaviours() => Objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        // Calls a message by name, as Unity does; an error in it is told and the frame goes on.
        static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{target.GetType().Name}.{message}: {e.InnerException}");
            }
        }

        // Moves the rigidbodies, then tells the objects of each trigger pair that starts, goes on or stops touching.
        static void Physics()
        {
            foreach (var body in Objects.SelectMany(g => g.components).OfType<Rigidbody>().ToList())
                body.transform.position += body.velocity * Step;
            var colliders = Objects.SelectMany(g => g.components).OfType<BoxCollider>().Where(c => c.enabled)
                .Select(c => (collider: c, body: c.GetComponentInParent<Rigidbody>() != null)).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if ((a.collider.isTrigger || b.collider.isTrigger) && (a.body || b.body) && a.collider.Overlaps(b.collider))
                        now.Add((a.collider, b.collider));
                }
            foreach (var pair in now) Touch(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p))) Touch(pair, "OnTriggerExit");
            touching = now;
        }

        static void Touch((BoxCollider a, BoxCollider b) pair, string message)
        {
            foreach (var c in pair.a.gameObject.GetComponents<MonoBehaviour>()) Send(c, message, pair.b);
            foreach (var c in pair.b.gameObject.GetComponents<MonoBehaviour>()) Send(c, message, pair.a);
        }

        static void EndFrame()
        {
            foreach (var gone in destroying.ToList())
            {
                gone.transform.parent?.children.Remove(gone.transform);
                foreach (var c in gone.InChildren<Component>().ToList())
                {
                    c.destroyed = c.gameObject.destroyed = true;
                    objects.Remove(c.gameObject);
                }
            }
            destroying.Clear();
            if (loading is int index)
            {
                loading = null;
                active = index;
                objects.Clear();
                invokes.Clear();
                touching.Clear();
                scenes[index].build();
            }
        }
    }
}
