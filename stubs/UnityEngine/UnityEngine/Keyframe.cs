// Stand-in for UnityEngine.Keyframe: a time and a value (nothing reads them).
namespace UnityEngine;

public partial struct Keyframe
{
    public Keyframe(float time, float value) { }
}
