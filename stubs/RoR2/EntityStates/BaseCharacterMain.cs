// Stand-in for the game's BaseCharacterMain: component flags, the model animator and an estimated velocity.
using UnityEngine;

namespace EntityStates
{
    public partial class BaseCharacterMain : BaseState
    {
        public Animator modelAnimator;
        public bool hasCharacterMotor, hasCharacterDirection, hasCharacterBody, hasInputBank, hasSkillLocator;
        public Vector3 estimatedVelocity { get; set; }
        Vector3 previousPosition;

        public override void OnEnter()
        {
            base.OnEnter();
            modelAnimator = GetModelAnimator();
            hasCharacterMotor = characterMotor;
            hasCharacterDirection = characterDirection;
            hasCharacterBody = characterBody;
            hasInputBank = inputBank;
            hasSkillLocator = skillLocator;
            previousPosition = transform.position;
        }

        /// <summary>
        /// Unlike the game's BaseCharacterMain, no animator parameters are set here or in Update.
        /// </summary>
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            Vector3 position = transform.position;
            if (Time.fixedDeltaTime > 0f) estimatedVelocity = (position - previousPosition) / Time.fixedDeltaTime;
            previousPosition = position;
        }
    }
}
