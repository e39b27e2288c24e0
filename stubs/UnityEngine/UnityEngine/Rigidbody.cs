// Stand-in for UnityEngine.Rigidbody: keeps its values (no simulation).
namespace UnityEngine;

public partial class Rigidbody : Component
{
    public Vector3 velocity { get; set; }
    public Vector3 angularVelocity { get; set; }
    public float mass { get; set; } = 1;
    public bool isKinematic { get; set; }
    public bool useGravity { get; set; } = true;
}
