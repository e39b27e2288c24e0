// Stand-in for the game's AimAnimator: keeps its settings; aims nothing.
using UnityEngine;

namespace RoR2
{
    public partial class AimAnimator : MonoBehaviour
    {
        public InputBankTest inputBank;
        public CharacterDirection directionComponent;
        public bool enableAimWeight, fullYaw;
        public float pitchRangeMin = -70f, pitchRangeMax = 70f, yawRangeMin = -135f, yawRangeMax = 135f;
        public float pitchGiveupRange = 40f, yawGiveupRange = 20f, giveupDuration = 8f;
        public float raisedApproachSpeed = 720f, loweredApproachSpeed = 360f, smoothTime = 0.1f;
        public void AimImmediate() { }
    }
}
