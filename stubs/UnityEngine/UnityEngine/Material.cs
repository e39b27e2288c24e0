// Stand-in for UnityEngine.Material: GEN
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

namespace UnityEngine
{
    public partial class Material : global::UnityEngine.Object
    {
        public Material(Material m) { }
        public Color color { get; set; }
        public virtual void EnableKeyword(string k) { }
        public virtual Color GetColor(string n) => default;
        public virtual float GetFloat(string n) => default;
        public virtual Texture GetTexture(string n) => default;
        public virtual bool HasProperty(string n) => default;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; }
        public int renderQueue { get; set; }
        public virtual void SetColor(string n, Color c) { }
        public virtual void SetFloat(string n, float f) { }
        public virtual void SetInt(string n, int v) { }
        public virtual void SetTexture(string n, Texture t) { }
        public virtual void SetTextureOffset(string n, Vector2 v) { }
        public virtual void SetTextureScale(string n, Vector2 v) { }
        public Shader shader { get; set; }
    }
}
