using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers the scene builders share. The scripts wake once the builder has returned, in the order
/// their components were added; before that, Finish fills their serialized fields as a saved scene
/// holds them.
/// </summary>
public static class SceneBuilder
{
    static readonly Assembly game = typeof(DatabaseManager).Assembly;

    /// <summary>
    /// Every object the builders made (the host's `call` finds the inactive ones here), the
    /// prefabs by name and the components still to fill.
    /// </summary>
    static readonly List<GameObject> made = new List<GameObject>();
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    static readonly List<Component> added = new List<Component>();

    /// <summary>
    /// What Finish puts in empty references of these names instead of a new child (e.g. a shared
    /// explosion prefab), for the scene being built.
    /// </summary>
    public static readonly Dictionary<string, UnityEngine.Object> Given = new Dictionary<string, UnityEngine.Object>();

    public static GameObject Root(string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        made.Add(go);
        return go;
    }

    public static GameObject Child(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        if (!prefabs.ContainsValue(go.transform.root.gameObject))
        {
            made.Add(go);
        }
        return go;
    }

    /// <summary>
    /// An asset (in no scene) that Instantiate copies; one built again replaces the old one.
    /// </summary>
    public static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject old;
        if (prefabs.TryGetValue(name, out old))
        {
            UnityEngine.Object.Destroy(old);
        }
        var go = prefabs[name] = Engine.Prefab(name);
        go.tag = tag;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return (T)Add(go, typeof(T));
    }

    /// <summary>
    /// UI parts sit on a RectTransform, a Text starts empty and a Button holds its Image, as
    /// Unity's menu items make them.
    /// </summary>
    static Component Add(GameObject go, Type type)
    {
        if (typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type))
        {
            go.AddComponent<RectTransform>();
        }
        var c = go.AddComponent(type);
        if (c is Text text)
        {
            text.text = "";
        }
        if (c is Button button)
        {
            button.image = go.GetComponent<Image>() ?? go.AddComponent<Image>();
        }
        if (type.Assembly == game)
        {
            added.Add(c);
        }
        return c;
    }

    public static T Child<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Add<T>(Child(name, parent, active));
    }

    /// <summary>
    /// n children name0..name(n-1) holding T, for the arrays and lists the scripts index.
    /// </summary>
    public static T[] Many<T>(string name, GameObject parent, int n, bool active = true) where T : Component
    {
        var all = new T[n];
        for (int i = 0; i < n; i++)
        {
            all[i] = Child<T>(name + i, parent, active);
        }
        return all;
    }

    public static GameObject[] Many(string name, GameObject parent, int n, bool active = true)
    {
        return Array.ConvertAll(Many<Transform>(name, parent, n, active), t => t.gameObject);
    }

    /// <summary>
    /// The named reference fields of a component, each made as a child of parent (e.g. a panel's
    /// texts under that panel rather than under the component).
    /// </summary>
    public static void Under(Component c, GameObject parent, params string[] fields)
    {
        foreach (string name in fields)
        {
            var f = Field(c, name);
            var child = Child(name, parent);
            f.SetValue(c, f.FieldType == typeof(GameObject) ? child : (object)Add(child, f.FieldType));
        }
    }

    /// <summary>
    /// Sets a field, private ones too, e.g. CSVManager's table.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
    }

    static FieldInfo Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    /// <summary>
    /// Fills what is still empty in the components added to the scene being built and its prefabs.
    /// </summary>
    public static void Finish()
    {
        var level = new Dictionary<Component, int>();
        for (int i = 0; i < added.Count; i++)
        {
            int depth;
            level.TryGetValue(added[i], out depth);
            Fill(added[i], depth, level);
        }
        added.Clear();
        Given.Clear();
    }

    /// <summary>
    /// Strings, lists and arrays start empty and [Serializable] classes exist, as Unity
    /// deserializes them. An empty GameObject or component reference gets what Given names, or
    /// else a child named after the field; components made for references are filled in turn, two
    /// levels deep. Singletons (a static Instance) and hidden fields are left to the builders.
    /// </summary>
    static void Fill(object c, int depth, Dictionary<Component, int> level)
    {
        for (var t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                object value = f.GetValue(c);
                Type type = f.FieldType;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || value != null && !(value is UnityEngine.Object))
                {
                    continue;
                }
                if (type == typeof(string))
                {
                    f.SetValue(c, "");
                }
                else if (type.IsArray)
                {
                    // Unity serializes no multidimensional arrays.
                    if (type.GetArrayRank() > 1)
                    {
                        continue;
                    }
                    f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(type));
                }
                else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && type.Assembly == game)
                {
                    value = Activator.CreateInstance(type);
                    Fill(value, 2, level);
                    f.SetValue(c, value);
                }
                else if (!(c is Component owner) || (UnityEngine.Object)value || f.IsDefined(typeof(HideInInspector))
                    || type.GetMember("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy).Length > 0)
                {
                    continue;
                }
                else if (Given.TryGetValue(f.Name, out UnityEngine.Object given) && type.IsInstanceOfType(given))
                {
                    f.SetValue(c, given);
                }
                else if (depth < 2 && type == typeof(GameObject))
                {
                    f.SetValue(c, Child(f.Name, owner.gameObject));
                }
                else if (depth < 2 && typeof(Component).IsAssignableFrom(type) && type != typeof(BossPatternScriptableMaker))
                {
                    var made = Add(Child(f.Name, owner.gameObject), type);
                    level[made] = depth + 1;
                    f.SetValue(c, made);
                }
            }
        }
    }

    /// <summary>
    /// An object by name or path ("PopupPanel/yesButton"): an active one, else one of the
    /// builders' inactive ones.
    /// </summary>
    public static GameObject Find(string name)
    {
        var go = GameObject.Find(name);
        made.RemoveAll(m => !m);
        return go ? go : made.Find(m => ("/" + Path(m)).EndsWith("/" + name));
    }

    public static string Path(GameObject go)
    {
        var path = go.name;
        for (var t = go.transform.parent; t; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }
}
