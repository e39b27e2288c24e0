// Stand-in for UnityEngine.Ray: an origin and a unit direction.
namespace UnityEngine;

public partial struct Ray
{
    Vector3 d;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; d = direction.normalized; }
    public Vector3 origin { get; set; }
    public Vector3 direction { get => d; set => d = value.normalized; }
    public Vector3 GetPoint(float distance) => origin + d * distance;
    public override string ToString() => $"Origin: {origin}, Dir: {d}";
}
