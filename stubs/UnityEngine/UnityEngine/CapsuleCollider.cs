// Stand-in for UnityEngine.CapsuleCollider: a capsule (center, radius, height, direction 0/1/2 = X/Y/Z axis).
namespace UnityEngine;

public partial class CapsuleCollider : Collider
{
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    public float height { get; set; } = 2;
    public int direction { get; set; } = 1;
    internal override Physics.Shape Shape()
    {
        Vector3 s = Abs(transform.lossyScale), c = transform.TransformPoint(center);
        int i = direction, j = (i + 1) % 3, k = (i + 2) % 3;
        float r = radius * Mathf.Max(s[j], s[k]), half = Mathf.Max(0, height * s[i] / 2 - r);
        Vector3 w = transform.rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward) * half;
        return new Physics.Shape { k = 1, a = c - w, b = c + w, r = r };
    }
}
