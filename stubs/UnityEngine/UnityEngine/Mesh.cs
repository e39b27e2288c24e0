// Stand-in for UnityEngine.Mesh: vertex data that keeps its values (a mesh without vertices is not readable).
namespace UnityEngine;

public partial class Mesh : Object
{
    public Mesh() { _name = ""; }
    public Vector3[] vertices { get; set; } = new Vector3[0];
    public Vector3[] normals { get; set; } = new Vector3[0];
    public Vector2[] uv { get; set; } = new Vector2[0];
    public int[] triangles { get; set; } = new int[0];
    public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
    public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
    public int vertexCount => vertices.Length;
    public bool isReadable => vertices.Length > 0;
    public void MarkDynamic() { }
    public void RecalculateBounds() { }
}
