// Stand-in for UnityEngine's GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal bool asset, keep;
    public string tag = "Untagged";
    public int layer;

    public GameObject(string name = "New Game Object", params Type[] types)
    {
        this.name = name;
        Attach(transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
        Engine.gos.Add(this);
        foreach (var t in types)
            if (!typeof(Transform).IsAssignableFrom(t))
                AddComponent(t);
    }

    public Transform transform { get; }

    public GameObject gameObject => this;

    public bool activeSelf { get; internal set; } = true;

    public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool v)
    {
        if (activeSelf == v)
            return;
        activeSelf = v;
        Engine.Refresh(this);
    }

    internal void Attach(Component c)
    {
        c.go = this;
        comps.Add(c);
    }

    internal List<GameObject> Tree()
    {
        var l = new List<GameObject> { this };
        foreach (var k in transform.kids)
            l.AddRange(k.gameObject.Tree());
        return l;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type t)
    {
        foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.type) is null)
                AddComponent(r.type);
        var c = (Component)Activator.CreateInstance(t, true);
        Attach(c);
        Engine.Wake(c);
        return c;
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

    public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);

    public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToArray();

    public bool CompareTag(string t) => tag == t;

    public void SendMessage(string method, object arg = null)
    {
        bool hit = false;
        foreach (var c in comps.ToArray())
            for (var t = c.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(Engine.Flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length < 2);
                if (m == null)
                    continue;
                var p = m.GetParameters();
                var a = p.Length == 0 || arg == null || p[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture);
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, p.Length == 0 ? null : new[] { a }, null);
                hit = true;
                break;
            }
        if (!hit)
            Debug.LogError("SendMessage " + method + " has no receiver!");
    }

    public static GameObject Find(string name)
    {
        var p = name.TrimStart('/').Split('/', 2);
        return Engine.Live().Select(g => g.name != p[0] ? null : p.Length == 1 ? g : g.transform.parent is null ? g.transform.Find(p[1])?.gameObject : null)
            .FirstOrDefault(g => g is not null && g.activeInHierarchy);
    }
}

public class Component : Object
{
    internal GameObject go;
    internal bool awake, live, started, doomed, gone;

    public GameObject gameObject => go;

    public Transform transform => go.transform;

    public override string name { get => go.name; set => go.name = value; }

    public bool CompareTag(string t) => go.tag == t;

    public T GetComponent<T>() => go.GetComponent<T>();

    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

    public void SendMessage(string method, object arg = null) => go.SendMessage(method, arg);
}

public class Behaviour : Component
{
    [SerializeField]
    bool on = true;

    /// <summary>
    /// Read-only here, unlike Unity, where setting enabled turns the component off or on and calls
    /// OnDisable or OnEnable.
    /// </summary>
    public bool enabled
    {
        get => on;
    }
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var c = new Coroutine { e = routine, owner = this };
        Engine.cos.Add(c);
        Engine.Resume(c);
        return c;
    }

    public void StopAllCoroutines()
    {
        foreach (var c in Engine.cos)
            if (ReferenceEquals(c.owner, this))
                c.done = true;
    }
}
