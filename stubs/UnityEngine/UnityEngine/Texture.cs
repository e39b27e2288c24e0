// Stand-in for UnityEngine.Texture: a texture's size and sampling settings.
namespace UnityEngine;

public partial class Texture : Object
{
    public int width { get; set; }
    public int height { get; set; }
    public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    public TextureWrapMode wrapMode { get; set; }
}
