// Stand-in for UnityEngine.Motion: base of animation clips.
namespace UnityEngine;

public partial class Motion : Object
{
}
