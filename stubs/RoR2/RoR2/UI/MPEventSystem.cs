// Stand-in for the game's MPEventSystem: a local user's UI event system (values only).
namespace RoR2.UI
{
    public partial class MPEventSystem : UnityEngine.EventSystems.EventSystem
    {
    }
}
