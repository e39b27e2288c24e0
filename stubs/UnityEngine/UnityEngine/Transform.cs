// Stand-in for UnityEngine.Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public partial class Transform : Component, IEnumerable
{
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform par;
    internal List<Transform> kids = new List<Transform>();
    bool P => (object)par != null;
    public Transform parent { get => par; set => SetParent(value, true); }
    public void SetParent(Transform p, bool worldPositionStays) => SetParent(p, worldPositionStays, true);
    internal void SetParent(Transform p, bool stays, bool sync)
    {
        for (var t = p; (object)t != null; t = t.par) if (t == this) return;
        Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
        Attach(p);
        if (stays)
        {
            position = wp; rotation = wr;
            Vector3 s = P ? par.lossyScale : Vector3.one;
            ls = new Vector3(s.x == 0 ? 0 : ws.x / s.x, s.y == 0 ? 0 : ws.y / s.y, s.z == 0 ? 0 : ws.z / s.z);
        }
        if (P && par.go.asset && !go.asset) GameObject.MarkAsPrefab(go);
        if (sync) GameObject.Sync(go);
    }
    internal void Attach(Transform p) { par?.kids.Remove(this); par = p; p?.kids.Add(this); }
    public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
    public Transform Find(string n)
    {
        var t = this;
        foreach (var s in n.Split('/')) if ((t = t.kids.Find(k => k.name == s)) == null) return null;
        return t;
    }
    public bool IsChildOf(Transform p) { for (var t = this; (object)t != null; t = t.par) if (t == p) return true; return false; }
    /// <summary>
    /// Roots give 0 here and SetSiblingIndex ignores them; Unity orders roots among the scene's
    /// roots.
    /// </summary>
    public int GetSiblingIndex() => P ? par.kids.IndexOf(this) : 0;
    public void SetSiblingIndex(int i) { if (!P) return; par.kids.Remove(this); par.kids.Insert(Mathf.Clamp(i, 0, par.kids.Count), this); }

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 position { get => P ? par.TransformPoint(lp) : lp; set => lp = P ? par.InverseTransformPoint(value) : value; }
    public Quaternion rotation { get => P ? par.rotation * lr : lr; set => lr = P ? Quaternion.Inverse(par.rotation) * value : value; }
    /// <summary>
    /// Per-axis product that ignores rotation; Unity reads lossyScale from the world matrix, so a
    /// child rotated under non-uniformly scaled parents differs.
    /// </summary>
    public Vector3 lossyScale => P ? Vector3.Scale(par.lossyScale, ls) : ls;
    public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
    public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
    public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
    public Matrix4x4 localToWorldMatrix => P ? par.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls) : Matrix4x4.TRS(lp, lr, ls);
    public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
    public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
    public void GetPositionAndRotation(out Vector3 position, out Quaternion rotation) { position = this.position; rotation = this.rotation; }
    static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
    public Vector3 TransformPoint(Vector3 p) { p = lr * Vector3.Scale(ls, p) + lp; return P ? par.TransformPoint(p) : p; }
    public Vector3 InverseTransformPoint(Vector3 p) { if (P) p = par.InverseTransformPoint(p); return Vector3.Scale(Quaternion.Inverse(lr) * (p - lp), Inv(ls)); }
    public Vector3 TransformVector(Vector3 v) { v = lr * Vector3.Scale(ls, v); return P ? par.TransformVector(v) : v; }
    public Vector3 TransformDirection(Vector3 d) => rotation * d;
    public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
    public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) =>
        rotation = Quaternion.AngleAxis(angle, relativeTo == Space.Self ? TransformDirection(axis) : axis) * rotation;
}
