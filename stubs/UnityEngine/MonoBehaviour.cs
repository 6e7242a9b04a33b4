// Stand-in for Unity's UnityEngine.MonoBehaviour, ScriptableObject and coroutine types (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of every script; the host calls its messages (Awake, Start, Update...) by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) { Host.Invokes.Add(new Host.Timer(this, methodName, time)); }

        public void CancelInvoke() { Host.Invokes.RemoveAll(t => t.owner == this); }
        public void CancelInvoke(string methodName) { Host.Invokes.RemoveAll(t => t.owner == this && t.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
        public void StopAllCoroutines() { Host.StopRoutines(c => c.owner == this); }
    }

    /// <summary>A data object that lives outside the scene (e.g. loaded from Resources).</summary>
    public class ScriptableObject : Object { }

    public class YieldInstruction { }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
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
}
