// Stand-in for UnityEngine.Events (the engine is not here): events with listeners added at run time.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        internal List<UnityAction> calls;

        public void RemoveAllListeners()
        {
            calls = null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            (calls ??= new List<UnityAction>()).Add(call);
        }

        public void Invoke()
        {
            if (calls == null) return;
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}
