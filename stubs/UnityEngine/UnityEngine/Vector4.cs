// Stand-in for UnityEngine.Vector4: four floats (material vectors, colours).
namespace UnityEngine;

public partial struct Vector4
{
    public float x, y, z, w;
    public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Vector4 zero => default;
    public static implicit operator Vector4(Vector3 v) => new Vector4(v.x, v.y, v.z, 0);
    public static implicit operator Vector3(Vector4 v) => new Vector3(v.x, v.y, v.z);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
}
