/*
 * Enters on each primary press, chooses a follow-up and hands control to it on the authority. The
 * step comes from the stepped skill def through SetStep and is written to and read from the
 * network.
 */
using EntityStates;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using RoR2.Skills;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    // The primary's entry: on the ground it picks the next of four swings, in the air a dive when
    // he looks down with his air chain unspent, otherwise one of two air swings.
    public class GunbaiPrimary : BaseSkillState, SteppedSkillDef.IStepSetter
    {
        /// <summary>
        /// Set by the stepped skill def through SetStep before OnEnter, and sent with the state.
        /// </summary>
        public int step;

        public void SetStep(int i)
        {
            step = i;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Only the authority chooses; other peers make no choice of their own here.
            if (!isAuthority)
            {
                return;
            }
            if (isGrounded)
            {
                // step % 4 wraps the counter onto the four ground swings.
                outer.SetNextState(new GunbaiSwing { swingIndex = step % 4 });
                return;
            }
            AirChain chain = AirChain.Get(gameObject);
            if (!chain.spent && AirChain.LookingDown(GetAimRay().direction, MadaraStaticValues.diveAimAngle))
            {
                chain.spent = true;
                // The dive runs on the Body machine as an interrupt while this machine returns to
                // its main state, and marking the chain spent allows only one dive until it is
                // reset.
                EntityStateMachine bodyMachine = EntityStateMachine.FindByCustomName(gameObject, "Body");
                if (bodyMachine)
                {
                    bodyMachine.SetInterruptState(new GunbaiDive(), InterruptPriority.Skill);
                }
                outer.SetNextStateToMain();
                return;
            }
            // In the air the same counter alternates the two air swings.
            outer.SetNextState(new GunbaiAirSwing { swingIndex = step % 2 });
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(step);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            step = reader.ReadInt32();
        }
    }
}
