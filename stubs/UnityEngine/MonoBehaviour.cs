// Stand-in for Unity's UnityEngine.MonoBehaviour, ScriptableObject and coroutine types (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of every script; the host calls its messages (Awake, Start, Update...) by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { Host.Invokes.Add(new Host.Timer(this, methodName, time, -1f)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.Invokes.Add(new Host.Timer(this, methodName, time, repeatRate));
        }

        public void CancelInvoke() { Host.Invokes.RemoveAll(t => t.owner == this); }
        public void CancelInvoke(string methodName) { Host.Invokes.RemoveAll(t => t.owner == this && t.method == methodName); }
        public bool IsInvoking() { return Host.Invokes.Exists(t => t.owner == this); }
        public bool IsInvoking(string methodName) { return Host.Invokes.Exists(t => t.owner == this && t.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Host.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Host.StartRoutine(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Host.StopRoutines(c => c.owner == this && c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Host.StopRoutines(c => c == routine); }
        public void StopCoroutine(string methodName) { Host.StopRoutines(c => c.owner == this && c.method == methodName); }
        public void StopAllCoroutines() { Host.StopRoutines(c => c.owner == this); }
    }

    /// <summary>A data object that lives outside the scene (e.g. loaded from Resources).</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Host.Send(so, "Awake");
            Host.Send(so, "OnEnable");
            return so;
        }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> wait;
        internal bool done;
    }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
