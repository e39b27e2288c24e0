using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    /// <summary>
    /// One air attack per leave of the ground; touching the ground gives it back.
    /// </summary>
    public class AirChain : MonoBehaviour
    {
        public bool spent;
        private CharacterMotor motor;

        public static AirChain Get(GameObject body)
        {
            var chain = body.GetComponent<AirChain>();
            return chain ? chain : body.AddComponent<AirChain>();
        }

        /// <summary>
        /// True when the aim points at least that many degrees below level: 30 degrees needs a
        /// normalized y of -0.5 or lower. A near-zero aim never counts.
        /// </summary>
        public static bool LookingDown(Vector3 aim, float degrees)
            => aim.sqrMagnitude > 0.0001f
                && aim.normalized.y <= -Mathf.Sin(degrees * Mathf.Deg2Rad);

        private void Awake() => motor = GetComponent<CharacterMotor>();
        /// <summary>
        /// The attack is given back on every physics tick spent on the ground. Without a motor it
        /// is never given back.
        /// </summary>
        private void FixedUpdate() { if (motor && motor.isGrounded) spent = false; }
    }
}
