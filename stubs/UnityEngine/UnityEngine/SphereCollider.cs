// Stand-in for UnityEngine.SphereCollider: a sphere (center, radius) scaled by its transform's largest axis.
namespace UnityEngine;

public partial class SphereCollider : Collider
{
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    internal override Physics.Shape Shape()
    {
        Vector3 s = Abs(transform.lossyScale);
        return new Physics.Shape { k = 0, c = transform.TransformPoint(center), r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)) };
    }
}
