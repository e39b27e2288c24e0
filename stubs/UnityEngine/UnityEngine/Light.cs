// Stand-in for UnityEngine.Light: keeps its settings.
namespace UnityEngine;

public partial class Light : Behaviour
{
    public float intensity { get; set; } = 1;
}
