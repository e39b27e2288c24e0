// Stand-in for UnityEngine.Renderer: GEN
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
    public partial class Renderer : global::UnityEngine.Component
    {
        public Bounds bounds { get; set; }
        public bool enabled { get; set; }
        public virtual void GetPropertyBlock(MaterialPropertyBlock p) { }
        public virtual void GetPropertyBlock(MaterialPropertyBlock p, int materialIndex) { }
        public Material material { get; set; }
        public Material[] materials { get; set; }
        public bool receiveShadows { get; set; }
        public virtual void SetPropertyBlock(MaterialPropertyBlock p) { }
        public virtual void SetPropertyBlock(MaterialPropertyBlock p, int materialIndex) { }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public Material sharedMaterial { get; set; }
        public Material[] sharedMaterials { get; set; }
    }
}
