// Stand-in for UnityEngine.AnimationCurve: built from keyframes; nothing evaluates it.
namespace UnityEngine;

public partial class AnimationCurve
{
    public AnimationCurve(params Keyframe[] keys) { }
}
