// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer property overrides that keep their values.
using System.Collections.Generic;

namespace UnityEngine;

public partial class MaterialPropertyBlock
{
    internal Dictionary<int, object> p = new Dictionary<int, object>();
    public MaterialPropertyBlock() { }
    public void SetFloat(int id, float f) => p[id] = f;
    public void SetFloat(string n, float f) => SetFloat(Shader.PropertyToID(n), f);
    public void SetColor(int id, Color c) => p[id] = c;
    public void SetColor(string n, Color c) => SetColor(Shader.PropertyToID(n), c);
}
