// Stand-in for UnityEngine.AnimationCurve: keyframes, evaluated piecewise linearly.
namespace UnityEngine;

public partial class AnimationCurve
{
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
    public Keyframe[] keys { get; set; }
    public int length => keys.Length;
    public float Evaluate(float t)
    {
        if (keys.Length == 0) return 0;
        if (t <= keys[0].time) return keys[0].value;
        for (int i = 1; i < keys.Length; i++)
            if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, t));
        return keys[keys.Length - 1].value;
    }
}
