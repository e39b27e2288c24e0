// Stand-in for UnityEngine.TrailRenderer: GEN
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
    public partial class TrailRenderer : global::UnityEngine.Renderer
    {
        public LineAlignment alignment { get; set; }
        public bool emitting { get; set; }
        public Color endColor { get; set; }
        public float minVertexDistance { get; set; }
        public Color startColor { get; set; }
        public LineTextureMode textureMode { get; set; }
        public float time { get; set; }
        public AnimationCurve widthCurve { get; set; }
        public float widthMultiplier { get; set; }
    }
}
