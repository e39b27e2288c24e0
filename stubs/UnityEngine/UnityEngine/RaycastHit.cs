// Stand-in for UnityEngine.RaycastHit: what a ray or sphere cast hit.
namespace UnityEngine;

public partial struct RaycastHit
{
    public Collider collider { get; set; }
    public float distance { get; set; }
    public Vector3 normal { get; set; }
    public Vector3 point { get; set; }
}
