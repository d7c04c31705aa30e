// Stand-in for UnityEngine's MonoBehaviour (the engine is not here): the messages Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable and OnDestroy, found by name (public or not) and sent as Engine.Step runs the
// frames; coroutines and Invoke by name. An exception in a message is logged and play goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour b, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            Coroutine.all.Add(c);
            c.Next();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Coroutine.all) if (ReferenceEquals(c.owner, this) && c.routine == routine) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutine.all) if (ReferenceEquals(c.owner, this)) c.done = true;
        }

        public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.time + time));

        public bool IsInvoking(string methodName) => invokes.Exists(i => ReferenceEquals(i.b, this) && i.method == methodName);

        /// Runs the Invokes that are due.
        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
                if (Time.time >= i.at && invokes.Remove(i) && i.b) i.b.Call(Method(i.b.GetType(), i.method));
        }

        /// Brings the behaviour to the state its object asks: Awake once the object is active, then OnEnable or
        /// OnDisable as it becomes active and enabled or stops being so; an inactive object's coroutines stop.
        internal void Refresh()
        {
            if (destroyed) return;
            if (!awoken && go.activeInHierarchy)
            {
                awoken = true;
                Call("Awake");
            }
            bool live = go.activeInHierarchy;
            if (!live) StopAllCoroutines();
            if (destroyed || (live && on) == isOn) return;
            isOn = !isOn;
            Call(isOn ? "OnEnable" : "OnDisable");
        }

        internal void Die()
        {
            if (isOn)
            {
                isOn = false;
                Call("OnDisable");
            }
            StopAllCoroutines();
            if (awoken) Call("OnDestroy");
            destroyed = true;
            all.Remove(this);
        }

        internal object Call(string message) => Call(Method(GetType(), message));

        internal object Call(MethodInfo m, object arg = null)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
                return null;
            }
        }

        /// The instance method of that name with no or one parameter, declared by the type or a base below
        /// MonoBehaviour; null if there is none.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (x.Name == name && x.GetParameters().Length <= 1)
                    {
                        m = x;
                        break;
                    }
                }
            }
            return methods[(type, name)] = m;
        }
    }
}
