// Stand-in for the game's GenericCharacterDeath: the body stops and is destroyed after a short while.
using RoR2;
using UnityEngine;

namespace EntityStates
{
    public partial class GenericCharacterDeath : BaseState
    {
        public static float bodyPreservationDuration = 2f;
        bool destroyed;

        /// <summary>
        /// This only halts movement and sprinting; unlike the game, it plays no death sound,
        /// effect, ragdoll or camera change.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            var motor = characterMotor;
            if (motor)
            {
                motor.moveDirection = Vector3.zero;
                motor.velocity = new Vector3(0f, Mathf.Min(0f, motor.velocity.y), 0f);
            }
            var dir = characterDirection;
            if (dir) dir.moveVector = dir.forward;
            var body = characterBody;
            if (body) body.isSprinting = false;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            var motor = characterMotor;
            if (motor) motor.moveDirection = Vector3.zero;
            if (!destroyed && fixedAge >= bodyPreservationDuration)
            {
                destroyed = true;
                Object.Destroy(gameObject);
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Death;
    }
}
