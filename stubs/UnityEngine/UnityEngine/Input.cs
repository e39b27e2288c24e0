// Stand-in for UnityEngine.Input: keyboard keys as the host presses, holds and releases them.
using System.Collections.Generic;

namespace UnityEngine;

public static partial class Input
{
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), taps = new HashSet<KeyCode>();
    public static bool GetKey(KeyCode k) => held.Contains(k);
    public static bool GetKeyDown(KeyCode k) => down.Contains(k);
    // Host side: Press = down and held for the next frame only; Hold = down until Release.
    public static void Press(KeyCode k) { Hold(k); taps.Add(k); }
    public static void Hold(KeyCode k) { if (held.Add(k)) down.Add(k); }
    public static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
    internal static void EndFrame()
    {
        down.Clear(); up.Clear();
        foreach (var k in taps) Release(k);
        taps.Clear();
    }
}
