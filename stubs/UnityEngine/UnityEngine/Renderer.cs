// Stand-in for UnityEngine.Renderer: keeps its materials, flags and property blocks (draws nothing).
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine;

public partial class Renderer : Component
{
    Material[] m = new Material[0];
    bool own;
    readonly Dictionary<int, MaterialPropertyBlock> blocks = new Dictionary<int, MaterialPropertyBlock>();
    public bool enabled { get; set; } = true;
    public Bounds bounds { get; set; }
    public bool receiveShadows { get; set; } = true;
    public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
    public Material sharedMaterial { get => m.Length > 0 ? m[0] : null; set { if (m.Length == 0) m = new Material[1]; m[0] = value; own = false; } }
    public Material[] sharedMaterials { get => (Material[])m.Clone(); set { m = (Material[])(value ?? new Material[0]).Clone(); own = false; } }
    // As in the engine, reading material(s) gives this renderer its own copies the first time.
    public Material material { get => materials.Length > 0 ? m[0] : null; set => sharedMaterial = value; }
    public Material[] materials
    {
        get { if (!own) { for (int i = 0; i < m.Length; i++) if (m[i]) m[i] = new Material(m[i]); own = true; } return (Material[])m.Clone(); }
        set => sharedMaterials = value;
    }
    public void SetPropertyBlock(MaterialPropertyBlock p) => SetPropertyBlock(p, -1);
    /// <summary>
    /// A null block throws here; in Unity, passing null clears the block.
    /// </summary>
    public void SetPropertyBlock(MaterialPropertyBlock p, int materialIndex) => blocks[materialIndex] = new MaterialPropertyBlock { p = new Dictionary<int, object>(p.p) };
    public void GetPropertyBlock(MaterialPropertyBlock p) => GetPropertyBlock(p, -1);
    public void GetPropertyBlock(MaterialPropertyBlock p, int materialIndex) { p.p = blocks.TryGetValue(materialIndex, out var b) ? new Dictionary<int, object>(b.p) : new Dictionary<int, object>(); }
}
