// Stand-in for UnityEngine.TrailRenderer: keeps its settings.
namespace UnityEngine;

public partial class TrailRenderer : Renderer
{
    public LineAlignment alignment { get; set; }
    public bool emitting { get; set; } = true;
    public Color startColor { get; set; } = Color.white;
    public Color endColor { get; set; } = Color.white;
    public float minVertexDistance { get; set; } = 0.1f;
    public LineTextureMode textureMode { get; set; }
    public float time { get; set; } = 5;
    public AnimationCurve widthCurve { get; set; }
    public float widthMultiplier { get; set; } = 1;
}
