/*
 * Sets up the magatama throw with the perfect-form values, then plays a ground or air throw
 * animation and a voice line. The fields come before base.OnEnter, which needs duration.
 */
using EntityStates;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    public class PerfectMagatama : MagatamaThrow
    {
        public override void OnEnter()
        {
            // Unlike the half form, attack speed scales fully here.
            duration = MadaraStaticValues.bigMagatamaDuration / attackSpeedStat;
            share = MadaraStaticValues.bigMagatamaShare;
            count = MadaraStaticValues.bigMagatamaCount;
            damage = MadaraStaticValues.bigMagatamaDamage;
            radius = MadaraStaticValues.bigMagatamaRadius;
            size = 4f;
            source = DamageSource.Special;
            base.OnEnter();
            // A missing motor counts as grounded.
            bool grounded = !characterMotor || characterMotor.isGrounded;
            PlayCrossfade("FullBody, Override", grounded ? "SusThrow" : "SusThrowAir", "Roll.playbackRate", duration, 0.05f);
            MadaraMod.Modules.StormVoice.SayInTurn(gameObject, MadaraVoiceLines.Magatama);
        }
    }
}
