// Stand-in for UnityEngine.AnimationClip: a named clip; sampling does nothing.
namespace UnityEngine;

public partial class AnimationClip : Motion
{
    public void SampleAnimation(GameObject go, float time) { }
}
