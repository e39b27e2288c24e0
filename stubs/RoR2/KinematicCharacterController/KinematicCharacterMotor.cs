// Stand-in for KinematicCharacterController's KinematicCharacterMotor: the unground timer the character motor reads.
using UnityEngine;

namespace KinematicCharacterController
{
    public partial class KinematicCharacterMotor : MonoBehaviour
    {
        public float mustUngroundTimer;
        public bool mustUnground;

        public void ForceUnground(float time = 0.1f)
        {
            mustUnground = true;
            mustUngroundTimer = time;
        }

        public bool MustUnground() => mustUnground || mustUngroundTimer > 0f;
    }
}
