// Stand-in for the game's InputBindingDisplayController: marks a skill slot's key label.
using UnityEngine;

namespace RoR2.UI
{
    public partial class InputBindingDisplayController : MonoBehaviour
    {
    }
}
