// Stand-in for the game's AimAnimator: keeps its settings; aims nothing.
using UnityEngine;

namespace RoR2
{
    public partial class AimAnimator : MonoBehaviour
    {
        public bool enableAimWeight;
    }
}
