// Stand-in for UnityEngine.LayerMask: a 32-bit layer mask and the built-in layer names.
using System;

namespace UnityEngine;

public partial struct LayerMask
{
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
    public int value { get; set; }
    public static implicit operator LayerMask(int i) => new LayerMask { value = i };
    public static implicit operator int(LayerMask m) => m.value;
    public static int NameToLayer(string n) => Array.IndexOf(names, n);
    public static string LayerToName(int i) => i >= 0 && i < names.Length ? names[i] : "";
    public static int GetMask(params string[] layers) { int m = 0; foreach (var n in layers) { int i = NameToLayer(n); if (i >= 0) m |= 1 << i; } return m; }
}
