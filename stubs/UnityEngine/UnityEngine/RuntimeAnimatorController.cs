// Stand-in for UnityEngine.RuntimeAnimatorController: a controller asset holding clips.
namespace UnityEngine;

public partial class RuntimeAnimatorController : Object
{
    public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
}
