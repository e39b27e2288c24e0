// Stand-in for UnityEngine.AssetBundle: reads the placeholder bundle (a text file of prefabs and blank assets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// Lines ('#' starts a comment): "GameObject root/child/... [ComponentType ...]" creates (or reuses) that
// path under the prefab root and adds the components to its last object ("a b" quoted keeps spaces;
// property=asset after a component sets that property to a bundle asset declared above); "<AssetType> <name>"
// declares a blank asset of that engine type.
public partial class AssetBundle : Object
{
    readonly List<Object> assets = new List<Object>();
    public static AssetBundle LoadFromFile(string path)
    {
        if (!File.Exists(path)) return null;
        var b = new AssetBundle { _name = Path.GetFileName(path) };
        foreach (var raw in File.ReadAllLines(path))
        {
            string line = raw.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            string[] w = System.Text.RegularExpressions.Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
            if (w[0] == "GameObject") b.Add(w[1].Split('/'), w.Skip(2));
            else
            {
                var a = (Object)Make(Find(w[0], typeof(Object)));
                a._name = line.Substring(w[0].Length).Trim();
                b.assets.Add(a);
            }
        }
        return b;
    }
    void Add(string[] path, IEnumerable<string> types)
    {
        var g = assets.OfType<GameObject>().FirstOrDefault(x => x.name == path[0]);
        if (g == null) { g = new GameObject(path[0]); GameObject.MarkAsPrefab(g); assets.Add(g); }
        foreach (var n in path.Skip(1))
        {
            var t = g.transform.Find(n);
            if (t == null) { var c = new GameObject(n); GameObject.MarkAsPrefab(c); c.transform.SetParent(g.transform, false); t = c.transform; }
            g = t.gameObject;
        }
        Component last = null;
        foreach (var n in types)
            if (n.Contains('=')) last.GetType().GetProperty(n.Split('=')[0]).SetValue(last, assets.First(a => a.name == n.Split('=')[1]));
            else last = g.AddComponent(Find(n, typeof(Component)));
    }
    static object Make(Type t)
    {
        try { return Activator.CreateInstance(t, true); }
        catch (MissingMethodException) { return System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t); }
    }
    static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
    static Type Find(string n, Type kind)
    {
        if (types.TryGetValue(kind.Name + n, out var found)) return found;
        var seen = new List<Assembly> { typeof(Object).Assembly };
        foreach (var a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
            foreach (var r in a.GetReferencedAssemblies().Select(x => { try { return Assembly.Load(x); } catch { return null; } }).Prepend(a))
                if (r != null && !seen.Contains(r)) seen.Add(r);
        foreach (var a in seen)
        {
            Type[] ts;
            try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
            foreach (var t in ts) if ((t.Name == n || t.FullName == n) && kind.IsAssignableFrom(t) && !t.IsAbstract) return types[kind.Name + n] = t;
        }
        throw new InvalidDataException($"placeholder bundle: no {kind.Name} type named {n}");
    }
    static string Key(string n) => (n.Contains("/") ? Path.GetFileNameWithoutExtension(n) : n).ToLowerInvariant();
    /// <summary>
    /// Unlike Unity, whose LoadAsset&lt;T&gt; requires T to derive from Object, this stub accepts
    /// any T and returns the first name-matching asset of that type, or default when none matches.
    /// </summary>
    public T LoadAsset<T>(string n) => assets.Where(a => Key(a.name) == Key(n)).OfType<T>().FirstOrDefault();
}
