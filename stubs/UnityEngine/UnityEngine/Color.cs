// Stand-in for UnityEngine.Color: GEN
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
    public partial struct Color
    {
        public Color(float r, float g, float b) { }
        public Color(float r, float g, float b, float a) { }
        public float a;
        public float b;
        public static Color black { get; set; }
        public float g;
        public static Color Lerp(Color a, Color b, float t) => default;
        public float r;
        public static Color red { get; set; }
        public static Color white { get; set; }
    }
}
