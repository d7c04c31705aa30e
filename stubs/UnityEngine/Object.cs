// Stand-in for UnityEngine's Object and HideFlags (the engine is not here): a destroyed object compares equal to
// null; Instantiate deep-copies a GameObject with its children and components; Destroy is deferred to the end
// of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        DontSave = 52
    }

    public class Object
    {
        internal bool destroyed;
        static readonly List<Object> doomed = new List<Object>();

        public virtual string name { get; set; }
        public HideFlags hideFlags { get; set; }

        public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null) && !exists.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool a = x, b = y;
            return a && b ? ReferenceEquals(x, y) : a == b;
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

        public static void Destroy(Object obj)
        {
            if (obj) doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g) g.transform.root.gameObject.keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject g in GameObject.all)
            {
                if (!g.activeInHierarchy) continue;
                if (g is T o) found.Add(o);
                foreach (Component c in g.comps) if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        /// Destroys what Destroy queued; run at the end of a frame.
        internal static void Flush()
        {
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void ClearQueue() => doomed.Clear();

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            // A Transform is ignored here without a word, while Unity refuses to destroy a
            // Transform and logs an error; any other non-GameObject, non-Component Object is only
            // marked destroyed.
            if (o is GameObject g) g.Kill();
            else if (o is Component c) { if (!(c is Transform)) c.gameObject.Remove(c); }
            else o.destroyed = true;
        }

        static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Other Objects are copied shallowly, so arrays and other referenced instances
                // stay shared with the original, whereas Unity copies such an object through its
                // serializer.
                Object copy = (Object)original.MemberwiseClone();
                copy.name += "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            Engine.Hold();
            try
            {
                GameObject root = CopyTree(src, map, pairs);
                foreach (var p in pairs) CopyFields(p.from, p.to, map);
                root.name = src.name + "(Clone)";
                Transform t = root.transform;
                if (parent) t.SetParent(parent, false);
                if (place || !parent)
                {
                    t.position = place ? position : src.transform.position;
                    t.rotation = place ? rotation : src.transform.rotation;
                }
            }
            finally
            {
                Engine.Release();
            }
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name) { tag = s.tag };
            g.active = s.active;
            map[s] = g;
            Transform st = s.transform, gt = st is RectTransform ? g.AddComponent<RectTransform>() : g.transform;
            gt.lp = st.lp;
            gt.lr = st.lr;
            gt.ls = st.ls;
            map[st] = gt;
            pairs.Add((st, gt));
            foreach (Component c in s.comps)
            {
                if (c is Transform) continue;
                Component n = g.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in st.children) CopyTree(child.gameObject, map, pairs).transform.SetParent(gt, false);
            return g;
        }

        /// Copies the fields (but [NonSerialized] ones) that the classes below the engine's own base classes declare.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields without SerializeField and delegate fields are copied too;
                    // Unity's Instantiate copies only the fields its serializer keeps, so on a
                    // Unity clone those keep the new instance's own values.
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && Copy(f.GetValue(from), map, out object v)) f.SetValue(to, v);
                }
            }
        }

        /// A copy of a field value with references into the copied objects pointed at the copies; false for values
        /// that are not copied (dictionaries and other plain classes keep the new object's own value).
        static bool Copy(object v, Dictionary<object, object> map, out object r)
        {
            r = v;
            Type t = v?.GetType();
            if (v == null || v is string || t.IsValueType) return true;
            if (map.TryGetValue(v, out r)) return true;
            r = v;
            if (v is Object) return true;
            if (v is Delegate d)
            {
                if (d.Target != null && map.TryGetValue(d.Target, out object target) && d.GetInvocationList().Length == 1)
                    r = Delegate.CreateDelegate(t, target, d.Method);
                return true;
            }
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    if (!Copy(a.GetValue(i), map, out object e)) return false;
                    na.SetValue(e, i);
                }
                r = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v)
                {
                    if (!Copy(o, map, out object e)) return false;
                    nl.Add(e);
                }
                r = nl;
                return true;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System")) return false;
            r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            // An instance reached twice stays one shared copy here; Unity's serializer, without
            // SerializeReference, gives each field its own copy.
            map[v] = r;
            CopyFields(v, r, map);
            return true;
        }
    }
}
