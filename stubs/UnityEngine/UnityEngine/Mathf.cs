// Stand-in for UnityEngine.Mathf: GEN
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
    public static partial class Mathf
    {
        public static float Abs(float f) => default;
        public static float Asin(float f) => default;
        public static float Atan2(float y, float x) => default;
        public static int CeilToInt(float f) => default;
        public static float Clamp(float v, float min, float max) => default;
        public static int Clamp(int v, int min, int max) => default;
        public static float Clamp01(float v) => default;
        public static float Cos(float f) => default;
        public const float Deg2Rad = 0;
        public static float DeltaAngle(float a, float b) => default;
        public static float Exp(float f) => default;
        public static int FloorToInt(float f) => default;
        public const float Infinity = 0;
        public static float InverseLerp(float a, float b, float v) => default;
        public static float Lerp(float a, float b, float t) => default;
        public static float Max(float a, float b) => default;
        public static int Max(int a, int b) => default;
        public static float Min(float a, float b) => default;
        public static int Min(int a, int b) => default;
        public static float MoveTowards(float a, float b, float d) => default;
        public static float MoveTowardsAngle(float a, float b, float d) => default;
        public const float PI = 0;
        public const float Rad2Deg = 0;
        public static float Round(float f) => default;
        public static int RoundToInt(float f) => default;
        public static float Sin(float f) => default;
        public static float SmoothStep(float a, float b, float t) => default;
    }
}
