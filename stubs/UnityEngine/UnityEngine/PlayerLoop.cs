// Stand-in for Unity's player loop (host side): the host steps it; it sends the component messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace UnityEngine;

public static partial class PlayerLoop
{
    public const float step = 0.02f;
    public static event Action onFixedUpdate, onUpdate;
    // Exceptions thrown by messages and loop events are caught (as the engine logs them) and kept here.
    public static event Action<Exception> onError;
    public static readonly List<Exception> errors = new List<Exception>();
    internal static bool inTick;
    internal static readonly HashSet<GameObject> scene = new HashSet<GameObject>();
    internal static readonly List<Collider> colliders = new List<Collider>();
    static readonly List<Behaviour> loop = new List<Behaviour>();

    static readonly string[] names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
    class Info { public MethodInfo[] m = new MethodInfo[8]; public int order; public bool ticks; }
    static readonly Dictionary<Type, Info> cache = new Dictionary<Type, Info>();
    static Info Of(Type type)
    {
        if (cache.TryGetValue(type, out var i)) return i;
        i = new Info { order = type.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0 };
        for (int k = 0; k < 8; k++)
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                if ((i.m[k] = t.GetMethod(names[k], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null)) != null) break;
        i.ticks = i.m[2] != null || i.m[3] != null || i.m[4] != null || i.m[5] != null;
        return cache[type] = i;
    }
    internal static void Send(Object o, int msg)
    {
        var m = Of(o.GetType()).m[msg];
        if (m == null) return;
        try { m.Invoke(o, null); }
        catch (TargetInvocationException e) { Report(e.InnerException); }
    }
    static void Report(Exception e)
    {
        errors.Add(e);
        if (onError != null) onError(e); else Console.Error.WriteLine(e);
    }
    internal static void Track(Behaviour b)
    {
        var i = Of(b.GetType());
        if (!i.ticks) return;
        b.order = i.order;
        int at = loop.Count;
        while (at > 0 && loop[at - 1].order > b.order) at--;
        loop.Insert(at, b);
    }
    internal static void Forget(Component c)
    {
        if (c is Behaviour b) loop.Remove(b);
        else if (c is Collider col) colliders.Remove(col);
    }

    // One fixed step, then one frame.
    public static void Tick()
    {
        inTick = true;
        try
        {
            Time.fixedDeltaTime = Time.deltaTime = Time.unscaledDeltaTime = step;
            Time.frameCount++; Time.time = Time.fixedTime = Time.unscaledTime = (float)(Time.frameCount * (double)step);
            Starts();
            Phase(3); Raise(onFixedUpdate); Object.Flush(false);
            Starts();
            Phase(4); Raise(onUpdate); Phase(5);
            Object.Flush(true);
        }
        finally { inTick = false; Input.EndFrame(); }
    }
    public static void Run(float seconds) { for (int n = (int)Math.Ceiling(seconds / step - 1e-3); n > 0; n--) Tick(); }
    static void Starts() { foreach (var b in loop.ToArray()) if (b.on && !b.started) { b.started = true; Send(b, 2); } }
    static void Phase(int m) { foreach (var b in loop.ToArray()) if (b.on && b.started) Send(b, m); }
    static void Raise(Action a)
    {
        if (a == null) return;
        foreach (Action d in a.GetInvocationList()) try { d(); } catch (Exception e) { Report(e); }
    }
    // Destroys every scene object; prefabs and other assets stay.
    public static void Reset()
    {
        inTick = false;
        foreach (var g in new List<GameObject>(scene)) if ((object)g.transform.par == null) Object.DestroyNow(g);
        foreach (var g in new List<GameObject>(scene)) Object.DestroyNow(g);
        scene.Clear(); loop.Clear(); colliders.RemoveAll(c => !c || !c.go.asset); Object.ClearPending();
        Time.time = Time.fixedTime = Time.unscaledTime = 0; Time.frameCount = 0;
        Time.deltaTime = Time.fixedDeltaTime = Time.unscaledDeltaTime = step; Time.timeScale = 1;
        Input.Clear(); Addressables.Clear(); NetworkIdentity.Clear(); errors.Clear();
    }
}
