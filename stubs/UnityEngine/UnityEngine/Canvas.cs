// Stand-in for UnityEngine.Canvas: keeps its settings.
namespace UnityEngine;

public partial class Canvas : Behaviour
{
    public RenderMode renderMode { get; set; }
    public int sortingOrder { get; set; }
}
