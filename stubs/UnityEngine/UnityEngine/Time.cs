// Stand-in for UnityEngine.Time: the simulated clock that PlayerLoop advances.
namespace UnityEngine;

public static partial class Time
{
    public static float deltaTime { get; set; } = PlayerLoop.step;
    public static float fixedDeltaTime { get; set; } = PlayerLoop.step;
    public static float time { get; set; }
    public static float fixedTime { get; set; }
    public static float unscaledTime { get; set; }
    public static int frameCount { get; set; }
}
