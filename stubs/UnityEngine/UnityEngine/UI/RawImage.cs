// Stand-in for UnityEngine.UI.RawImage: keeps its texture.
namespace UnityEngine.UI;

public partial class RawImage : MaskableGraphic
{
    public Texture texture { get; set; }
}
