/*
 * Secondary swing for the half form. On entering, it plays the body clip and the Susanoo clips,
 * and on the authority it builds one overlap attack. At a set share of the duration, FixedUpdate
 * fires that attack once, spawns a slash and launches a straight cut sweep along the aim. The
 * state returns to main when its duration ends.
 */
using EntityStates;
using R2API;
using System.Collections.Generic;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    public class HalfReach : BaseSkillState, IFormState
    {
        private float duration;
        private bool fired;
        private OverlapAttack attack;

        public override void OnEnter()
        {
            base.OnEnter();
            // Attack speed scales fully here: at attack speed 2 the swing takes half the base
            // time.
            duration = MadaraStaticValues.halfReachDuration / attackSpeedStat;
            PlayCrossfade("FullBody, Override", "HalfReach", "Roll.playbackRate", duration, 0.05f);
            // The rate stretches the piece clip to the swing, so duration * rate always comes out
            // to 28/30 whatever the attack speed.
            float rate = 28f / 30f / duration;
            SusanooPieces.Play(MadaraAssets.halfSusanooPrefab, characterBody, "Half_cmr01", rate, duration * rate);
            SusanooPieces.Play(MadaraAssets.susanooSwordPrefab, characterBody, "Sword_cmr01", rate, duration * rate);
            Util.PlaySound(MadaraSounds.susanooRise, gameObject);
            StartAimMode(duration + 0.3f);

            // The attack exists only on the authority, and FixedUpdate fires it only there, so
            // other instances never touch the null field.
            if (isAuthority)
            {
                attack = new OverlapAttack
                {
                    attacker = gameObject,
                    inflictor = gameObject,
                    teamIndex = GetTeam(),
                    damage = MadaraStaticValues.halfReachDamage * damageStat,
                    procCoefficient = 1f,
                    hitEffectPrefab = MadaraAssets.hitEffect,
                    pushAwayForce = 1500f,
                    hitBoxGroup = FindHitBoxGroup("HalfReachGroup"),
                    isCrit = RollCrit(),
                    damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Secondary)
                };
                DamageAPI.AddModdedDamageType(attack, MadaraDamage.susanoo);
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Keeps 40% of the player's move input during the swing.
            if (characterMotor && isAuthority) characterMotor.moveDirection *= 0.4f;

            // The fired flag makes the hit, the sound and the sweep happen once, even though this
            // check passes on every later tick.
            if (!fired && fixedAge >= duration * MadaraStaticValues.halfReachHitShare)
            {
                fired = true;
                Util.PlaySound(MadaraSounds.perfectSwing, gameObject);
                if (isAuthority)
                {
                    attack.Fire();
                    Vector3 forward = characterDirection ? characterDirection.forward : transform.forward;
                    if (MadaraAssets.susanooSlash)
                    {
                        EffectManager.SpawnEffect(MadaraAssets.susanooSlash, new EffectData
                        {
                            origin = characterBody.footPosition + Vector3.up * 1.5f,
                            rotation = Util.QuaternionSafeLookRotation(forward),
                            scale = 8f * 2f
                        }, true);
                    }
                    Fly();
                }
            }

            if (isAuthority && fixedAge >= duration) outer.SetNextStateToMain();
        }

        /// <summary>
        /// Builds a two-point path that starts ahead of the body and runs along the aim. It hands
        /// the path to CutSweep.Along with one damage value and one crit roll, then schedules slash
        /// effects spaced along it.
        /// </summary>
        private void Fly()
        {
            Vector3 aim = GetAimRay().direction;
            Vector3 horizontal = new Vector3(aim.x, 0f, aim.z);
            horizontal = horizontal.sqrMagnitude > 0.0001f ? horizontal.normalized : transform.forward;

            // Gives the aim elevation in degrees, limited to 25 below and halfFlightMaxPitch
            // above. The value is negated because a positive angle about the right axis tilts the
            // vector down, so aiming 10 degrees up gives a path rising 10 degrees.
            float pitch = -Mathf.Clamp(Mathf.Asin(Mathf.Clamp(aim.normalized.y, -1f, 1f)) * Mathf.Rad2Deg, -25f, MadaraStaticValues.halfFlightMaxPitch);
            Vector3 up = Quaternion.AngleAxis(pitch, Vector3.Cross(Vector3.up, horizontal)) * horizontal;

            // The path starts 12.8 units ahead of the core.
            Vector3 start = characterBody.corePosition + horizontal * (40f * 0.32f);
            List<Vector3> points = new List<Vector3> { start };
            float reach = 40f * 0.85f;
            // A wall in the way cuts the 34-unit reach to the hit distance, but never below 2.
            if (Physics.Raycast(start, up, out RaycastHit wall, reach, LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
                reach = Mathf.Max(2f, wall.distance);
            points.Add(start + up * reach);

            float blast = MadaraStaticValues.halfFlightDamage * damageStat;
            bool crit = RollCrit();
            CutSweep.Along(gameObject, points, blast, crit, GetTeam(), MadaraStaticValues.halfFlightSpeed, 6f, 6f, DamageSource.Secondary);

            GameObject owner = gameObject;
            Quaternion facing = Util.QuaternionSafeLookRotation(up);
            // Spawns one slash every 5 units short of the reach, each delayed by distance over the
            // sweep speed. A 34-unit reach gives six slashes, at 5 through 30.
            for (float distance = 5f; distance < reach; distance += 5f)
            {
                Vector3 position = start + up * distance;
                // The index flips the roll between +18 and -18 degrees from one slash to the next.
                int index = Mathf.RoundToInt(distance / 5f);
                Later.Do(distance / MadaraStaticValues.halfFlightSpeed, () =>
                {
                    // Skips the effect if the character is gone before the delay ends.
                    if (owner && MadaraAssets.susanooSlash)
                        EffectManager.SpawnEffect(MadaraAssets.susanooSlash, new EffectData
                        {
                            origin = position - Vector3.up * 1.5f,
                            rotation = facing * Quaternion.Euler(-30f, 0f, index % 2 == 0 ? 18f : -18f),
                            scale = 7f
                        }, true);
                });
            }
        }

        /// <summary>
        /// Before the hit, only states of Skill priority or higher can interrupt; after it, any
        /// state can.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority() => fired ? InterruptPriority.Any : InterruptPriority.Skill;
    }
}
