/*
 * Arm grab in Susanoo form. Entering plays the body clip and a spinning arm piece. At 30% of the
 * duration, the authority fires a stunning blast around the body, a second blast on a crosshair
 * target beyond that ring, and four slash effects that turn through a full circle. The state
 * returns to main at its duration.
 */
using EntityStates;
using R2API;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    public class SusanooGrab : BaseSkillState, IFormState
    {
        private float duration;
        private bool grabbed;
        private HurtBox target;

        public override void OnEnter()
        {
            base.OnEnter();
            // Attack speed counts for half and never slows the grab: at attack speed 3 the divisor
            // is 2.
            duration = MadaraStaticValues.grabDuration / Mathf.Max(1f, attackSpeedStat * 0.5f + 0.5f);
            PlayCrossfade("FullBody, Override", "ArmGrab", "Roll.playbackRate", duration, 0.05f);
            // duration * rate always equals 32/30.
            float rate = 32f / 30f / duration;
            GameObject arm = SusanooPieces.Play(MadaraAssets.susanooArmsPrefab, characterBody, "Arms_hola0", rate, duration * rate);
            if (arm)
            {
                PieceSpin spin = arm.GetComponent<PieceSpin>();
                // Reuses a spin component already on the piece, or adds one if there is none.
                if (!spin) spin = arm.AddComponent<PieceSpin>();
                // The spin lasts 55% of the duration, the same span that the four slashes in Sweep
                // cover.
                spin.Begin(duration * MadaraStaticValues.grabSpinStart, duration * 0.55f);
            }
            Util.PlaySound(MadaraSounds.susanooSwing, gameObject);
            StartAimMode(duration + 0.3f);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // The grabbed flag keeps the sweep to a single tick.
            if (!grabbed && fixedAge >= duration * 0.3f)
            {
                grabbed = true;
                Util.PlaySound(MadaraSounds.grab, gameObject);
                if (isAuthority) Sweep();
            }
            if (isAuthority && fixedAge >= duration) outer.SetNextStateToMain();
        }

        private void Sweep()
        {
            BlastAttack blast = new BlastAttack
            {
                attacker = gameObject,
                inflictor = gameObject,
                teamIndex = GetTeam(),
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                position = characterBody.corePosition,
                radius = MadaraStaticValues.grabSpinRadius,
                falloffModel = BlastAttack.FalloffModel.None,
                baseDamage = MadaraStaticValues.grabDamage * damageStat,
                baseForce = 0f,
                crit = RollCrit(),
                damageType = new DamageTypeCombo(DamageType.Stun1s, DamageTypeExtended.Generic, DamageSource.Utility),
                procCoefficient = 1f
            };
            DamageAPI.AddModdedDamageType(blast, MadaraDamage.susanoo);
            DamageAPI.AddModdedDamageType(blast, MadaraDamage.grab);
            blast.Fire();

            HurtBox caught = Targets.UnderCrosshair(gameObject, GetTeam(), GetAimRay(), MadaraStaticValues.grabReach, MadaraStaticValues.grabAimAngle, true);
            CharacterBody victim = caught ? caught.healthComponent.body : null;
            // A target inside the ring was already caught by the first blast, so only one farther
            // out gets a second blast. That blast is sized to the target's body, at least 2 units,
            // with the same damage and crit.
            if (victim && (victim.corePosition - characterBody.corePosition).sqrMagnitude > MadaraStaticValues.grabSpinRadius * MadaraStaticValues.grabSpinRadius)
            {
                blast.position = victim.corePosition;
                blast.radius = Mathf.Max(2f, victim.bestFitRadius);
                blast.Fire();
                if (MadaraAssets.susanooSlash)
                {
                    EffectManager.SpawnEffect(MadaraAssets.susanooSlash, new EffectData
                    {
                        origin = victim.corePosition,
                        rotation = Util.QuaternionSafeLookRotation(victim.corePosition - characterBody.corePosition),
                        scale = 12f * 0.5f
                    }, true);
                }
            }

            // Damage has already fired, so a missing slash effect only skips the visuals.
            if (!MadaraAssets.susanooSlash) return;
            Vector3 forward = characterDirection ? characterDirection.forward : transform.forward;
            forward.y = 0f;
            // With the facing straight up or down, world forward is used instead.
            forward = forward.sqrMagnitude > 0.0001f ? forward.normalized : Vector3.forward;
            GameObject owner = gameObject;
            float total = duration * 0.55f;
            // Each slash turns 90 degrees from the last and comes a quarter of total later. With a
            // duration of 1, they appear at 0, 0.1375, 0.275 and 0.4125 seconds.
            for (int q = 0; q < 4; q++)
            {
                // Each closure needs its own copy, because the for-loop variable would be shared.
                int quarter = q;
                Later.Do(total * q / 4f, () =>
                {
                    // The body is looked up at each slash so the effect follows its current
                    // position; the slash is skipped if the body is gone.
                    CharacterBody caller = owner ? owner.GetComponent<CharacterBody>() : null;
                    if (!caller) return;
                    Vector3 direction = Quaternion.AngleAxis(90f * quarter, Vector3.up) * forward;
                    EffectManager.SpawnEffect(MadaraAssets.susanooSlash, new EffectData
                    {
                        origin = caller.footPosition + Vector3.up * 1.6f,
                        rotation = Util.QuaternionSafeLookRotation(direction) * Quaternion.Euler(-12f, 0f, 0f),
                        scale = 10f * 1.12f
                    }, true);
                });
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority() => grabbed ? InterruptPriority.Any : InterruptPriority.PrioritySkill;
    }
}
