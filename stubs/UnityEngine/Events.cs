// Stand-in for UnityEngine.Events (Unity engine): UnityAction, UnityEvent and UnityEvent<T> with
// runtime listeners.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        public void RemoveAllListeners() => Clear();
        protected abstract void Clear();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        protected override void Clear() => listeners.Clear();
        public void Invoke()
        {
            // Only listeners added by code are called. Unity's Invoke also calls the persistent
            // listeners set in the inspector.
            foreach (var l in listeners.ToList()) l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        protected override void Clear() => listeners.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (var l in listeners.ToList()) l(arg0);
        }
    }
}
