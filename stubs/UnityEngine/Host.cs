// Stand-in for Unity's engine loop (engine not available here): keeps the scene, wakes objects, runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: builds scenes and prefabs, runs frames, resets for tests.
    /// </summary>
    public static class Host
    {
        public static float FrameStep = 1f / 30f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Timer> Invokes = new List<Timer>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static string PendingScene;
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<GameObject> built = new List<GameObject>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static int building, prefabbing;

        /// <summary>True while a scene or prefab is being built.</summary>
        internal static bool Building { get { return building > 0 || prefabbing > 0; } }

        /// <summary>False once Application.Quit was called.</summary>
        public static bool Running { get; internal set; } = true;

        /// <summary>Runs build; what it creates wakes afterwards, in creation order, as a loaded scene does.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            GameObject[] woken = built.ToArray();
            built.Clear();
            foreach (GameObject go in woken) go.pending = false;
            foreach (GameObject go in woken)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray()) Wake(c);
            }
        }

        /// <summary>Runs build as a dormant asset (a prefab): never woken, never run, never found.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            prefabbing++;
            try { return build(); }
            finally { prefabbing--; }
        }

        /// <summary>Runs one frame of FrameStep seconds.</summary>
        public static void Frame()
        {
            Time.Advance();
            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (b.destroyed || !b.awake || b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                Send(b, "Start");
            }
            Each("Update");
            Each("LateUpdate");
            // FixedUpdate and the physics step run once per frame here, after LateUpdate and only
            // when deltaTime is above zero. Unity runs FixedUpdate before Update, zero or more
            // times per frame, at its own fixed timestep.
            if (Time.deltaTime > 0f)
            {
                Each("FixedUpdate");
                Physics.Step();
            }
            GUI.Drawn.Clear();
            Event.current = new Event { type = EventType.Repaint };
            // OnGUI gets a single Repaint call per frame here, while Unity also calls it for a
            // Layout pass and once for each input event.
            Each("OnGUI");
            // Coroutines resume here after OnGUI, while Unity resumes those waiting on yield null
            // after Update and before LateUpdate. Code that relies on the order between a
            // coroutine and LateUpdate or OnGUI therefore sees a different order here.
            foreach (Coroutine c in Coroutines.ToArray()) Step(c);
            Coroutines.RemoveAll(c => c.done);
            foreach (Timer t in Invokes.ToArray())
            {
                if (!Invokes.Contains(t) || t.frame >= Time.frameCount || Time.time < t.at - 1e-4f) continue;
                Invokes.Remove(t);
                if (FindMethod(t.owner.GetType(), t.method, 0) == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else Send(t.owner, t.method);
            }
            Input.EndFrame();
            EndOfFrame();
        }

        /// <summary>Destroys everything (kept objects too) and starts time over, for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray()) DestroyNow(go);
            Objects.Clear();
            Behaviours.Clear();
            Invokes.Clear();
            Coroutines.Clear();
            destroyQueue.Clear();
            built.Clear();
            building = prefabbing = 0;
            PendingScene = null;
            Physics.contacts.Clear();
            Input.Clear();
            GUI.Drawn.Clear();
            Time.Reset();
            Application.loadedLevelName = "";
            AudioListener.pause = false;
            AudioListener.volume = 1f;
            Running = true;
        }

        internal static void Created(GameObject go)
        {
            if (prefabbing > 0) { go.asset = true; return; }
            Objects.Add(go);
            if (building > 0) { go.pending = true; built.Add(go); }
        }

        internal static void Added(Component c)
        {
            if (c.go.asset) return;
            if (c is MonoBehaviour mb) Behaviours.Add(mb);
            if (!c.go.pending && c.go.activeInHierarchy) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (c.awake || c.destroyed) return;
            c.awake = true;
            c.EngineAwake();
            if (!(c is MonoBehaviour mb)) return;
            Send(mb, "Awake");
            if (mb.m_Enabled && !mb.destroyed && mb.go.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.enableSent) return;
            mb.enableSent = true;
            Send(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Send(mb, "OnDisable");
        }

        /// <summary>Wakes or sends OnEnable/OnDisable when an object's activeInHierarchy changed.</summary>
        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.asset || go.pending || go.destroyed || go.activeInHierarchy == was) return;
            if (was) Deactivate(go); else Activate(go);
        }

        private static void Activate(GameObject go)
        {
            if (!go.activeSelf || go.pending || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awake) Wake(c);
                else if (c is MonoBehaviour mb && mb.m_Enabled) Enable(mb);
            }
            foreach (Transform t in go.transform.children.ToArray()) Activate(t.go);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                Disable(mb);
                StopRoutines(r => r.owner == mb);
            }
            foreach (Transform t in go.transform.children.ToArray()) if (t.go.activeSelf) Deactivate(t.go);
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, message);
            }
        }

        /// <summary>Finds a method by name on the type or its bases, private too.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            }
            return methods[key] = found;
        }

        /// <summary>Calls a message by name; an exception is logged and the caller goes on.</summary>
        internal static void Send(Object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null && args.Length > 0) m = FindMethod(target.GetType(), name, (args = new object[0]).Length);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb) StartRoutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy && !owner.go.pending)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in Coroutines) if (match(c)) c.done = true;
        }

        private static void Step(Coroutine c)
        {
            if (c.done || (c.wait != null && !c.wait())) return;
            c.wait = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                int frame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    float at = Time.time + w.seconds;
                    c.wait = () => Time.frameCount > frame && Time.time >= at - 1e-4f;
                }
                else if (y is Coroutine other) c.wait = () => other.done;
                else c.wait = () => Time.frameCount > frame;
                return;
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (!(obj is null)) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void EndOfFrame()
        {
            DestroyDue();
            if (PendingScene == null) return;
            string scene = PendingScene;
            PendingScene = null;
            foreach (GameObject go in Objects.ToArray()) if (go.transform.m_Parent == null && !go.keep) DestroyNow(go);
            Purge();
            Application.loadedLevelName = scene;
            if (SceneManager.Builders.TryGetValue(scene, out Action build)) Build(build);
            else Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been registered.");
            // What the new scene destroyed in Awake is gone before any Start, as in Unity.
            DestroyDue();
        }

        private static void DestroyDue()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                if (Time.time < destroyQueue[i].Value - 1e-4f) continue;
                Object o = destroyQueue[i].Key;
                destroyQueue.RemoveAt(i--);
                DestroyNow(o);
            }
            Purge();
        }

        /// <summary>Destroys an object (a GameObject with its children) at once, with OnDisable and OnDestroy.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.go);
                foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.destroyed = go.transform.destroyed = true;
                go.transform.m_Parent?.children.Remove(go.transform);
                return;
            }
            if (obj is Transform) { DestroyNow(((Transform)obj).go); return; }
            if (obj is MonoBehaviour mb)
            {
                Disable(mb);
                StopRoutines(r => r.owner == mb);
                Invokes.RemoveAll(t => t.owner == mb);
                if (mb.awake) Send(mb, "OnDestroy");
            }
            else if (obj is ScriptableObject) Send(obj, "OnDestroy");
            obj.destroyed = true;
            if (obj is Component comp && !comp.go.destroyed) comp.go.components.Remove(comp);
        }

        internal static void Purge()
        {
            Objects.RemoveAll(g => g.destroyed);
            Behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Copies an object (a GameObject with children and components) to a place, then wakes the copy.</summary>
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                CopyFields(original, copy, map, 0);
                Send(copy, "Awake");
                Send(copy, "OnEnable");
                return copy;
            }
            var pairs = new List<KeyValuePair<Component, Component>>();
            Build(() =>
            {
                GameObject root = CloneObject(source, map, pairs);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
                root.transform.position = position;
                root.transform.rotation = rotation;
            });
            return (Object)map[original];
        }

        private static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.SetActiveRaw(src.activeSelf);
            if (src.transform is RectTransform) go.transform.ReplaceWith(new RectTransform());
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component copy = c is Transform ? go.transform : go.AddRaw(c.GetType());
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                if (!(c is Transform)) Added(copy);
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneObject(child.go, map, pairs);
                cc.transform.m_Parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>
        /// Copies serialized fields: all fields of engine types, public and [SerializeField] ones of scripts.
        /// </summary>
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Host).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
                }
            }
        }

        private static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || depth > 7) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) l.Add(CloneValue(x, map, depth + 1));
                return l;
            }
            if (v is UnityEventBase e) return e.CloneWith(map);
            // A value whose type is not [Serializable], or whose type's namespace starts with
            // System (such as a Dictionary), is copied by reference, so the clone shares it. Unity
            // does not serialize such fields, so its clone keeps the value from the field's
            // initializer instead.
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace != null && t.Namespace.StartsWith("System")) return v;
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        /// <summary>A pending Invoke.</summary>
        internal sealed class Timer
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly int frame = Time.frameCount;
            internal readonly float at;

            internal Timer(MonoBehaviour owner, string method, float delay)
            {
                this.owner = owner;
                this.method = method;
                at = Time.time + delay;
            }
        }
    }
}
