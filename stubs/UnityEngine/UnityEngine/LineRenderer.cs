// Stand-in for UnityEngine.LineRenderer: keeps its settings and points.
namespace UnityEngine;

public partial class LineRenderer : Renderer
{
    Vector3[] pts = new Vector3[0];
    public Color startColor { get; set; } = Color.white;
    public Color endColor { get; set; } = Color.white;
    public float startWidth { get; set; } = 1;
    public float endWidth { get; set; } = 1;
    public float widthMultiplier { get; set; } = 1;
    public bool useWorldSpace { get; set; } = true;
    public int positionCount { get => pts.Length; set => System.Array.Resize(ref pts, value); }
    public void SetPosition(int i, Vector3 p) => pts[i] = p;
    public void SetPositions(Vector3[] p) { positionCount = p.Length; p.CopyTo(pts, 0); }
}
