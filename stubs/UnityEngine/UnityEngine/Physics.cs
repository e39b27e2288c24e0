// Stand-in for UnityEngine.Physics: ray, sphere and overlap queries against box and capsule colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static partial class Physics
{
    public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
    public static bool queriesHitTriggers { get; set; } = true;
    const QueryTriggerInteraction G = QueryTriggerInteraction.UseGlobal;
    const float Inf = float.PositiveInfinity;

    // A collider in world space: k 0 sphere (c, r), 1 capsule (segment a-b, r), 2 box (c, q, half extents e).
    internal struct Shape { public int k; public Vector3 c, a, b, e; public Quaternion q; public float r; }
    internal static Vector3 Closest(Shape s, Vector3 p)
    {
        if (s.k == 2)
        {
            Vector3 l = Quaternion.Inverse(s.q) * (p - s.c);
            return s.c + s.q * new Vector3(Mathf.Clamp(l.x, -s.e.x, s.e.x), Mathf.Clamp(l.y, -s.e.y, s.e.y), Mathf.Clamp(l.z, -s.e.z, s.e.z));
        }
        Vector3 o = s.k == 1 ? OnSegment(s.a, s.b, p) : s.c, d = p - o;
        float m = d.magnitude;
        return m <= s.r ? p : o + d * (s.r / m);
    }
    static float Dist(Shape s, Vector3 p) => (p - Closest(s, p)).magnitude;
    static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
    {
        Vector3 ab = b - a; float l = ab.sqrMagnitude;
        return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
    }
    // Least distance from a segment to a convex shape (the distance is convex along the segment).
    static float SegDist(Shape s, Vector3 a, Vector3 b)
    {
        float lo = 0, hi = 1;
        for (int i = 0; i < 40; i++)
        {
            float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
            if (Dist(s, Vector3.LerpUnclamped(a, b, m1)) < Dist(s, Vector3.LerpUnclamped(a, b, m2))) hi = m2; else lo = m1;
        }
        return Dist(s, Vector3.LerpUnclamped(a, b, (lo + hi) / 2));
    }
    static bool Overlap(Shape s, Shape o)
    {
        if (o.k == 0) return Dist(s, o.c) <= o.r;
        if (o.k == 1) return SegDist(s, o.a, o.b) <= o.r;
        if (s.k != 2) return Overlap(o, s);
        // box against box: separating axes
        var ax = new List<Vector3>();
        for (int i = 0; i < 3; i++) { ax.Add(s.q * Axis(i)); ax.Add(o.q * Axis(i)); }
        for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) ax.Add(Vector3.Cross(s.q * Axis(i), o.q * Axis(j)));
        foreach (var n in ax)
            if (n.sqrMagnitude > 1e-8f && Math.Abs(Vector3.Dot(o.c - s.c, n)) > Reach(s, n) + Reach(o, n)) return false;
        return true;
    }
    static Vector3 Axis(int i) => i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward;
    static float Reach(Shape b, Vector3 n) { float r = 0; for (int i = 0; i < 3; i++) r += b.e[i] * Math.Abs(Vector3.Dot(b.q * Axis(i), n)); return r; }

    static bool RaySphere(Vector3 c, float r, Vector3 o, Vector3 d, out float t)
    {
        Vector3 m = o - c; float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
        t = -b - (float)Math.Sqrt(Math.Max(disc, 0));
        return cc > 0 && disc >= 0 && t >= 0;
    }
    // First contact of a sphere of radius R moving from o along unit d; false if it starts in contact.
    static bool Cast(Shape s, Vector3 o, Vector3 d, float R, out float t, out Vector3 n)
    {
        t = Inf; n = -d;
        if (Dist(s, o) <= R) return false;
        if (s.k == 0) { if (!RaySphere(s.c, s.r + R, o, d, out t)) return false; }
        else if (s.k == 1)
        {
            float rr = s.r + R, u;
            if (RaySphere(s.a, rr, o, d, out u)) t = u;
            if (RaySphere(s.b, rr, o, d, out u) && u < t) t = u;
            Vector3 ab = s.b - s.a, ao = o - s.a;
            float L = ab.sqrMagnitude, abd = Vector3.Dot(ab, d), abo = Vector3.Dot(ab, ao);
            float A = L - abd * abd, B = L * Vector3.Dot(ao, d) - abo * abd, C = L * ao.sqrMagnitude - abo * abo - rr * rr * L;
            if (A > 1e-8f && B * B - A * C >= 0)
            {
                u = (-B - (float)Math.Sqrt(B * B - A * C)) / A;
                float y = abo + u * abd;
                if (u >= 0 && y >= 0 && y <= L && u < t) t = u;
            }
            if (float.IsInfinity(t)) return false;
        }
        else
        {
            Vector3 lo = Quaternion.Inverse(s.q) * (o - s.c), ld = Quaternion.Inverse(s.q) * d;
            float t0 = float.NegativeInfinity, t1 = Inf; int ax = 0; float sg = 1;
            for (int i = 0; i < 3; i++)
            {
                float e = s.e[i] + R;
                if (Math.Abs(ld[i]) < 1e-9f) { if (Math.Abs(lo[i]) > e) return false; continue; }
                float a = (-e - lo[i]) / ld[i], b = (e - lo[i]) / ld[i], g = -Math.Sign(ld[i]);
                if (a > b) (a, b) = (b, a);
                if (a > t0) { t0 = a; ax = i; sg = g; }
                t1 = Math.Min(t1, b);
                if (t0 > t1 || t1 < 0) return false;
            }
            t = Math.Max(t0, 0);
            if (R <= 0) { if (t0 < 0) return false; n = s.q * (Axis(ax) * sg); return true; }
            for (int i = 0; ; i++)
            {
                float g = Dist(s, o + d * t) - R;
                if (g < 1e-4f) break;
                if (i > 64 || g > 1e6f) return false;
                t += g;
            }
        }
        Vector3 at = o + d * t, p = Closest(s, at);
        n = R > 0 && (at - p).sqrMagnitude > 1e-12f ? (at - p).normalized : s.k == 1 ? (at - OnSegment(s.a, s.b, at)).normalized : (at - s.c).normalized;
        return true;
    }
    static bool Takes(Collider c, int mask, QueryTriggerInteraction q) =>
        c && c.enabled && c.go.live && (mask & (1 << c.go.layer)) != 0
        && (!c.isTrigger || q == QueryTriggerInteraction.Collide || (q == G && queriesHitTriggers));
    static List<RaycastHit> Hits(Vector3 o, Vector3 dir, float R, float max, int mask, QueryTriggerInteraction q)
    {
        var l = new List<RaycastHit>();
        Vector3 d = dir.normalized;
        if (d == Vector3.zero) return l;
        foreach (var c in PlayerLoop.colliders.ToArray())
            if (Takes(c, mask, q) && Cast(c.Shape(), o, d, R, out float t, out Vector3 n) && t <= max)
                l.Add(new RaycastHit { collider = c, distance = t, normal = n, point = R > 0 ? Closest(c.Shape(), o + d * t) : o + d * t });
        // Hits are sorted nearest first, so RaycastAll and RaycastNonAlloc return them in that
        // order, while Unity leaves their order undefined.
        l.Sort((x, y) => x.distance.CompareTo(y.distance));
        return l;
    }
    static bool First(List<RaycastHit> l, out RaycastHit hit) { hit = l.Count > 0 ? l[0] : default; return l.Count > 0; }
    static int Fill<T>(List<T> l, T[] results) { int n = Math.Min(l.Count, results.Length); l.CopyTo(0, results, 0, n); return n; }

    const int D = DefaultRaycastLayers, A = AllLayers;
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Inf, int layerMask = D, QueryTriggerInteraction q = G) => Hits(origin, direction, 0, maxDistance, layerMask, q).Count > 0;
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = D, QueryTriggerInteraction q = G) => First(Hits(origin, direction, 0, maxDistance, layerMask, q), out hitInfo);
    public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Inf, int layerMask = D, QueryTriggerInteraction q = G) => Hits(origin, direction, 0, maxDistance, layerMask, q).ToArray();
    public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = Inf, int layerMask = D, QueryTriggerInteraction q = G) => Fill(Hits(ray.origin, ray.direction, 0, maxDistance, layerMask, q), results);
    public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = D, QueryTriggerInteraction q = G) => First(Hits(origin, direction, radius, maxDistance, layerMask, q), out hitInfo);

    static List<Collider> Over(Shape s, int mask, QueryTriggerInteraction q)
    {
        var l = new List<Collider>();
        foreach (var c in PlayerLoop.colliders.ToArray()) if (Takes(c, mask, q) && Overlap(c.Shape(), s)) l.Add(c);
        return l;
    }
    static Shape Sphere(Vector3 c, float r) => new Shape { k = 0, c = c, r = r };
    static Shape Box(Vector3 c, Vector3 e, Quaternion q) => new Shape { k = 2, c = c, e = e, q = Quaternion.Dot(q, q) < 1e-6f ? Quaternion.identity : q };
    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = A, QueryTriggerInteraction q = G) => Over(Sphere(position, radius), layerMask, q).ToArray();
    public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layerMask = A, QueryTriggerInteraction q = G) => Over(Box(center, halfExtents, orientation), layerMask, q).ToArray();
}
