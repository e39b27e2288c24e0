// Stand-in for TMPro.TMP_Text: keeps its text.
namespace TMPro;

public partial class TMP_Text : UnityEngine.UI.MaskableGraphic
{
    public string text { get; set; }
}
