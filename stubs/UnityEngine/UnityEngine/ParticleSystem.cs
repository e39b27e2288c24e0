// Stand-in for UnityEngine.ParticleSystem: GEN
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
    public partial class ParticleSystem : global::UnityEngine.Component
    {
        public virtual void Clear() { }
        public EmissionModule emission { get; set; }
        public MainModule main { get; set; }
        public virtual void Stop(bool withChildren, ParticleSystemStopBehavior b) { }
        public TextureSheetAnimationModule textureSheetAnimation { get; set; }
        public partial struct Burst
        {
            public MinMaxCurve count { get => default; set { } }
        }
        public partial struct EmissionModule
        {
            public int burstCount { get => default; set { } }
            public bool enabled { get => default; set { } }
            public Burst GetBurst(int i) => default;
            public float rateOverDistanceMultiplier { get => default; set { } }
            public float rateOverTimeMultiplier { get => default; set { } }
            public void SetBurst(int i, Burst b) { }
        }
        public partial struct MainModule
        {
            public bool loop { get => default; set { } }
            public int maxParticles { get => default; set { } }
            public ParticleSystemSimulationSpace simulationSpace { get => default; set { } }
            public MinMaxGradient startColor { get => default; set { } }
            public float startLifetimeMultiplier { get => default; set { } }
            public float startSizeMultiplier { get => default; set { } }
        }
        public partial struct MinMaxCurve
        {
            public MinMaxCurve(float c) { }
            public float constantMax { get => default; set { } }
        }
        public partial struct MinMaxGradient
        {
            public MinMaxGradient(Color a, Color b) { }
            public Color color { get => default; set { } }
            public Color colorMax { get => default; set { } }
            public Color colorMin { get => default; set { } }
            public ParticleSystemGradientMode mode { get => default; set { } }
            public static implicit operator MinMaxGradient(Color c) => default;
        }
        public partial struct TextureSheetAnimationModule
        {
            public bool enabled { get => default; set { } }
        }
    }
}
