// Stand-in for TMPro.TextMeshProUGUI: a UI text.
namespace TMPro;

public partial class TextMeshProUGUI : TMP_Text
{
}
