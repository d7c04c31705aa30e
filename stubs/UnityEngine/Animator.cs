// Stand-in for UnityEngine's Animator (the engine is not here): records the parameters set on it; no animation.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        Dictionary<string, bool> parameters;

        public void SetBool(string name, bool value)
        {
            (parameters ??= new Dictionary<string, bool>())[name] = value;
        }

        /// A trigger stays set, as nothing consumes it.
        public void SetTrigger(string name)
        {
            SetBool(name, true);
        }

        public bool GetBool(string name) => parameters != null && parameters.TryGetValue(name, out bool value) && value;
    }
}
