// Stand-in for UnityEngine.Quaternion: GEN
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
    public partial struct Quaternion
    {
        public static float Angle(Quaternion a, Quaternion b) => default;
        public static Quaternion AngleAxis(float angle, Vector3 axis) => default;
        public static Quaternion Euler(float x, float y, float z) => default;
        public Vector3 eulerAngles { get => default; set { } }
        public static Quaternion identity { get; set; }
        public static Quaternion Inverse(Quaternion q) => default;
        public static Quaternion LookRotation(Vector3 forward) => default;
        public static Quaternion LookRotation(Vector3 forward, Vector3 up) => default;
        public static Quaternion operator *(Quaternion a, Quaternion b) => default;
        public static Vector3 operator *(Quaternion a, Vector3 b) => default;
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => default;
    }
}
