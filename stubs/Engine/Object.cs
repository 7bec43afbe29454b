// Stand-in for UnityEngine.Object: identity, Unity's null rule, Instantiate, Destroy and finding objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static int ids;
    int id = ++ids;
    internal bool dead;

    public virtual string name { get; set; }

    public override bool Equals(object o) => o is Object x ? this == x : o == null && dead;

    public override int GetHashCode() => id;

    public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static implicit operator bool(Object o) => o is not null && !o.dead;

    public static T Instantiate<T>(T o) where T : Object => (T)Clone(o, null, null, default);

    public static T Instantiate<T>(T o, Vector3 pos, Quaternion rot) where T : Object => (T)Clone(o, null, pos, rot);

    public static T Instantiate<T>(T o, Transform parent) where T : Object => (T)Clone(o, parent, null, default);

    /// <summary>
    /// Here Destroy only marks the object, its components, and for a GameObject every component
    /// under it. It adds the object to Engine.kill for later removal.
    /// </summary>
    public static void Destroy(Object o)
    {
        if (!o)
            return;
        Engine.kill.Add(o);
        if (o is Component k)
            k.doomed = true;
        if (o is GameObject g)
            foreach (var c in g.Tree().SelectMany(x => x.comps))
                c.doomed = true;
    }

    public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    /// <summary>
    /// Only components of active GameObjects are searched here, so asking for GameObject itself
    /// returns an empty array, while Unity returns the active GameObjects.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToArray();

    static Object Clone(Object o, Transform parent, Vector3? pos, Quaternion rot)
    {
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var g = (o as Component)?.gameObject ?? o as GameObject;
        if (g is null)
        {
            var n = (Object)o.MemberwiseClone();
            n.id = ++ids;
            n.name = o.name + "(Clone)";
            CopyFields(o, n, map);
            return n;
        }
        var root = Copy(g, map);
        root.name = g.name + "(Clone)";
        foreach (var (s, d) in map)
            if (s is Component)
                CopyFields(s, d, map);
        root.transform.Link(parent);
        if (pos != null)
        {
            root.transform.position = pos.Value;
            root.transform.rotation = rot;
        }
        Engine.Refresh(root);
        return (Object)map[o];
    }

    static GameObject Copy(GameObject s, Dictionary<object, object> map)
    {
        var d = new GameObject(s.name, s.transform.GetType()) { tag = s.tag, layer = s.layer, activeSelf = s.activeSelf };
        map[s] = d;
        map[s.transform] = d.transform;
        foreach (var c in s.comps.Skip(1))
        {
            var n = (Component)Activator.CreateInstance(c.GetType(), true);
            d.Attach(n);
            map[c] = n;
        }
        foreach (var k in s.transform.kids)
            Copy(k.gameObject, map).transform.Link(d.transform);
        return d;
    }

    static void CopyFields(object s, object d, Dictionary<object, object> map)
    {
        for (var t = s.GetType(); t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(Engine.Flags))
                if (!f.IsInitOnly && f.IsDefined(f.IsPublic ? typeof(NonSerializedAttribute) : typeof(SerializeField)) != f.IsPublic && Serial(f.FieldType))
                    f.SetValue(d, Dup(f.GetValue(s), map));
    }

    static bool Serial(Type t) => !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t.IsArray || t == typeof(string)
        || typeof(Object).IsAssignableFrom(t) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)
        || t.IsDefined(typeof(SerializableAttribute)) && t.Assembly != typeof(object).Assembly);

    static object Dup(object v, Dictionary<object, object> map)
    {
        switch (v)
        {
            case null or string or ValueType:
                return v;
            case Object o:
                return map.TryGetValue(o, out var m) ? m : o;
            case Array a:
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++)
                    n.SetValue(Dup(a.GetValue(i), map), i);
                return n;
            case IList l:
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l)
                    nl.Add(Dup(x, map));
                return nl;
            default:
                var p = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, p, map);
                return p;
        }
    }
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

    /// <summary>
    /// The instance is only constructed here, so Awake and OnEnable never run, unlike Unity's
    /// CreateInstance, which calls them.
    /// </summary>
    public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
}
