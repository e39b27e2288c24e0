// Stand-in for UnityEngine.Sprite: a blank sprite asset.
namespace UnityEngine;

public partial class Sprite : Object
{
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { _name = "" };
}
