// Stand-in for UnityEngine.Object: fake-null, names, Instantiate (hierarchy copy) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public partial class Object
{
    static int next;
    [NonSerialized] internal int id = ++next;
    [NonSerialized] internal bool destroyed, dying;
    [NonSerialized] internal string _name;
    /// <summary>
    /// Getting or setting the name of a destroyed object still works here, where Unity throws a
    /// MissingReferenceException.
    /// </summary>
    public string name
    {
        get => this is Component c ? c.go?._name : _name;
        set { if (!(this is Component c)) _name = value; else if ((object)c.go != null) c.go._name = value; }
    }
    public override string ToString() => $"{name} ({GetType().FullName})";
    static bool Alive(Object o) => (object)o != null && !o.destroyed;
    public static implicit operator bool(Object o) => Alive(o);
    public static bool operator ==(Object a, Object b) { bool x = Alive(a), y = Alive(b); return x && y ? ReferenceEquals(a, b) : x == y; }
    public static bool operator !=(Object a, Object b) => !(a == b);

    static readonly List<Object> pending = new List<Object>();
    static readonly List<(float due, Object o)> later = new List<(float, Object)>();
    // Inside PlayerLoop.Tick a destroy waits for the end of the current step; outside it, it is immediate.
    public static void Destroy(Object obj) { if (!obj) return; if (!PlayerLoop.inTick) DestroyNow(obj); else if (!pending.Contains(obj)) pending.Add(obj); }
    public static void Destroy(Object obj, float t) { if (t <= 0) Destroy(obj); else if (obj) later.Add((Time.time + t, obj)); }
    public static void DestroyImmediate(Object obj) => DestroyNow(obj);
    /// <summary>
    /// Does nothing here; in Unity it keeps the object alive when another scene loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { }
    // Objects of scene GameObjects active in the hierarchy, in creation order.
    public static T[] FindObjectsOfType<T>() where T : Object
    {
        var l = new List<T>();
        foreach (var g in PlayerLoop.scene) if (g.activeInHierarchy) { if (g is T x) l.Add(x); foreach (var c in g.comps) if (c is T t) l.Add(t); }
        l.Sort((a, b) => a.id.CompareTo(b.id));
        return l.ToArray();
    }
    internal static void Flush(bool timed)
    {
        if (timed) for (int i = 0; i < later.Count; i++) if (later[i].due <= Time.time + 1e-4f) { Destroy(later[i].o); later.RemoveAt(i--); }
        while (pending.Count > 0) { var o = pending[0]; pending.RemoveAt(0); DestroyNow(o); }
    }
    internal static void DestroyNow(Object o)
    {
        // A Transform is skipped silently here; Unity also refuses to destroy one, but it logs an
        // error.
        if (!o || o.dying || o is Transform) return;
        o.dying = true;
        if (o is GameObject g) g.Kill();
        else if (o is Component c) c.Kill();
        else o.destroyed = true;
    }

    public static T Instantiate<T>(T original) => Make(original, null, true, null, default);
    public static T Instantiate<T>(T original, Transform parent) => Make(original, parent, false, null, default);
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) => Make(original, parent, worldPositionStays, null, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) => Make(original, null, false, position, rotation);
    static T Make<T>(T original, Transform parent, bool stays, Vector3? pos, Quaternion rot)
    {
        var o = original as Object;
        if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = o as GameObject ?? (o as Component)?.go;
        if (src == null)
        {
            // The copy starts as a MemberwiseClone, so its [NonSerialized] and readonly fields
            // keep the source's values. In Unity they get the values of a newly constructed
            // object.
            var d = (Object)o.MemberwiseClone();
            d.id = ++next; d.dying = false;
            CopyFields(o, d, new Dictionary<object, object>());
            d.Copied(o);
            d._name = o.name + "(Clone)";
            return (T)(object)d;
        }
        var map = new Dictionary<object, object>();
        GameObject root = GameObject.Copy(src, map);
        foreach (var kv in new List<KeyValuePair<object, object>>(map)) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
        root._name = src.name + "(Clone)";
        Transform t = root.transform, st = src.transform;
        t.par = null;
        if (stays && pos == null) { t.lp = st.position; t.lr = st.rotation; t.ls = st.lossyScale; }
        t.SetParent(parent, stays && pos == null, false);
        if (pos != null) { t.position = pos.Value; t.rotation = rot; }
        foreach (var kv in map) if (kv.Value is Collider col) PlayerLoop.colliders.Add(col);
        GameObject.Sync(root);
        return (T)(o is GameObject ? root : map[o]);
    }
    internal virtual void Copied(Object from) { }

    // Field copy of a clone: references into the copied hierarchy are remapped (also inside arrays, lists,
    // structs and the mod's own classes, which are copied); other engine objects are shared; delegates,
    // readonly and [NonSerialized] fields and runtime objects of System types (dictionaries, sets, ...)
    // keep the clone's own initial values, as the engine does not serialize them.
    internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
    {
        // Private fields without [SerializeField] are copied too, though Unity copies only public
        // and [SerializeField] fields.
        for (Type t = src.GetType(); t != typeof(Object) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsNotSerialized && !f.IsInitOnly)
                {
                    var v = Copy(f.GetValue(src), map, 0);
                    if (v != Keep) f.SetValue(dst, v);
                }
    }
    static readonly object Keep = new object();
    static readonly Dictionary<Type, bool> deep = new Dictionary<Type, bool>();
    static bool Deep(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsPointer) return false;
        if (!t.IsValueType) return true;
        if (deep.TryGetValue(t, out bool b)) return b;
        deep[t] = false;
        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) if (Deep(f.FieldType)) b = true;
        return deep[t] = b;
    }
    static object Copy(object v, Dictionary<object, object> map, int depth)
    {
        if (v == null) return null;
        if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
        Type t = v.GetType();
        if (!Deep(t)) return v;
        if (v is Array a)
        {
            var r = (Array)a.Clone();
            if (Deep(t.GetElementType())) for (int i = 0; i < r.Length; i++) r.SetValue(Elem(r.GetValue(i), map, depth), i);
            return r;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var l = (IList)Activator.CreateInstance(t);
            foreach (var e in (IList)v) l.Add(Elem(e, map, depth));
            return l;
        }
        if (v is Delegate || t.Namespace?.StartsWith("System") == true) return Keep;
        // An object reached twice maps to one copy, so shared references and cycles survive; Unity
        // gives each field of a plain class its own copy.
        if (!t.IsValueType && map.TryGetValue(v, out var done)) return done;
        if (depth > 8) return v;
        object c = t.IsValueType ? v : Clone(v);
        if (!t.IsValueType) map[v] = c;
        for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
            foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral) f.SetValue(c, Elem(f.GetValue(c), map, depth));
        return c;
    }
    static object Elem(object v, Dictionary<object, object> map, int depth) { var c = Copy(v, map, depth + 1); return c == Keep ? v : c; }
    static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    static object Clone(object v) => clone.Invoke(v, null);
}
