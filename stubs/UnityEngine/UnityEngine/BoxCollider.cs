// Stand-in for UnityEngine.BoxCollider: an oriented box (center, size) scaled by its transform.
namespace UnityEngine;

public partial class BoxCollider : Collider
{
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;
    internal override Physics.Shape Shape() => new Physics.Shape { k = 2, c = transform.TransformPoint(center), q = transform.rotation, e = Abs(Vector3.Scale(size * 0.5f, transform.lossyScale)) };
}
