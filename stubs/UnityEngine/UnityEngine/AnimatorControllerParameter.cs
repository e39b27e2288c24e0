// Stand-in for UnityEngine.AnimatorControllerParameter: a named animator parameter.
namespace UnityEngine;

public partial class AnimatorControllerParameter
{
    public string name { get; set; }
}
