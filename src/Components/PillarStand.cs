using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // Where he stands on the pillar.
    //
    // Read off the pillar's mesh: the highest point of its top surface. Worked
    // out once, on the first call. Returns null where the mesh is not readable.
    public static class PillarStand
    {
        /// <summary>
        /// Static, so the first pillar's result serves every later call. A null result from an
        /// unreadable mesh is kept too.
        /// </summary>
        private static bool done;
        private static Vector3? stand;

        public static Vector3? Of(GameObject pillar)
        {
            if (done) return stand;
            done = true;

            MeshFilter filter = pillar ? pillar.GetComponentInChildren<MeshFilter>() : null;
            Mesh mesh = filter ? filter.sharedMesh : null;
            if (!mesh || !mesh.isReadable) return null;

            Transform tower = pillar.transform;
            Vector3[] vertices = mesh.vertices;
            Vector3[] points = new Vector3[vertices.Length];
            float high = float.MinValue, low = float.MaxValue;
            for (int i = 0; i < vertices.Length; i++)
            {
                // Vertices are taken into the pillar root's space, even when the mesh sits on a
                // child. Heights then run along the pillar's own up.
                points[i] = tower.InverseTransformPoint(filter.transform.TransformPoint(vertices[i]));
                high = Mathf.Max(high, points[i].y);
                low = Mathf.Min(low, points[i].y);
            }

            // The cap is taken as the top 15% of the height range; its extent
            // across x and z gives the centre of the top.
            float capFloor = high - (high - low) * 0.15f;
            float minX = float.MaxValue, maxX = float.MinValue, minZ = float.MaxValue, maxZ = float.MinValue;
            foreach (Vector3 point in points)
            {
                if (point.y < capFloor) continue;
                minX = Mathf.Min(minX, point.x); maxX = Mathf.Max(maxX, point.x);
                minZ = Mathf.Min(minZ, point.z); maxZ = Mathf.Max(maxZ, point.z);
            }

            // Walk from the centre out to the edge along z: every triangle that
            // covers a point of it votes with the height it has there, and the
            // highest point found is where he stands.
            float centreX = (minX + maxX) * 0.5f, centreZ = (minZ + maxZ) * 0.5f;
            int[] triangles = mesh.triangles;
            System.Func<float, float, float> SurfaceAt = (px, pz) =>
            {
                float surface = float.MinValue;
                for (int t = 0; t < triangles.Length; t += 3)
                {
                    Vector3 a = points[triangles[t]], b = points[triangles[t + 1]], c = points[triangles[t + 2]];
                    // This is the barycentric determinant in the xz plane. It is near zero for
                    // faces seen edge-on from above, such as upright walls, which cover no area.
                    float denominator = (b.z - c.z) * (a.x - c.x) + (c.x - b.x) * (a.z - c.z);
                    if (Mathf.Abs(denominator) < 1e-6f) continue;

                    float u = ((b.z - c.z) * (px - c.x) + (c.x - b.x) * (pz - c.z)) / denominator;
                    float v = ((c.z - a.z) * (px - c.x) + (a.x - c.x) * (pz - c.z)) / denominator;
                    // The point lies outside this triangle seen from above.
                    if (u < 0f || v < 0f || u + v > 1f) continue;
                    // Taking the highest covering face lets the top surface win over faces beneath
                    // it.
                    surface = Mathf.Max(surface, u * a.y + v * b.y + (1f - u - v) * c.y);
                }
                return surface;
            };

            float peak = float.MinValue;
            // 49 samples, from the centre (step 0) out to the maxZ edge (step 48).
            for (int step = 0; step <= 48; step++)
            {
                float pz = centreZ + (maxZ - centreZ) * step / 48f;
                float surface = SurfaceAt(centreX, pz);
                // stand is set only when some triangle covers a sample. An uncovered sample
                // returns float.MinValue, which never beats the starting peak.
                if (surface > peak) { peak = surface; stand = new Vector3(centreX, surface, pz); }
            }

            if (stand != null)
            {
                Log.Info($"intro pillar: he stands at {stand} (its top {high:0.0})");
                return stand;
            }
            if (peak == float.MinValue)
            {
                // no triangle covered the line (the mesh holds no face there):
                // settle for the mean height of the top 4% of the vertices
                float top = high - (high - low) * 0.04f;
                float measured = 0f;
                int votes = 0;
                foreach (Vector3 point in points)
                    if (point.y >= top) { measured += point.y; votes++; }
                peak = votes > 0 ? measured / votes : high;
            }

            // The fallback stands him at the centre of the cap.
            stand = new Vector3(centreX, peak, centreZ);
            Log.Info($"intro pillar: he stands at {stand} (its top {high:0.0})");
            return stand;
        }
    }
}
