// Stand-in for UnityEngine.Sprite: a texture region.
namespace UnityEngine;

public partial class Sprite : Object
{
    public Texture2D texture { get; set; }
    public Rect rect { get; set; }
    public Vector2 pivot { get; set; }
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, _name = "" };
}
