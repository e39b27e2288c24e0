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

        // Host side: hold or release a button by name (skill1..skill4, jump, sprint, interact, activateEquipment, ping).
        public void SetButton(string name, bool down)
        {
            switch (name)
            {
                case "skill1": skill1.down = down; break;
                case "skill2": skill2.down = down; break;
                case "skill3": skill3.down = down; break;
                case "skill4": skill4.down = down; break;
                case "jump": jump.down = down; break;
                case "sprint": sprint.down = down; break;
                case "interact": interact.down = down; break;
                case "activateEquipment": activateEquipment.down = down; break;
                case "ping": ping.down = down; break;
            }
        }

        public void SetButton(SkillSlot slot, bool down)
            => SetButton(slot == SkillSlot.Primary ? "skill1" : slot == SkillSlot.Secondary ? "skill2" : slot == SkillSlot.Utility ? "skill3" : slot == SkillSlot.Special ? "skill4" : "", down);

        public partial struct ButtonState
        {
            public bool down, wasDown, hasPressBeenClaimed;
            public bool justPressed => down && !wasDown;
            public bool justReleased => !down && wasDown;

            public void PushState(bool newState)
            {
                hasPressBeenClaimed &= newState;
                wasDown = down;
                down = newState;
            }
        }
    }
}
