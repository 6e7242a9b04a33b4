// Stand-in for Unity's UnityEngine.Events (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A list of listeners called in the order they were added. Those added while the host builds a
    /// scene or prefab stand for the scene file's persistent ones: they are called before the
    /// others, and RemoveAllListeners keeps them.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        internal int persistent;

        protected void Add(Delegate call)
        {
            if (call == null) return;
            if (Host.Building) calls.Insert(persistent++, call);
            else calls.Add(call);
        }

        protected void Remove(Delegate call)
        {
            int i = calls.IndexOf(call);
            if (i < 0) return;
            calls.RemoveAt(i);
            if (i < persistent) persistent--;
        }

        public void RemoveAllListeners() { calls.RemoveRange(persistent, calls.Count - persistent); }

        protected Delegate[] Calls() { return calls.ToArray(); }

        /// <summary>A copy whose listeners on objects inside a copied hierarchy point at the copies.</summary>
        internal UnityEventBase CloneWith(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.persistent = persistent;
            foreach (Delegate d in calls)
            {
                copy.calls.Add(d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (Delegate d in Calls()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0); }
    }
}
