// Stand-in for UnityEngine's GameObject (the engine is not here): name, tag, active state, a Transform and a
// list of components; Find and FindWithTag search the active objects of the loaded scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each object adds itself to a shared list when it is built and carries a Transform as its
    /// first component. Components are made through Attach, which sets the thread-static adding
    /// slot so that a component's own field initializer picks up its owner, and every MonoBehaviour
    /// also joins the behaviour list that the frame loop drives. Activation changes and added
    /// behaviours go through Engine.Wake, and Kill strips components and then children, depth
    /// first.
    /// </summary>
    public sealed class GameObject : Object
    {
        /// Every live object, scene objects and prefab assets (Engine.Prefab) alike, in order of creation.
        internal static readonly List<GameObject> all = new List<GameObject>();
        [ThreadStatic] internal static GameObject adding;
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, asset, keep;
        Transform t;

        public string tag { get; set; } = "Untagged";
        public GameObject gameObject => this;
        public Transform transform => t;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (t.parent ? t.parent.gameObject.activeInHierarchy : !asset);
        internal bool IsAsset => t.root.gameObject.asset;

        public GameObject(string name)
        {
            this.name = name;
            t = (Transform)Attach(typeof(Transform));
            all.Add(this);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in all)
            {
                if (!g.activeInHierarchy) continue;
                Transform x = g.t;
                int i = parts.Length - 1;
                while (i >= 0 && x && x.name == parts[i])
                {
                    x = x.parent;
                    i--;
                }
                if (i < 0 && (!name.StartsWith("/") || !x)) return g;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// A tag that matches no object gives null in this stub, unlike Unity, which throws when
        /// the tag is not defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.Find(g => g.tag == tag && g.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Wake(this, null);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// Adding a RectTransform replaces the Transform in place, keeping its values, parent and children.
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType) && t != null)
            {
                if (componentType.IsInstanceOfType(t)) return t;
                Transform old = t, n = (Transform)Attach(componentType);
                comps.Remove(n);
                comps[0] = t = n;
                n.lp = old.lp;
                n.lr = old.lr;
                n.ls = old.ls;
                n.parentT = old.parentT;
                if (n.parentT) n.parentT.children[n.parentT.children.IndexOf(old)] = n;
                n.children.AddRange(old.children);
                foreach (Transform c in n.children) c.parentT = n;
                old.destroyed = true;
                return n;
            }
            Component added = Attach(componentType);
            if (added is MonoBehaviour b) Engine.Wake(this, b);
            return added;
        }

        Component Attach(Type type)
        {
            GameObject before = adding;
            adding = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                adding = before;
            }
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour b) MonoBehaviour.all.Add(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T found) return found;
            return default;
        }

        public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in comps) if (c is T x) found.Add(x);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            foreach (T c in InChildren<T>(false)) return c;
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => new List<T>(InChildren<T>(includeInactive)).ToArray();

        IEnumerable<T> InChildren<T>(bool includeInactive)
        {
            if (!active && !includeInactive) yield break;
            foreach (Component c in comps.ToArray()) if (c is T found) yield return found;
            foreach (Transform child in t.children.ToArray())
                foreach (T c in child.gameObject.InChildren<T>(includeInactive)) yield return c;
        }

        /// Calls the named method (public or not, with no or one parameter) on every MonoBehaviour of the object.
        public void SendMessage(string methodName, object value = null)
        {
            if (!Send(methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// Calls the method on every behaviour that has it; false when none has.
        internal bool Send(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in comps.ToArray())
            {
                if (!(c is MonoBehaviour b) || MonoBehaviour.Method(b.GetType(), methodName) == null) continue;
                received = true;
                b.Call(MonoBehaviour.Method(b.GetType(), methodName), value);
            }
            return received;
        }

        /// Awake and OnEnable or OnDisable for the behaviours of this object and its children, as their state asks.
        internal void Refresh()
        {
            foreach (Component c in comps.ToArray()) (c as MonoBehaviour)?.Refresh();
            foreach (Transform child in t.children.ToArray()) child.gameObject.Refresh();
        }

        internal void Remove(Component c)
        {
            (c as MonoBehaviour)?.Die();
            c.destroyed = true;
            comps.Remove(c);
        }

        internal void Kill()
        {
            if (destroyed) return;
            foreach (Component c in comps.ToArray()) if (!(c is Transform)) Remove(c);
            foreach (Transform child in t.children.ToArray()) child.gameObject.Kill();
            t.destroyed = destroyed = true;
            active = false;
            all.Remove(this);
            if (t.parentT) t.parentT.children.Remove(t);
        }
    }
}
