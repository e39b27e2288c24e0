// Stand-in for UnityEngine.LayerMask: a 32-bit layer mask.
namespace UnityEngine;

public partial struct LayerMask
{
    public int value { get; set; }
    public static implicit operator LayerMask(int i) => new LayerMask { value = i };
    public static implicit operator int(LayerMask m) => m.value;
}
