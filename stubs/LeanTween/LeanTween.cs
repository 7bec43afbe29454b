// Plain stand-in for the LeanTween tweening library: each tween sets its end value at once, a ping-pong puts the start back.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    readonly Action back;
    public LTDescr(Action back) { this.back = back; }
    public LTDescr setEaseInOutBack() => this;
    public LTDescr setEaseLinear() => this;
    public LTDescr setEaseOutQuad() => this;

    public LTDescr setLoopPingPong(int loops)
    {
        // The start value is put back once, whatever the loop count; LeanTween would swing back
        // and forth over time.
        back?.Invoke();
        return this;
    }

    public LTDescr setLoopPingPong() => setLoopPingPong(-1);
}

public static class LeanTween
{
    static LTDescr Set<T>(Func<T> get, Action<T> set, T to)
    {
        T from = get();
        set(to);
        return new LTDescr(() => set(from));
    }

    public static LTDescr alpha(RectTransform rt, float to, float time) => alpha(rt.gameObject, to, time);

    public static LTDescr alpha(GameObject go, float to, float time)
    {
        Action back = null;
        foreach (Graphic g in go.GetComponents<Graphic>())
        {
            float from = g.color.a;
            back += () => g.color = new Color(g.color.r, g.color.g, g.color.b, from);
            g.color = new Color(g.color.r, g.color.g, g.color.b, to);
        }
        return new LTDescr(back);
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time) =>
        Set(() => go.transform.localScale, v => go.transform.localScale = v, to);

    public static LTDescr moveX(RectTransform rt, float to, float time) =>
        Set(() => rt.anchoredPosition, p => rt.anchoredPosition = p, new Vector2(to, rt.anchoredPosition.y));

    /// <summary>
    /// This does nothing here, while LeanTween stops the object's running tweens. Since each tween
    /// has already jumped to its end value, there is nothing left to stop.
    /// </summary>
    public static void cancel(GameObject go)
    {
    }
}
