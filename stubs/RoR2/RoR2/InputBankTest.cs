// Stand-in for the game's InputBankTest: a body's aim, movement and buttons, fed by the host or the AI.
using UnityEngine;

namespace RoR2
{
    // Runs after the states and motors, so a press stays "just pressed" for the whole fixed step it came in.
    [DefaultExecutionOrder(1000)]
    public partial class InputBankTest : MonoBehaviour
    {
        Vector3 _aimDirection = new Vector3(0f, 0f, 1f);

        public Vector3 aimDirection
        {
            get => _aimDirection;
            set { if (value.sqrMagnitude > 0f) _aimDirection = value.normalized; }
        }

        public Vector3 moveVector { get; set; }

        public Vector3 aimOrigin
        {
            get { var body = GetComponent<CharacterBody>(); return body ? body.aimOrigin : transform.position; }
        }

        public ButtonState skill1, skill2, skill3, skill4, interact, jump, sprint, activateEquipment, ping;

        public Ray GetAimRay() => new Ray(aimOrigin, aimDirection);

        public void FixedUpdate()
        {
            skill1.PushState(skill1.down); skill2.PushState(skill2.down); skill3.PushState(skill3.down); skill4.PushState(skill4.down);
            interact.PushState(interact.down); jump.PushState(jump.down); sprint.PushState(sprint.down);
            activateEquipment.PushState(activateEquipment.down); ping.PushState(ping.down);
        }

        public partial struct ButtonState
        {
            public bool down, wasDown, hasPressBeenClaimed;
            public bool justPressed => down && !wasDown;

            public void PushState(bool newState)
            {
                hasPressBeenClaimed &= newState;
                wasDown = down;
                down = newState;
            }
        }
    }
}
