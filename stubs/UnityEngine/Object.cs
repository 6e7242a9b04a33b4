// Stand-in for Unity's UnityEngine.Object, Component and Behaviour (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of everything the engine keeps; a destroyed object compares equal to null.</summary>
    public class Object
    {
        private static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        private string m_Name = "";

        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : m_Name; }
            set { if (this is Component c && c.go != null) c.go.name = value; else m_Name = value; }
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return id; }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            if (x is null) return y is null || y.destroyed;
            if (y is null) return x.destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Host.Clone(original, position, rotation); }

        /// <summary>Destroys the object at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f) { Host.QueueDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            // For an object that has a parent, this stub keeps the whole root. Unity applies
            // DontDestroyOnLoad only to root GameObjects and otherwise logs a warning.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Host.Objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    /// <summary>A part attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject go;
        internal bool awake;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return destroyed ? default(T) : go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return destroyed ? null : go.GetComponent(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return destroyed ? default(T) : go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>Called when the component wakes; engine parts use it instead of an Awake message.</summary>
        internal virtual void EngineAwake() { }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool enableSent;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && awake && !destroyed && go.activeInHierarchy)
                {
                    if (value) Host.Enable(mb); else Host.Disable(mb);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && go != null && go.activeInHierarchy; } }
    }
}
