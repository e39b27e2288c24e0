// Stand-in for UnityEngine.LineRenderer: GEN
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
    public partial class LineRenderer : global::UnityEngine.Renderer
    {
        public Color endColor { get; set; }
        public Color startColor { get; set; }
    }
}
