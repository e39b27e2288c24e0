// Stand-in for UnityEngine.Rect: GEN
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
    public partial struct Rect
    {
        public Rect(float x, float y, float w, float h) { }
        public bool Contains(Vector2 p) => default;
        public float height { get => default; set { } }
    }
}
