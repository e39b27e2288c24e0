// Stand-in for UnityEngine.RectTransform: GEN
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
    public partial class RectTransform : global::UnityEngine.Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 anchorMin { get; set; }
        public virtual void GetWorldCorners(Vector3[] corners) { }
        public Vector2 pivot { get; set; }
        public Rect rect { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
