// Stand-in for Unity's player loop (host side): the host steps it; it sends the component messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static partial class PlayerLoop
{
    public const float step = 0.02f;
    // Exceptions thrown by messages are caught (as the engine logs them) and kept here.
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
        // A Start declared as IEnumerator is only invoked, so its body never runs here, where
        // Unity runs it as a coroutine.
        try { m.Invoke(o, null); }
        catch (TargetInvocationException e) { Report(e.InnerException); }
    }
    static void Report(Exception e)
    {
        errors.Add(e);
        Console.Error.WriteLine(e);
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
            // Each tick runs exactly one fixed step of 0.02 s per frame, while Unity runs as many
            // fixed steps as the elapsed time requires.
            Time.fixedDeltaTime = Time.deltaTime = step;
            Time.frameCount++; Time.time = Time.fixedTime = Time.unscaledTime = (float)(Time.frameCount * (double)step);
            Starts();
            Phase(3); Object.Flush(false);
            Starts();
            Phase(4); Phase(5);
            Object.Flush(true);
        }
        finally { inTick = false; Input.EndFrame(); }
    }
    static void Starts() { foreach (var b in loop.ToArray()) if (b.on && !b.started) { b.started = true; Send(b, 2); } }
    static void Phase(int m) { foreach (var b in loop.ToArray()) if (b.on && b.started) Send(b, m); }
}
