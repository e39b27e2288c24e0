// Stand-in for the game's GenericCharacterMain: reads the input bank, moves, jumps, sprints and fires skills.
using RoR2;
using UnityEngine;

namespace EntityStates
{
    public partial class GenericCharacterMain : BaseCharacterMain
    {
        public Vector3 moveVector, aimDirection;
        public bool jumpInputReceived, sprintInputReceived;

        public override void OnEnter()
        {
            base.OnEnter();
            var aim = GetAimAnimator();
            if (aim) aim.enabled = true;
        }

        public override void OnExit() => base.OnExit();
        public override void Update() => base.Update();

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            GatherInputs();
            HandleMovements();
            PerformInputs();
        }

        public virtual void GatherInputs()
        {
            if (!hasInputBank) return;
            moveVector = inputBank.moveVector;
            aimDirection = inputBank.aimDirection;
            jumpInputReceived |= inputBank.jump.justPressed;
            sprintInputReceived |= inputBank.sprint.down;
        }

        public virtual void HandleMovements()
        {
            if (hasCharacterMotor) characterMotor.moveDirection = moveVector;
            if (hasCharacterDirection)
                characterDirection.moveVector = hasCharacterBody && characterBody.shouldAim ? aimDirection : moveVector;
            ProcessJump();
            // Sprinting lasts only while the button is held here; in the game, a sprint press
            // turns sprinting on and it stays on until movement stops.
            if (hasCharacterBody)
                characterBody.isSprinting = sprintInputReceived && moveVector.magnitude > 0.5f;
        }

        /// <summary>
        /// Unlike the game, this plays no jump sound, effect or animation.
        /// </summary>
        public virtual void ProcessJump()
        {
            if (!hasCharacterMotor || !jumpInputReceived || !hasCharacterBody) return;
            jumpInputReceived = false;
            if (characterMotor.jumpCount >= characterBody.maxJumpCount) return;
            float bonus = characterMotor.jumpCount >= characterBody.baseJumpCount ? 1.5f : 1f;
            ApplyJumpVelocity(characterMotor, characterBody, bonus, bonus);
            characterMotor.jumpCount++;
        }

        /// <summary>
        /// The stub ignores the vault argument, while the game's version uses it when setting the
        /// velocity.
        /// </summary>
        public static void ApplyJumpVelocity(CharacterMotor characterMotor, CharacterBody characterBody, float horizontalBonus, float verticalBonus, bool vault = false)
        {
            Vector3 flat = characterMotor.moveDirection;
            flat.y = 0f;
            if (flat.sqrMagnitude > 0f) flat = flat.normalized;
            Vector3 v = flat * characterBody.moveSpeed * horizontalBonus;
            v.y = characterBody.jumpPower * verticalBonus;
            characterMotor.velocity = v;
            characterMotor.Motor.ForceUnground();
        }

        // As the game: each held skill button fires its slot when ready; a claimed press needs a new one when mustKeyPress.
        public void PerformInputs()
        {
            if (isAuthority && hasSkillLocator && hasInputBank)
            {
                HandleSkill(skillLocator.primary, ref inputBank.skill1);
                HandleSkill(skillLocator.secondary, ref inputBank.skill2);
                HandleSkill(skillLocator.utility, ref inputBank.skill3);
                HandleSkill(skillLocator.special, ref inputBank.skill4);
            }
            jumpInputReceived = false;
            sprintInputReceived = false;
        }

        static void HandleSkill(GenericSkill skill, ref InputBankTest.ButtonState button)
        {
            if (button.down && skill && (!skill.mustKeyPress || !button.hasPressBeenClaimed) && skill.ExecuteIfReady())
                button.hasPressBeenClaimed = true;
        }
    }
}
