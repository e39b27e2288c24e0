// Stand-in for UnityEngine.UI.Image: keeps its sprite and fill.
namespace UnityEngine.UI;

public partial class Image : MaskableGraphic
{
    public Sprite sprite { get; set; }
    public float fillAmount { get; set; } = 1;
}
