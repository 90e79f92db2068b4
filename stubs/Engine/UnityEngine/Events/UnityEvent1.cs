// Stand-in for Unity's UnityEvent<T0> (engine not available here).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        /// <summary>
        /// Unlike Unity, persistent listeners set in the Inspector never run here; only listeners
        /// added in code get arg0.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            InvokeAll(new object[] { arg0 });
        }
    }
}
