// Stand-in for UnityEngine.GameObject: components, active flags, hierarchy searches, prefab marking.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public partial class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal bool self = true, asset;
    GameObject(string name, bool raw) { _name = name; PlayerLoop.scene.Add(this); }
    public GameObject(string name) : this(name, true) { comps.Add(new Transform { go = this }); }
    public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }
    public Transform transform => (Transform)comps[0];
    public int layer { get; set; }
    public string tag { get; set; } = "Untagged";
    public bool activeSelf => self;
    public bool activeInHierarchy => self && ((object)transform.par == null || transform.par.go.activeInHierarchy);
    internal bool live => activeInHierarchy && !asset && !destroyed;
    public void SetActive(bool value) { if (self == value) return; self = value; Sync(this); }

    // Host side: the object and its hierarchy become a prefab: out of the scene, no more messages,
    // still usable as the original of Instantiate.
    public static void MarkAsPrefab(GameObject go)
    {
        go.asset = true;
        PlayerLoop.scene.Remove(go);
        foreach (var c in go.comps) if (c is Behaviour b) b.on = false;
        foreach (var k in go.transform.kids) MarkAsPrefab(k.go);
    }
    // Awake (first activation) and OnEnable/OnDisable for the object and its children, after a change.
    internal static void Sync(GameObject g)
    {
        bool act = g.live;
        foreach (var c in g.comps.ToArray()) if (c is Behaviour b && !b.destroyed && b.go == g) b.Sync(act);
        foreach (var k in g.transform.kids.ToArray()) Sync(k.go);
    }
    internal static GameObject Copy(GameObject s, Dictionary<object, object> map)
    {
        var g = new GameObject(s._name, true) { self = s.self, layer = s.layer, tag = s.tag };
        map[s] = g;
        foreach (var c in s.comps)
        {
            var n = (Component)Activator.CreateInstance(c.GetType(), true);
            n.go = g; g.comps.Add(n); map[c] = n;
        }
        foreach (var k in s.transform.kids) Copy(k.go, map);
        return g;
    }
    internal void Kill()
    {
        var all = new List<GameObject>();
        Collect(all);
        foreach (var g in all) { g.dying = true; foreach (var c in g.comps) c.dying = true; }
        foreach (var g in all) foreach (var c in g.comps.ToArray()) if (c is Behaviour b) b.Sync(false);
        foreach (var g in all) foreach (var c in g.comps.ToArray()) if (c is Behaviour b && b.awoken && !b.destroyed) PlayerLoop.Send(b, 7);
        transform.Attach(null);
        foreach (var g in all)
        {
            g.destroyed = true; PlayerLoop.scene.Remove(g);
            foreach (var c in g.comps) { c.destroyed = true; PlayerLoop.Forget(c); }
        }
    }
    void Collect(List<GameObject> l) { l.Add(this); foreach (var k in transform.kids) k.go.Collect(l); }

    public T AddComponent<T>() => (T)(object)AddComponent(typeof(T));
    public Component AddComponent(Type t)
    {
        if (typeof(Transform).IsAssignableFrom(t)) return Retype(t);
        var c = (Component)Activator.CreateInstance(t, true);
        c.go = this; comps.Add(c);
        if (c is Collider col) PlayerLoop.colliders.Add(col);
        if (c is Behaviour b) b.Sync(live);
        return c;
    }
    // Swaps the Transform for one of type t (RectTransform), keeping place and children.
    Transform Retype(Type t)
    {
        var o = transform;
        if (t.IsInstanceOfType(o)) return o;
        var n = (Transform)Activator.CreateInstance(t, true);
        n.go = this; n.lp = o.lp; n.lr = o.lr; n.ls = o.ls; n.par = o.par; n.kids = o.kids;
        if ((object)o.par != null) o.par.kids[o.par.kids.IndexOf(o)] = n;
        foreach (var k in n.kids) k.par = n;
        comps[0] = n; o.destroyed = true;
        return n;
    }
    public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
    public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
    public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
    public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
    public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
        var l = new List<T>();
        if (includeInactive || activeInHierarchy) Walk(l, includeInactive);
        return l.ToArray();
    }
    void Walk<T>(List<T> l, bool all)
    {
        foreach (var c in comps) if (c is T t) l.Add(t);
        foreach (var k in transform.kids) if (all || k.go.self) k.go.Walk(l, all);
    }
    public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
    public T GetComponentInParent<T>(bool includeInactive) { var a = GetComponentsInParent<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
    public T[] GetComponentsInParent<T>(bool includeInactive = false)
    {
        var l = new List<T>();
        for (var t = transform; (object)t != null; t = t.par)
            if (includeInactive || t.go.activeInHierarchy) foreach (var c in t.go.comps) if (c is T x) l.Add(x);
        return l.ToArray();
    }
}
