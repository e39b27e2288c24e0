// Stand-in for UnityEngine.UI.Graphic: a UI element's colour and rect (its Transform becomes a RectTransform).
namespace UnityEngine.UI;

public partial class Graphic : EventSystems.UIBehaviour
{
    public Color color { get; set; } = Color.white;
    public bool raycastTarget { get; set; } = true;
    public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
}
