// Stand-in for UnityEngine.Matrix4x4: GEN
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
    public partial struct Matrix4x4
    {
        public Vector3 MultiplyPoint3x4(Vector3 p) => default;
        public Vector3 MultiplyVector(Vector3 v) => default;
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => default;
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => default;
    }
}
