// Stand-in for UnityEngine.UI.RawImage: a texture graphic (keeps nothing).
namespace UnityEngine.UI;

public partial class RawImage : MaskableGraphic
{
}
