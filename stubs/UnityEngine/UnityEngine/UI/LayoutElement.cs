// Stand-in for UnityEngine.UI.LayoutElement: keeps its layout flag.
namespace UnityEngine.UI;

public partial class LayoutElement : EventSystems.UIBehaviour
{
    public bool ignoreLayout { get; set; }
}
