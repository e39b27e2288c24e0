// Stand-in for UnityEngine.UI.MaskableGraphic: base of images and texts.
namespace UnityEngine.UI;

public abstract partial class MaskableGraphic : Graphic
{
}
