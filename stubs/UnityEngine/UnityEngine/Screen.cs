// Stand-in for UnityEngine.Screen: a fixed 1920x1080 screen.
namespace UnityEngine;

public static partial class Screen
{
    public static int height { get; set; } = 1080;
}
