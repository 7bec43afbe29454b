// Stand-in for UnityEngine's Transform and RectTransform: a hierarchy with real local and world maths.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    [SerializeField]
    Vector3 lp;
    [SerializeField]
    Quaternion lr = Quaternion.identity;
    [SerializeField]
    Vector3 ls = Vector3.one;
    internal Transform p;
    internal readonly List<Transform> kids = new();

    public Vector3 localPosition { get => lp; set => lp = value; }

    public Quaternion localRotation { get => lr; set => lr = value; }

    public Vector3 localScale { get => ls; set => ls = value; }

    /// <summary>
    /// Setter only; Unity also lets localEulerAngles be read.
    /// </summary>
    public Vector3 localEulerAngles { set => lr = Quaternion.Euler(value); }

    public Vector3 position
    {
        get => p is null ? lp : p.TransformPoint(lp);
        set => lp = p is null ? value : p.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => p is null ? lr : p.rotation * lr;
        set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

    /// <summary>
    /// Multiplies scales per axis and ignores parent rotation, which Unity's lossyScale takes into
    /// account.
    /// </summary>
    public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);

    public Transform parent { get => p; set => SetParent(value); }

    public Transform root => p is null ? this : p.root;

    public int childCount => kids.Count;

    public Vector3 forward => rotation * Vector3.forward;

    public Transform GetChild(int i) => kids[i];

    public Transform Find(string n)
    {
        var t = this;
        foreach (var s in n.Split('/'))
            if ((t = t.kids.FirstOrDefault(k => k.name == s)) is null)
                break;
        return t;
    }

    public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        var wp = position;
        var wr = rotation;
        var ws = lossyScale;
        Link(parent);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            ls = parent is null ? ws : Div(ws, parent.lossyScale);
        }
        Engine.Refresh(gameObject);
    }

    internal void Link(Transform np)
    {
        p?.kids.Remove(this);
        p = np;
        np?.kids.Add(this);
    }

    public void LookAt(Transform target) => LookAt(target.position);

    public void LookAt(Vector3 target)
    {
        if (target != position)
            rotation = Quaternion.LookRotation(target - position, Vector3.up);
    }

    public Vector3 TransformPoint(Vector3 v)
    {
        v = lp + lr * Vector3.Scale(ls, v);
        return p is null ? v : p.TransformPoint(v);
    }

    public Vector3 InverseTransformPoint(Vector3 v) => Div(Quaternion.Inverse(lr) * ((p is null ? v : p.InverseTransformPoint(v)) - lp), ls);

    public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

    static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition
    {
        get => new Vector2(localPosition.x, localPosition.y);
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }
}
