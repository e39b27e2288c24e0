// Stand-in for UnityEngine.UI.Image: keeps its sprite.
namespace UnityEngine.UI;

public partial class Image : MaskableGraphic
{
    public Sprite sprite { get; set; }
}
