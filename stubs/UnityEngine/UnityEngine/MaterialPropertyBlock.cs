// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer property overrides that keep their values.
using System.Collections.Generic;

namespace UnityEngine;

public partial class MaterialPropertyBlock
{
    internal Dictionary<int, object> p = new Dictionary<int, object>();
    public MaterialPropertyBlock() { }
    public bool isEmpty => p.Count == 0;
    public void Clear() => p.Clear();
    T Get<T>(int id) => p.TryGetValue(id, out var v) && v is T t ? t : default;
    public void SetFloat(int id, float f) => p[id] = f;
    public void SetFloat(string n, float f) => SetFloat(Shader.PropertyToID(n), f);
    public float GetFloat(int id) => Get<float>(id);
    public float GetFloat(string n) => GetFloat(Shader.PropertyToID(n));
    public void SetColor(int id, Color c) => p[id] = c;
    public void SetColor(string n, Color c) => SetColor(Shader.PropertyToID(n), c);
    public Color GetColor(int id) => Get<Color>(id);
    public Color GetColor(string n) => GetColor(Shader.PropertyToID(n));
    public void SetVector(string n, Vector4 v) => p[Shader.PropertyToID(n)] = v;
    public void SetTexture(string n, Texture t) => p[Shader.PropertyToID(n)] = t;
}
