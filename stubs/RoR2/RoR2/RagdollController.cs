// Stand-in for the game's RagdollController: the bones that fall on death.
using UnityEngine;

namespace RoR2
{
    public partial class RagdollController : MonoBehaviour
    {
        public Transform[] bones = new Transform[0];
    }
}
