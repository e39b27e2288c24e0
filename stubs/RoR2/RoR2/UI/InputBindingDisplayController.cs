// Stand-in for the game's InputBindingDisplayController: which input action a label shows (value only).
using UnityEngine;

namespace RoR2.UI
{
    public partial class InputBindingDisplayController : MonoBehaviour
    {
        public string actionName;
        public bool useExplicitInputSource;
    }
}
