// Stand-in for UnityEngine.Shader: named shaders and property ids.
using System.Collections.Generic;

namespace UnityEngine;

public partial class Shader : Object
{
    static readonly Dictionary<string, Shader> all = new Dictionary<string, Shader>();
    static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
    /// <summary>
    /// Unknown names get a new shader; Unity returns null.
    /// </summary>
    public static Shader Find(string n) => all.TryGetValue(n, out var s) ? s : all[n] = new Shader { _name = n };
    public static int PropertyToID(string n) => ids.TryGetValue(n, out var i) ? i : ids[n] = ids.Count + 1;
}
