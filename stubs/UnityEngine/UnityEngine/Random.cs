// Stand-in for UnityEngine.Random: a seedable random source with the engine's helpers.
namespace UnityEngine;

public static partial class Random
{
    static System.Random rng = new System.Random();
    public static void InitState(int seed) => rng = new System.Random(seed);
    public static float value => (float)rng.NextDouble();
    /// <summary>
    /// Never returns b; Unity's float Range includes its maximum.
    /// </summary>
    public static float Range(float a, float b) => a + (b - a) * value;
    public static int Range(int a, int b) => a < b ? rng.Next(a, b) : a;
    public static Vector3 insideUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1); return v; } }
}
