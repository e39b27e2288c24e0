// Stand-in for UnityEngine.SkinnedMeshRenderer: keeps its mesh and bones; BakeMesh copies the mesh data.
namespace UnityEngine;

public partial class SkinnedMeshRenderer : Renderer
{
    public Transform[] bones { get; set; } = new Transform[0];
    public Mesh sharedMesh { get; set; }
    public void BakeMesh(Mesh m)
    {
        var s = sharedMesh;
        if (!s || !m) return;
        m.vertices = (Vector3[])s.vertices.Clone(); m.normals = (Vector3[])s.normals.Clone(); m.uv = (Vector2[])s.uv.Clone(); m.triangles = (int[])s.triangles.Clone();
    }
}
