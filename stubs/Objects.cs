// Stand-in for the Unity engine (not Unity): objects, components and scripts as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object compares equal to null, as in the engine.
    /// </summary>
    public class Object
    {
        static int s_lastId;
        internal readonly int m_id = ++s_lastId;
        internal bool m_destroyed;
        string m_name;
        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool Dead(Object p_object) => p_object is null || p_object.m_destroyed;
        public static bool operator ==(Object p_a, Object p_b) => Dead(p_a) || Dead(p_b) ? Dead(p_a) && Dead(p_b) : ReferenceEquals(p_a, p_b);
        public static bool operator !=(Object p_a, Object p_b) => !(p_a == p_b);
        public static implicit operator bool(Object p_object) => !Dead(p_object);
        public override string ToString() => name;

        public static T Instantiate<T>(T p_original) where T : Object => Engine.Instantiate(p_original);
        /// <summary>
        /// Only a GameObject can be passed, because a component makes the cast throw, while Unity's
        /// Destroy also removes a single component.
        /// </summary>
        public static void Destroy(Object p_gameObject) => Engine.DestroyTree((GameObject)p_gameObject);

        public static void DontDestroyOnLoad(Object p_target)
        {
            ((p_target as Component)?.gameObject ?? (GameObject)p_target).m_kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal bool m_active = true;
        internal bool m_kept;
        internal bool m_live = true;
        internal readonly GameObject m_parent;
        internal readonly List<GameObject> m_children = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();

        /// <summary>
        /// A new object is in the active scene; Resources.Add makes it a prefab instead.
        /// </summary>
        public GameObject(string p_name, GameObject p_parent = null, bool p_rect = false)
        {
            name = p_name;
            m_parent = p_parent;
            p_parent?.m_children.Add(this);
            transform = p_rect ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.s_objects.Add(this);
        }

        internal void Attach(Component p_component)
        {
            p_component.gameObject = this;
            m_components.Add(p_component);
        }

        public bool activeInHierarchy => m_active && (m_parent == null || m_parent.activeInHierarchy);

        public void SetActive(bool p_value)
        {
            if (m_active == p_value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_active = p_value;
            Engine.Say(this, (p_value ? "shown " : "hidden ") + name);
            if (wasActive && !p_value)
            {
                Engine.Deactivated(this);
            }
            else if (activeInHierarchy)
            {
                Engine.Awaken(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();

        public static GameObject Find(string p_name) => Engine.Objects.FirstOrDefault(o => o.name == p_name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public bool CompareTag(string p_tag) => gameObject.tag == p_tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Position is the parent's position plus localPosition; there is no rotation.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform Parent => gameObject.m_parent?.transform;
        public Vector3 position
        {
            // The parent's localScale does not change the child's position here, unlike Unity,
            // where parent scale and rotation both transform it.
            get { return Parent == null ? localPosition : Parent.position + localPosition; }
            set { localPosition = Parent == null ? value : value - Parent.position; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator p_routine) => Engine.StartCoroutine(this, p_routine);

        public void StopCoroutine(Coroutine p_routine)
        {
            if (p_routine != null)
            {
                p_routine.m_done = true;
            }
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public void Invoke(string p_method, float p_time) => InvokeRepeating(p_method, p_time, 0);
        public void InvokeRepeating(string p_method, float p_time, float p_repeatRate)
        {
            Engine.s_invokes.Add(new Engine.Invocation { m_owner = this, m_method = p_method, m_due = Time.time + p_time, m_rate = p_repeatRate });
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal float m_resumeAt;
        internal int m_frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float p_seconds)
        {
            m_seconds = p_seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextArea : Attribute { }
}
