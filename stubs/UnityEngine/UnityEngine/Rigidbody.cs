// Stand-in for UnityEngine.Rigidbody: keeps its values (no simulation).
namespace UnityEngine;

public partial class Rigidbody : Component
{
    public Vector3 velocity { get; set; }
}
