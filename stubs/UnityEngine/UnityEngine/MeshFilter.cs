// Stand-in for UnityEngine.MeshFilter: holds a mesh.
namespace UnityEngine;

public partial class MeshFilter : Component
{
    public Mesh sharedMesh { get; set; }
}
