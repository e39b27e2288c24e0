// Stand-in for UnityEngine.MeshRenderer: a Renderer that keeps values.
namespace UnityEngine;

public partial class MeshRenderer : Renderer
{
}
