// Stand-in for Unity's player loop: the host's frame loop, lifecycle messages, coroutines, Time and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    internal const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
    internal static readonly List<GameObject> gos = new();
    internal static readonly List<Coroutine> cos = new();
    internal static readonly List<Object> kill = new();
    internal static readonly List<AsyncOperation> loads = new();
    internal static readonly Dictionary<int, Action> builders = new();
    static readonly Dictionary<(Type, string), MethodInfo> calls = new();
    internal static Scene scene;
    internal static bool hold, inFrame;

    public static void Step(float dt = 0.02f)
    {
        Time.Tick(dt);
        inFrame = true;
        try
        {
            var all = gos.Where(g => !g.dead).SelectMany(g => g.comps).ToArray();
            foreach (var c in all)
                if (c.live && !c.started && !c.doomed)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            // Only Start, Update and LateUpdate run in this loop. It never calls FixedUpdate or
            // steps physics, so no collision or trigger messages are sent, whereas Unity calls
            // FixedUpdate and sends those messages from its physics step.
            foreach (var n in new[] { "Update", "LateUpdate" })
                foreach (var c in all)
                    if (c.live && c.started && !c.doomed)
                        Call(c, n);
            foreach (var co in cos.ToArray())
                if (!co.done && co.frame < Time.frameCount && co.wait switch
                {
                    WaitForEndOfFrame => false,
                    WaitForSeconds => Time.t >= co.until - 1e-5,
                    AsyncOperation a => a.isDone,
                    Coroutine w => w.done,
                    _ => true
                })
                    Resume(co);
            foreach (var co in cos.ToArray())
                if (!co.done && co.wait is WaitForEndOfFrame)
                    Resume(co);
            cos.RemoveAll(co => co.done);
            foreach (var a in loads.ToArray())
                if (a.frame < Time.frameCount && a.allowSceneActivation)
                {
                    loads.Remove(a);
                    Load(a.index);
                    a.isDone = true;
                    a.progress = 1;
                }
            while (kill.Count > 0)
            {
                var o = kill[0];
                kill.RemoveAt(0);
                Kill(o);
            }
            gos.RemoveAll(g => g.dead);
        }
        finally
        {
            inFrame = false;
        }
    }

    public static void Run(float seconds)
    {
        for (double end = Time.ut + seconds - 1e-5; Time.ut < end;)
            Step();
    }

    public static void Frames(int n)
    {
        while (n-- > 0)
            Step();
    }

    public static void Reset()
    {
        hold = inFrame = false;
        foreach (var g in gos.ToArray())
            if (!g.dead && g.transform.parent is null && !g.asset)
                try
                {
                    Kill(g);
                }
                catch (Exception)
                {
                    g.dead = true;
                }
        gos.RemoveAll(g => g.dead);
        cos.Clear();
        kill.Clear();
        loads.Clear();
        scene = default;
        Time.Reset();
        AudioListener.volume = 1;
        AudioListener.pause = false;
    }

    public static T Asset<T>(T obj) where T : Object
    {
        var g = (obj as Component)?.gameObject ?? obj as GameObject;
        g.asset = true;
        g.activeSelf = true;
        return obj;
    }

    internal static IEnumerable<GameObject> Live() => gos.Where(g => !g.dead && !g.transform.root.gameObject.asset).ToArray();

    internal static void Refresh(GameObject g)
    {
        foreach (var c in g.Tree().SelectMany(x => x.comps).ToArray())
            Wake(c);
    }

    internal static void Wake(Component c)
    {
        var g = c.gameObject;
        if (hold || c.dead || g.transform.root.gameObject.asset)
            return;
        if (!c.awake && !c.gone && g.activeInHierarchy)
        {
            c.awake = true;
            Call(c, "Awake");
        }
        bool act = !c.gone && g.activeInHierarchy, on = act && c.awake && (c is not Behaviour b || b.enabled);
        if (on != c.live)
        {
            c.live = on;
            Call(c, on ? "OnEnable" : "OnDisable");
        }
        if (!act && c is MonoBehaviour m)
            m.StopAllCoroutines();
    }

    internal static void Call(Component c, string n)
    {
        var t = c.GetType();
        if (!calls.TryGetValue((t, n), out var m))
        {
            for (var b = t; m == null && b != null; b = b.BaseType)
                m = b.GetMethod(n, Flags, null, Type.EmptyTypes, null);
            calls[(t, n)] = m;
        }
        if (m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator e)
            ((MonoBehaviour)c).StartCoroutine(e);
    }

    internal static void Kill(Object o)
    {
        if (!o)
            return;
        if (o is GameObject g)
        {
            var tree = g.Tree();
            foreach (var c in tree.SelectMany(x => x.comps).ToArray())
                End(c);
            g.transform.Link(null);
            foreach (var x in tree)
                x.dead = true;
        }
        else if (o is Component c)
        {
            c.gameObject.comps.Remove(c);
            End(c);
        }
        else
            o.dead = true;
    }

    static void End(Component c)
    {
        c.doomed = c.gone = true;
        Wake(c);
        if (c.awake)
            Call(c, "OnDestroy");
        c.dead = true;
    }

    internal static void Load(int i)
    {
        foreach (var g in gos.ToArray())
            if (!g.dead && g.transform.parent is null && !g.asset && !g.keep)
                Kill(g);
        gos.RemoveAll(g => g.dead);
        scene = new Scene { buildIndex = i, name = "Scene" + i };
        hold = true;
        try
        {
            builders[i]();
        }
        finally
        {
            hold = false;
        }
        foreach (var c in gos.SelectMany(g => g.comps).ToArray())
            Wake(c);
    }

    internal static void Resume(Coroutine co)
    {
        if (!co.e.MoveNext())
        {
            co.done = true;
            return;
        }
        var w = co.e.Current;
        co.frame = Time.frameCount;
        co.until = Time.t + ((w as WaitForSeconds)?.seconds ?? 0);
        co.wait = w is IEnumerator n ? co.owner.StartCoroutine(n) : w;
    }
}

public static class Time
{
    internal static double t, ut;

    public static float deltaTime { get; private set; }

    public static float unscaledDeltaTime { get; private set; }

    /// <summary>
    /// Fixed at 0.02 and read-only in this stub; Unity's fixedDeltaTime can be set.
    /// </summary>
    public static float fixedDeltaTime => 0.02f;

    public static float timeScale { get; set; } = 1;

    public static int frameCount { get; private set; }

    public static float time => (float)t;

    internal static void Tick(float dt)
    {
        unscaledDeltaTime = dt;
        deltaTime = dt * timeScale;
        t += deltaTime;
        ut += dt;
        frameCount++;
    }

    internal static void Reset()
    {
        t = ut = deltaTime = unscaledDeltaTime = frameCount = 0;
        timeScale = 1;
    }
}

public class YieldInstruction
{
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public sealed class WaitForEndOfFrame : YieldInstruction
{
}

public sealed class Coroutine : YieldInstruction
{
    internal IEnumerator e;
    internal MonoBehaviour owner;
    internal object wait;
    internal double until;
    internal int frame;
    internal bool done;
}

public class AsyncOperation : YieldInstruction
{
    public bool isDone;
    public float progress;
    public bool allowSceneActivation = true;
    internal int index, frame;
}
