// Stand-in for UnityEngine.LineRenderer: keeps its colours.
namespace UnityEngine;

public partial class LineRenderer : Renderer
{
    public Color startColor { get; set; } = Color.white;
    public Color endColor { get; set; } = Color.white;
}
