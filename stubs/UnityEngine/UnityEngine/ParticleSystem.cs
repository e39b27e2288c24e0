// Stand-in for UnityEngine.ParticleSystem: keeps its settings; the module structs write through to it.
using System.Collections.Generic;

namespace UnityEngine;

public partial class ParticleSystem : Component
{
    internal bool loop = true, emit = true, sheet;
    internal int maxParticles = 1000;
    internal ParticleSystemSimulationSpace space;
    internal MinMaxGradient startColor = Color.white;
    internal float life = 1, size = 1, rate = 10, rateDist;
    internal List<Burst> bursts = new List<Burst>();
    public MainModule main => new MainModule { s = this };
    public EmissionModule emission => new EmissionModule { s = this };
    public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule { s = this };
    /// <summary>
    /// Stop and Clear do nothing here, and no particles are ever simulated. In Unity, Stop ends
    /// emission (StopEmittingAndClear also removes live particles) and Clear removes the particles.
    /// </summary>
    public void Stop(bool withChildren, ParticleSystemStopBehavior b = ParticleSystemStopBehavior.StopEmitting) { }
    public void Clear() { }

    public partial struct MainModule
    {
        internal ParticleSystem s;
        public bool loop { get => s.loop; set => s.loop = value; }
        public int maxParticles { get => s.maxParticles; set => s.maxParticles = value; }
        public ParticleSystemSimulationSpace simulationSpace { get => s.space; set => s.space = value; }
        public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
        public float startLifetimeMultiplier { get => s.life; set => s.life = value; }
        public float startSizeMultiplier { get => s.size; set => s.size = value; }
    }
    public partial struct EmissionModule
    {
        internal ParticleSystem s;
        public bool enabled { get => s.emit; set => s.emit = value; }
        public float rateOverTimeMultiplier { get => s.rate; set => s.rate = value; }
        public float rateOverDistanceMultiplier { get => s.rateDist; set => s.rateDist = value; }
        public int burstCount { get => s.bursts.Count; set { while (s.bursts.Count < value) s.bursts.Add(default); if (value < s.bursts.Count) s.bursts.RemoveRange(value, s.bursts.Count - value); } }
        public Burst GetBurst(int i) => s.bursts[i];
        public void SetBurst(int i, Burst b) => s.bursts[i] = b;
    }
    public partial struct TextureSheetAnimationModule
    {
        internal ParticleSystem s;
        public bool enabled { get => s.sheet; set => s.sheet = value; }
    }
    public partial struct Burst
    {
        public MinMaxCurve count { get; set; }
    }
    public partial struct MinMaxCurve
    {
        public MinMaxCurve(float c) { constantMax = c; }
        public float constantMax { get; set; }
    }
    public partial struct MinMaxGradient
    {
        public MinMaxGradient(Color c) { colorMin = colorMax = c; mode = ParticleSystemGradientMode.Color; }
        public MinMaxGradient(Color a, Color b) { colorMin = a; colorMax = b; mode = ParticleSystemGradientMode.TwoColors; }
        public Color color { get => colorMax; set => colorMax = value; }
        public Color colorMin { get; set; }
        public Color colorMax { get; set; }
        public ParticleSystemGradientMode mode { get; set; }
        public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
    }
}
