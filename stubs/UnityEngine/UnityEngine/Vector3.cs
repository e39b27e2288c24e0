// Stand-in for UnityEngine.Vector3: GEN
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
    public partial struct Vector3
    {
        public Vector3(float x, float y, float z) { }
        public static float Angle(Vector3 from, Vector3 to) => default;
        public static Vector3 back { get; set; }
        public static Vector3 ClampMagnitude(Vector3 v, float max) => default;
        public static Vector3 Cross(Vector3 a, Vector3 b) => default;
        public static float Distance(Vector3 a, Vector3 b) => default;
        public static float Dot(Vector3 a, Vector3 b) => default;
        public static Vector3 down { get; set; }
        public static Vector3 forward { get; set; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => default;
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => default;
        public float magnitude { get => default; set { } }
        public static Vector3 Max(Vector3 a, Vector3 b) => default;
        public static Vector3 Min(Vector3 a, Vector3 b) => default;
        public static Vector3 MoveTowards(Vector3 a, Vector3 b, float d) => default;
        public void Normalize() { }
        public Vector3 normalized { get => default; set { } }
        public static Vector3 one { get; set; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => default;
        public static Vector3 operator /(Vector3 a, float d) => default;
        public static bool operator ==(Vector3 a, Vector3 b) => default;
        public static bool operator !=(Vector3 a, Vector3 b) => default;
        public static Vector3 operator *(Vector3 a, float d) => default;
        public static Vector3 operator *(float d, Vector3 a) => default;
        public static Vector3 operator -(Vector3 a, Vector3 b) => default;
        public static Vector3 operator -(Vector3 a) => default;
        public static Vector3 ProjectOnPlane(Vector3 v, Vector3 n) => default;
        public static Vector3 right { get; set; }
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t) => default;
        public float sqrMagnitude { get => default; set { } }
        public static Vector3 up { get; set; }
        public float x;
        public float y;
        public float z;
        public static Vector3 zero { get; set; }
    }
}
