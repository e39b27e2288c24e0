// Stand-in for the game's VFXAttributes: the pooling flag, kept as a value.
using UnityEngine;

namespace RoR2
{
    public partial class VFXAttributes : MonoBehaviour
    {
        public bool DoNotPool;
    }
}
