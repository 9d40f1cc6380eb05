// Stand-in for the Unity engine: the built-in components, input, time and scenes that the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        // Moves the body by this much a second, each physics step.
        public Vector3 velocity;

        public void MovePosition(Vector3 position) => transform.position = position;
    }

    // Plans no path: points straight at the destination on the ground plane and never moves the object.
    public class NavMeshAgent : Component
    {
        public float speed;
        Vector3 destination;

        public void SetDestination(Vector3 target) => destination = target;

        public Vector3 desiredVelocity
        {
            get
            {
                Vector3 way = destination - transform.position;
                way.y = 0;
                return way.magnitude < 0.01f ? new Vector3() : way.normalized * speed;
            }
        }
    }

    // Plays nothing: keeps the values it is given.
    public class Animator : Component
    {
        Dictionary<string, object> values;

        public void SetFloat(string name, float value) => Set(name, value);
        public void SetBool(string name, bool value) => Set(name, value);
        public void SetTrigger(string name) => Set(name, true);

        void Set(string name, object value) => (values ??= new Dictionary<string, object>())[name] = value;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    // An axis-aligned box of size around center, at the object's world position.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        Vector3 Min => transform.position + center - size / 2;
        Vector3 Max => transform.position + center + size / 2;

        internal bool Overlaps(BoxCollider other) =>
            Min.x < other.Max.x && other.Min.x < Max.x &&
            Min.y < other.Max.y && other.Min.y < Max.y &&
            Min.z < other.Max.z && other.Min.z < Max.z;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] low = { Min.x, Min.y, Min.z }, high = { Max.x, Max.y, Max.z };
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(direction[i]) < 1e-7f)
                {
                    if (origin[i] < low[i] || origin[i] > high[i]) return false;
                    continue;
                }
                float t1 = (low[i] - origin[i]) / direction[i], t2 = (high[i] - origin[i]) / direction[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
                if (near > far) return false;
            }
            hitInfo.point = ray.origin + ray.direction * near;
            return enabled;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    // Perspective, 60 degrees of vertical field of view, on a screen of Width by Height pixels.
    public class Camera : Component
    {
        public const float Width = 800, Height = 600;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float half = MathF.Tan(MathF.PI / 6);
            var look = new Vector3((2 * pos.x / Width - 1) * half * Width / Height, (2 * pos.y / Height - 1) * half, 1);
            return new Ray(transform.position, transform.rotation * look);
        }
    }

    // Silent: a name and a length.
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // Plays silently: says which clip it plays, and its time runs from Play to the clip's end.
    public class AudioSource : Component
    {
        public AudioClip clip;
        float startedAt = float.NaN;

        public void Play()
        {
            startedAt = Time.time;
            Console.WriteLine("sound: " + clip.name);
        }

        public float time => Time.time - startedAt is var t && t >= 0 && t < clip.length ? t : 0;
    }

    public static class Application
    {
        public static void Quit() => Host.Quit = true;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Alpha1, Alpha2, Escape, Q, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1 }

    // Keys the host holds; a key is down in the first frame it is held and up in the first frame after.
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);

        static float Axis(KeyCode key, KeyCode arrow) => held.Contains(key) || held.Contains(arrow) ? 1 : 0;

        internal static void Edges()
        {
            down = held.Except(last).ToHashSet();
            up = last.Except(held).ToHashSet();
            last = held.ToHashSet();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = new Color(0, 0, 0, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    // A load takes effect at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.loading = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Host.loading = Host.scenes.FindIndex(s => s.name == sceneName);

        public static Scene GetActiveScene() =>
            new Scene { buildIndex = Host.active, name = Host.active < 0 ? null : Host.scenes[Host.active].name };
    }
}
