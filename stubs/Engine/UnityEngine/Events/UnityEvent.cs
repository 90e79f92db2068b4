// Stand-in for Unity's UnityEvent (engine not available here).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        /// <summary>
        /// Runs only listeners added in code; Unity also runs persistent listeners set in the
        /// Inspector.
        /// </summary>
        public void Invoke()
        {
            InvokeAll(null);
        }
    }
}
