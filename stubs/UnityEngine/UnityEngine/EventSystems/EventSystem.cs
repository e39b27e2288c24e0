// Stand-in for UnityEngine.EventSystems.EventSystem: keeps the selected object.
namespace UnityEngine.EventSystems;

public partial class EventSystem : UIBehaviour
{
    public GameObject currentSelectedGameObject { get; set; }
}
