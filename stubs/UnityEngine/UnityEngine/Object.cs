// Stand-in for UnityEngine.Object: GEN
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
    public partial class Object
    {
        public static void Destroy(Object obj) { }
        public static void Destroy(Object obj, float t) { }
        public static void DontDestroyOnLoad(Object target) { }
        public static T Instantiate<T>(T original) => default;
        public static T Instantiate<T>(T original, Transform parent) => default;
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) => default;
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) => default;
        public string name { get; set; }
        public static bool operator ==(Object a, Object b) => default;
        public static implicit operator bool(Object o) => default;
        public static bool operator !=(Object a, Object b) => default;
    }
}
