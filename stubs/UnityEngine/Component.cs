// Stand-in for UnityEngine's Component and Behaviour (the engine is not here): a part of a GameObject that
// reaches its object, transform and sibling components; a Behaviour can be enabled or disabled.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go = GameObject.adding;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }

        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b) Engine.Wake(go, b);
            }
        }
    }
}
