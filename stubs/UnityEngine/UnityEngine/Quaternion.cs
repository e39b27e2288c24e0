// Stand-in for UnityEngine.Quaternion: rotations as Unity defines them (Euler order Z, X, Y).
using System;

namespace UnityEngine;

public partial struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        Vector3 t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }
    public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1f - 1e-6f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
    public override bool Equals(object o) => o is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
    public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
    public override string ToString() => $"({x:F5}, {y:F5}, {z:F5}, {w:F5})";
    public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
    public Quaternion normalized { get { float m = (float)Math.Sqrt(Dot(this, this)); return m < Mathf.Epsilon ? identity : new Quaternion(x / m, y / m, z / m, w / m); } }
    public static float Angle(Quaternion a, Quaternion b)
    {
        float d = Math.Min(Math.Abs(Dot(a, b)), 1f);
        return d > 1f - 1e-6f ? 0 : (float)Math.Acos(d) * 2f * Mathf.Rad2Deg;
    }
    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        if (axis.sqrMagnitude < 1e-12f) return identity;
        axis = axis.normalized;
        double h = angle * Mathf.Deg2Rad * 0.5; float s = (float)Math.Sin(h);
        return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
    }
    public static Quaternion Euler(float x, float y, float z)
    {
        double k = Mathf.Deg2Rad * 0.5;
        float sx = (float)Math.Sin(x * k), cx = (float)Math.Cos(x * k), sy = (float)Math.Sin(y * k), cy = (float)Math.Cos(y * k), sz = (float)Math.Sin(z * k), cz = (float)Math.Cos(z * k);
        return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz, cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
    }
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
    public Vector3 eulerAngles
    {
        get
        {
            float r12 = 2 * (y * z - w * x), ex, ey, ez;
            ex = (float)Math.Asin(Mathf.Clamp(-r12, -1, 1));
            if (Math.Abs(r12) < 0.99999f) { ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)); ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)); }
            else { ez = 0; ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)); }
            return new Vector3(Positive(ex), Positive(ey), Positive(ez)) * Mathf.Rad2Deg;
        }
        set => this = Euler(value);
    }
    static float Positive(float a) => a < -0.0001f ? a + 2 * Mathf.PI : a > 2 * Mathf.PI - 0.0001f ? a - 2 * Mathf.PI : a;
    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
    public static Quaternion LookRotation(Vector3 forward, Vector3 up)
    {
        float m = forward.magnitude;
        if (m < 1e-5f) return identity;
        Vector3 f = forward / m, r = Vector3.Cross(up, f);
        float rm = r.magnitude;
        if (rm < 1e-5f) return FromToRotation(Vector3.forward, f);
        r /= rm;
        return FromBasis(r, Vector3.Cross(f, r), f);
    }
    // The rotation whose matrix has these columns (Shoemake, as the engine does it).
    internal static Quaternion FromBasis(Vector3 c0, Vector3 c1, Vector3 c2)
    {
        var m = new float[3, 3] { { c0.x, c1.x, c2.x }, { c0.y, c1.y, c2.y }, { c0.z, c1.z, c2.z } };
        float tr = m[0, 0] + m[1, 1] + m[2, 2];
        var q = new float[4];
        if (tr > 0)
        {
            float s = (float)Math.Sqrt(tr + 1); q[3] = 0.5f * s; s = 0.5f / s;
            q[0] = (m[2, 1] - m[1, 2]) * s; q[1] = (m[0, 2] - m[2, 0]) * s; q[2] = (m[1, 0] - m[0, 1]) * s;
        }
        else
        {
            int i = 0; if (m[1, 1] > m[0, 0]) i = 1; if (m[2, 2] > m[i, i]) i = 2;
            int j = (i + 1) % 3, k = (j + 1) % 3;
            float s = (float)Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1); q[i] = 0.5f * s; s = 0.5f / s;
            q[3] = (m[k, j] - m[j, k]) * s; q[j] = (m[j, i] + m[i, j]) * s; q[k] = (m[k, i] + m[i, k]) * s;
        }
        return new Quaternion(q[0], q[1], q[2], q[3]).normalized;
    }
    public static Quaternion FromToRotation(Vector3 from, Vector3 to)
    {
        Vector3 a = from.normalized, b = to.normalized;
        float d = Vector3.Dot(a, b);
        if (d < -0.999999f)
        {
            Vector3 axis = Vector3.Cross(Vector3.right, a);
            if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
            return AngleAxis(180, axis);
        }
        Vector3 c = Vector3.Cross(a, b);
        return new Quaternion(c.x, c.y, c.z, 1 + d).normalized;
    }
    public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
    {
        float s = Dot(a, b) < 0 ? -1 : 1, u = 1 - t;
        return new Quaternion(a.x * u + b.x * s * t, a.y * u + b.y * s * t, a.z * u + b.z * s * t, a.w * u + b.w * s * t).normalized;
    }
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));
    public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
    {
        float d = Dot(a, b);
        if (d < 0) { d = -d; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
        if (d > 0.9995f) return LerpUnclamped(a, b, t);
        double th = Math.Acos(Math.Min(d, 1f)), sn = Math.Sin(th);
        float wa = (float)(Math.Sin((1 - t) * th) / sn), wb = (float)(Math.Sin(t * th) / sn);
        return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb).normalized;
    }
}
