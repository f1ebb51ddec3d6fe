// Stand-in for the Unity engine (not Unity): maths, input, settings, scenes, resources and the
// components the game's scripts use. What a player would see or hear is printed as it happens.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A Vector2 converts to and from Vector3 implicitly, so a Vector3 can be passed wherever a
    /// Vector2 is expected and its z is dropped.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float p_x, float p_y) { x = p_x; y = p_y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector2 operator +(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x + p_b.x, p_a.y + p_b.y);
        public static Vector2 operator -(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x - p_b.x, p_a.y - p_b.y);
        public static Vector2 operator *(Vector2 p_a, float p_d) => new Vector2(p_a.x * p_d, p_a.y * p_d);
        public static Vector2 operator /(Vector2 p_a, float p_d) => new Vector2(p_a.x / p_d, p_a.y / p_d);
        public static bool operator ==(Vector2 p_a, Vector2 p_b) => p_a.x == p_b.x && p_a.y == p_b.y;
        public static bool operator !=(Vector2 p_a, Vector2 p_b) => !(p_a == p_b);
        public static implicit operator Vector3(Vector2 p_v) => new Vector3(p_v.x, p_v.y);
        public static implicit operator Vector2(Vector3 p_v) => new Vector2(p_v.x, p_v.y);
        public override bool Equals(object p_other) => p_other is Vector2 v && this == v;
        public override int GetHashCode() => (x, y).GetHashCode();
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float p_x, float p_y, float p_z = 0) { x = p_x; y = p_y; z = p_z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0);
        public static Vector3 operator +(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z);
        public static Vector3 operator -(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z);
        public static Vector3 operator *(Vector3 p_a, float p_d) => new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d);
        public static Vector3 Lerp(Vector3 p_a, Vector3 p_b, float p_t) => p_a + (p_b - p_a) * Mathf.Clamp(p_t, 0, 1);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Lerp(float p_a, float p_b, float p_t) => p_a + (p_b - p_a) * Clamp(p_t, 0, 1);
        public static float Clamp(float p_value, float p_min, float p_max) => p_value < p_min ? p_min : p_value > p_max ? p_max : p_value;
        public static float Sin(float p_f) => (float)Math.Sin(p_f);
        public static int Max(int p_a, int p_b) => Math.Max(p_a, p_b);
    }

    public static class Random
    {
        /// <summary>
        /// The generator starts from the fixed seed 0, so every run draws the same numbers until
        /// InitState is called; Unity seeds its generator differently at each start.
        /// </summary>
        static System.Random s_random = new System.Random(0);
        public static void InitState(int p_seed) => s_random = new System.Random(p_seed);
        public static int Range(int p_min, int p_max) => p_max > p_min ? s_random.Next(p_min, p_max) : p_min;
        public static float Range(float p_min, float p_max) => p_min + (float)(s_random.Next(0, 1 << 24) / (double)((1 << 24) - 1)) * (p_max - p_min);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask p_mask) => p_mask.value;
        public static implicit operator LayerMask(int p_value) => new LayerMask { value = p_value };
    }

    public static class Time
    {
        /// <summary>
        /// Each frame lasts exactly 1/60 of a second here; in Unity deltaTime is measured and
        /// changes from frame to frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape }

    /// <summary>
    /// The host sets the held buttons and axes; a press lasts one frame.
    /// </summary>
    public static class Input
    {
        static HashSet<string> s_held = new HashSet<string>();
        static HashSet<string> s_before = new HashSet<string>();
        static float s_horizontal, s_vertical;

        /// <summary>
        /// Holds these buttons from now on; each of them is pressed in the next frame.
        /// </summary>
        public static void Set(IEnumerable<string> p_buttons, float p_horizontal, float p_vertical)
        {
            s_held = new HashSet<string>(p_buttons);
            s_before.Clear();
            s_horizontal = p_horizontal;
            s_vertical = p_vertical;
        }

        internal static void NextFrame() => s_before = new HashSet<string>(s_held);
        public static bool GetButton(string p_name) => s_held.Contains(p_name);
        public static bool GetButtonDown(string p_name) => s_held.Contains(p_name) && !s_before.Contains(p_name);
        public static bool GetKeyDown(KeyCode p_key) => GetButtonDown(p_key.ToString());
        public static float GetAxisRaw(string p_axis) => p_axis == "Horizontal" ? s_horizontal : p_axis == "Vertical" ? s_vertical : 0;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept only in memory for the process and are never written out, whereas
        /// Unity's PlayerPrefs keeps them on disk between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> s_values = new Dictionary<string, int>();
        public static int GetInt(string p_key) => s_values.TryGetValue(p_key, out int value) ? value : 0;
        public static void SetInt(string p_key, int p_value) => s_values[p_key] = p_value;
    }

    public static class Application
    {
        /// <summary>
        /// Quitting here only logs and sets a flag that the host reads; Unity's Quit closes the
        /// running player.
        /// </summary>
        public static void Quit()
        {
            Engine.Output("Quit");
            Engine.Quitting = true;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Registers a prefab: it leaves the scene and gets no messages; only its copies do.
        /// </summary>
        public static void Add(string p_path, GameObject p_prefab)
        {
            Engine.MakePrefab(p_prefab);
            s_prefabs[p_path] = p_prefab;
        }

        public static T Load<T>(string p_path) where T : Object => s_prefabs.TryGetValue(p_path, out GameObject prefab) ? prefab.GetComponent<T>() : null;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.Say(gameObject, "sound " + name + " started");
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Engine.Say(gameObject, "sound " + name + " stopped");
            }
            isPlaying = false;
        }
    }

    /// <summary>
    /// A named blank placeholder for a picture.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string p_name) { name = p_name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public void Play() => Engine.Say(gameObject, "effect " + name + " played");
        /// <summary>
        /// Stopping does nothing in this stub, whereas Unity's ParticleSystem.Stop halts the
        /// emission.
        /// </summary>
        public void Stop() { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        internal string m_eventBool, m_eventMethod;
        internal float m_eventPeriod, m_eventTime;

        /// <summary>
        /// An animation event: while the bool is true, the method is called on the object's scripts every period.
        /// </summary>
        public void AddEvent(string p_bool, float p_period, string p_method)
        {
            m_eventBool = p_bool;
            m_eventPeriod = p_period;
            m_eventMethod = p_method;
        }

        public bool GetBool(string p_name) => m_bools.TryGetValue(p_name, out bool value) && value;

        public void SetBool(string p_name, bool p_value)
        {
            if (GetBool(p_name) != p_value)
            {
                Engine.Say(gameObject, $"{name} {p_name} {p_value}");
            }
            m_bools[p_name] = p_value;
        }

        /// <summary>
        /// The trigger is only logged and never stored, unlike Unity, where a trigger stays set
        /// until a transition consumes it.
        /// </summary>
        public void SetTrigger(string p_name) => Engine.Say(gameObject, $"{name} {p_name}");
    }

    /// <summary>
    /// Moves its object by velocity each frame, with no collision response.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract bool Overlaps(Collider2D p_other);
        internal abstract float Distance(Vector2 p_point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The box is centred on the transform position and ignores the transform's scale and any
        /// offset, both of which Unity's BoxCollider2D applies.
        /// </summary>
        Vector2 Center => transform.position;

        internal override bool Overlaps(Collider2D p_other)
        {
            // Any collider that is not a box makes this cast throw, so only two boxes can be
            // tested against each other here.
            BoxCollider2D other = (BoxCollider2D)p_other;
            Vector2 gap = Center - other.Center;
            return Math.Abs(gap.x) < (size.x + other.size.x) / 2 && Math.Abs(gap.y) < (size.y + other.size.y) / 2;
        }

        internal override float Distance(Vector2 p_point)
        {
            Vector2 gap = p_point - Center;
            return new Vector2(Math.Max(Math.Abs(gap.x) - size.x / 2, 0), Math.Max(Math.Abs(gap.y) - size.y / 2, 0)).magnitude;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 p_point, float p_radius, int p_layerMask) => Engine.OverlapCircle(p_point, p_radius, p_layerMask);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.s_scenes.Length;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.s_activeScene };

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int p_sceneBuildIndex) => Engine.s_pendingScene = p_sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string m_text = "";
        public string text
        {
            get { return m_text; }
            set { m_text = value; Engine.Say(gameObject, $"text {name}: {value}"); }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        string m_text = "";
        public string text
        {
            get { return m_text; }
            set { m_text = value; UnityEngine.Engine.Say(gameObject, $"text {name}: {value}"); }
        }

        public void SetText(string p_text) => text = p_text;
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1;
    }
}
