/*
 * Sets up the shared magatama throw with the half-form values, then starts the throw animation,
 * the half Susanoo piece clip and a voice line. The fields must be set before base.OnEnter,
 * because it reads duration.
 */
using EntityStates;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    public class HalfMagatama : MagatamaThrow
    {
        public override void OnEnter()
        {
            // Attack speed counts for half and never lengthens the cast: at attack speed 3 the
            // divisor is 2, and below 1 it stays at 1.
            duration = MadaraStaticValues.magatamaDuration / Mathf.Max(1f, attackSpeedStat * 0.5f + 0.5f);
            share = MadaraStaticValues.magatamaShare;
            count = MadaraStaticValues.magatamaCount;
            damage = MadaraStaticValues.magatamaDamage;
            radius = MadaraStaticValues.magatamaRadius;
            size = 2f * 0.5f;
            base.OnEnter();
            PlayCrossfade("FullBody, Override", "HalfMagatama", "Roll.playbackRate", duration, 0.05f);
            float rate = 1.2f / duration;
            SusanooPieces.Play(MadaraAssets.halfSusanooPrefab, characterBody, "Half_awaskl1_s", rate, duration * rate);
            MadaraMod.Modules.StormVoice.Say(gameObject, MadaraVoiceLines.Magatama, 1f, true);
        }
    }
}
