// Stand-in for UnityEngine.Material: a shader and named properties that keep their values.
using System.Collections.Generic;

namespace UnityEngine;

public partial class Material : Object
{
    Dictionary<string, object> p = new Dictionary<string, object>();
    List<string> kw = new List<string>();
    Material() : this((Shader)null) { }
    public Material(Shader shader) { this.shader = shader; _name = ""; }
    public Material(Material m) { CopyPropertiesFromMaterial(m); shader = m.shader; renderQueue = m.renderQueue; _name = m.name; }
    internal override void Copied(Object from) { p = new Dictionary<string, object>(p); kw = new List<string>(kw); }
    public Shader shader { get; set; }
    public int renderQueue { get; set; } = 2000;
    public void EnableKeyword(string k) { if (!kw.Contains(k)) kw.Add(k); }
    public void CopyPropertiesFromMaterial(Material m) { p = new Dictionary<string, object>(m.p); kw = new List<string>(m.kw); }
    T Get<T>(string n) => p.TryGetValue(n, out var v) && v is T t ? t : default;
    /// <summary>
    /// This stub answers true only for properties set on this material; Unity answers from the
    /// properties its shader declares.
    /// </summary>
    public bool HasProperty(string n) => p.ContainsKey(n);
    public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
    public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
    public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
    public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
    public void SetColor(string n, Color c) => p[n] = c;
    public Color GetColor(string n) => Get<Color>(n);
    public void SetFloat(string n, float f) => p[n] = f;
    public float GetFloat(string n) => Get<float>(n);
    public void SetInt(string n, int v) => p[n] = (float)v;
    public void SetTexture(string n, Texture t) => p[n] = t;
    public Texture GetTexture(string n) => Get<Texture>(n);
    public void SetTextureOffset(string n, Vector2 v) => p[n + "_ST.o"] = v;
    public Vector2 GetTextureOffset(string n) => Get<Vector2>(n + "_ST.o");
    public void SetTextureScale(string n, Vector2 v) => p[n + "_ST.s"] = v;
    public Vector2 GetTextureScale(string n) => p.ContainsKey(n + "_ST.s") ? Get<Vector2>(n + "_ST.s") : Vector2.one;
}
