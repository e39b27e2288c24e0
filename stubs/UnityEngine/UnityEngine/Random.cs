// Stand-in for UnityEngine.Random: GEN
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
    public static partial class Random
    {
        public static Vector3 insideUnitSphere { get; set; }
        public static float Range(float a, float b) => default;
        public static float value { get; set; }
    }
}
