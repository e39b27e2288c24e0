// Stand-in for UnityEngine.Texture2D: a pixel array that keeps what is written.
namespace UnityEngine;

public partial class Texture2D : Texture
{
    Color[] px;
    Texture2D() : this(0, 0) { }
    public Texture2D(int w, int h) : this(w, h, TextureFormat.RGBA32, true) { }
    public Texture2D(int w, int h, TextureFormat f, bool mipChain) { width = w; height = h; px = new Color[w * h]; _name = ""; }
    static Texture2D white;
    public static Texture2D whiteTexture { get { if (!white) { white = new Texture2D(4, 4) { name = "UnityWhite" }; for (int i = 0; i < 16; i++) white.px[i] = Color.white; } return white; } }
    /// <summary>
    /// Out-of-range pixels are dropped; Unity clamps or repeats them per wrapMode.
    /// </summary>
    public void SetPixel(int x, int y, Color c) { if (px != null && x >= 0 && y >= 0 && x < width && y < height) px[y * width + x] = c; }
    public void SetPixels(Color[] c) { if (px != null) System.Array.Copy(c, px, System.Math.Min(c.Length, px.Length)); }
    public void Apply() { }
    public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
}
