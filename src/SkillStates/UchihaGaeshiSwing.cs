/*
 * Plays one swing timed by attack speed. At 6/16 of its length the server grants the stride buff
 * and clears the charge, while the authority fires a gust carrying the charge read on entry and
 * mirrors it through MadaraKizuna.
 */
using EntityStates;
using MadaraMod.Modules;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    // The hold released: a single swing that sends out a gust carrying the
    // charge built up while holding.
    public class UchihaGaeshiSwing : BaseSkillState
    {
        private float duration;
        /// <summary>
        /// The flags are kept apart because clearing runs on the server and the gust runs on the
        /// authority, and these may be different copies.
        /// </summary>
        private bool gusted;
        private bool cleared;
        private int charge;

        private const float gustAt = 6f / 16f;

        public override void OnEnter()
        {
            base.OnEnter();
            // Attack speed counts at half. At 3 the divisor is 2, and below 1 it stays at 1, so
            // the swing never runs longer than its base time.
            duration = MadaraStaticValues.gaeshiSwingTime / Mathf.Max(1f, attackSpeedStat * 0.5f + 0.5f);
            PlayCrossfade("Gesture, Override", "GaeshiSwing", "ThrowBomb.playbackRate", duration, 0.05f);
            Util.PlaySound(MadaraSounds.gust, gameObject);
            // Read before the server clears the charge, so the gust still carries the full count.
            charge = characterBody && MadaraBuffs.gaeshiCharge ?
                characterBody.GetBuffCount(MadaraBuffs.gaeshiCharge) : 0;
            // The flag is true at 25 or more charge.
            MadaraMod.Survivors.Madara.Components.MadaraVoice.Call(gameObject, MadaraVoiceLines.Gaeshi, charge >= 25);
            FanTrail.Emit(gameObject, duration * 0.7f);
            StartAimMode(duration + 0.3f);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (NetworkServer.active && !cleared && fixedAge >= duration * gustAt)
            {
                cleared = true;
                // The stride buff is granted and the charge is spent.
                if (characterBody) characterBody.AddTimedBuff(MadaraBuffs.strideBuff, MadaraStaticValues.gaeshiStrideDuration);
                if (characterBody) while (characterBody.HasBuff(MadaraBuffs.gaeshiCharge)) characterBody.RemoveBuff(MadaraBuffs.gaeshiCharge);
            }

            if (!isAuthority) return;
            if (!gusted && fixedAge >= duration * gustAt)
            {
                gusted = true;
                GunbaiBlow.Gust(this, MadaraStaticValues.gaeshiGustDamage, MadaraStaticValues.gaeshiGustReach, MadaraStaticValues.gaeshiGustForce, DamageSource.Utility, charge);
                MadaraMod.Survivors.Madara.Bonds.MadaraKizuna.MirrorGusts(characterBody, charge);
            }
            if (fixedAge >= duration) outer.SetNextStateToMain();
        }

        public override void OnExit()
        {
            PlayCrossfade("Gesture, Override", "BufferEmpty", 0.2f);
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Anything may interrupt after 60% of the swing, by which time the gust at 37.5% has
            // already gone out.
            return fixedAge >= duration * 0.6f ? InterruptPriority.Any : InterruptPriority.PrioritySkill;
        }
    }
}
