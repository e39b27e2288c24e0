/*
 * Gives each of his melee blows more than one hit window. A subclass fills the three window arrays
 * (fractions of the state's duration and damage coefficients) before calling OnEnter. Window 0 is
 * fed into the base melee attack, while each later window gets its own overlap attack, built on
 * the authority only. FixedUpdate fires those attacks in their windows. Gust is a separate static
 * helper that any state can call to fire a forward blast, scaled by charge for the utility.
 */
using EntityStates;
using MadaraMod.Modules.BaseStates;
using MadaraMod.Survivors.Madara.Components;
using R2API;
using RoR2;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    // One of his blows: a melee state that can hit in several windows, the first through the base
    // attack and each later one through its own overlap attack.
    public abstract class GunbaiBlow : MadaraMod.Modules.BaseStates.BaseMeleeAttack
    {
        /// <summary>
        /// The three arrays run in parallel and must have the same length; starts and ends are
        /// fractions of duration.
        /// </summary>
        protected float[] windowStarts = new float[0];
        protected float[] windowEnds = new float[0];
        protected float[] windowDamage = new float[0];
        protected string state;
        /// <summary>
        /// Left null, the default swing sound is used.
        /// </summary>
        protected string blowSound;
        protected DamageSource source = DamageSource.Primary;
        /// <summary>
        /// One entry per window after the first, so all three are one shorter than the window
        /// arrays.
        /// </summary>
        private OverlapAttack[] extra;
        private bool[] entered;
        private bool[] fired;

        public override void OnEnter()
        {
            // With no windows the base attack keeps whatever timing and damage it already had.
            if (windowStarts.Length != 0)
            {
                attackStartPercentTime = windowStarts[0];
                attackEndPercentTime = windowEnds[0];
                damageCoefficient = windowDamage[0];
            }
            damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, source);
            swingSoundString = blowSound ?? MadaraSounds.swing;
            hitSoundString = "";
            impactSound = MadaraAssets.hitSound != null ? MadaraAssets.hitSound.index : NetworkSoundEventIndex.Invalid;
            hitEffectPrefab = MadaraAssets.hitEffect;
            playbackRateParam = "Roll.playbackRate";
            base.OnEnter();
            // Max keeps the count at 0 for empty arrays instead of going negative.
            int count = Mathf.Max(0, windowStarts.Length - 1);
            extra = new OverlapAttack[count];
            entered = new bool[count];
            fired = new bool[count];
            // Only the authority builds the extra attacks; elsewhere the entries stay null and
            // FixedUpdate only plays their sounds.
            if (isAuthority)
            {
                for (int i = 0; i < count; i++)
                {
                    extra[i] = new OverlapAttack
                    {
                        damageType = damageType,
                        attacker = gameObject,
                        inflictor = gameObject,
                        teamIndex = GetTeam(),
                        damage = windowDamage[i + 1] * damageStat,
                        procCoefficient = procCoefficient,
                        hitEffectPrefab = hitEffectPrefab,
                        forceVector = bonusForce,
                        pushAwayForce = pushForce,
                        hitBoxGroup = FindHitBoxGroup(hitboxGroupName),
                        isCrit = RollCrit(),
                        impactSound = impactSound,
                    };
                }
            }
            // The trail lasts until the last window closes plus 0.05 s, for example 0.9 of a 1 s
            // swing gives 0.95 s; with no windows it uses 0.6 of the duration.
            FanTrail.Emit(gameObject, duration * (windowEnds.Length != 0 ? windowEnds[windowEnds.Length - 1] : 0.6f) + 0.05f);
        }

        protected override void PlayAttackAnimation()
        {
            PlayCrossfade("FullBody, Override", state, "Roll.playbackRate", duration, 0.05f);
        }

        /// <summary>
        /// Left empty so the base attack's swing effect is not played.
        /// </summary>
        protected override void PlaySwingEffect()
        {
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Later windows do not advance or fire while the hit pause holds.
            if (inHitPause)
            {
                return;
            }
            for (int i = 0; i < extra.Length; i++)
            {
                // For example a swing with starts {0.17, 0.7} opens its extra attack at 0.7 ×
                // duration.
                float start = duration * windowStarts[i + 1];
                if (stopwatch < start)
                {
                    continue;
                }
                if (!entered[i])
                {
                    entered[i] = true;
                    Util.PlayAttackSpeedSound(swingSoundString, gameObject, attackSpeedStat);
                }
                // It fires every tick from its start until its end; a window never fired, say
                // because it opened and closed during hit pause, still fires once late.
                if (extra[i] == null || (stopwatch > duration * windowEnds[i + 1] && fired[i]))
                {
                    continue;
                }
                fired[i] = true;
                // Fire reports a hit, which goes through the base's authority hit handling.
                if (extra[i].Fire())
                {
                    OnHitEnemyAuthority();
                }
            }
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        // A wind blast in front of him. The utility version grows with its charge, sends a wave
        // along the ground and, fully charged, stuns and shakes the camera.
        public static void Gust(EntityState state, float coefficient, float reach, float force, DamageSource source, int charge = 0)
        {
            CharacterBody body = state.characterBody;
            if (!body)
            {
                return;
            }
            // The push starts along his flattened facing, falling back to world forward when that
            // is nearly vertical.
            Vector3 direction = body.characterDirection ? body.characterDirection.forward : body.transform.forward;
            direction.y = 0f;
            direction = direction.sqrMagnitude > 0.0001f ? direction.normalized : Vector3.forward;
            bool straight = false;
            if (body.inputBank && body.inputBank.GetAimRay().direction.y > MadaraStaticValues.gustAloftPitch)
            {
                // Skyward: the push follows their aim, so it can be thrown straight up. Twice the reach too.
                straight = true;
                direction = body.inputBank.GetAimRay().direction.normalized;
                reach *= MadaraStaticValues.gustAloftReach;
            }
            // Only the utility version scales with charge, makes the ground wave and can stun.
            bool signature = source == DamageSource.Utility;
            if (signature)
            {
                // Each scale grows linearly with charge: a rate of 0.02 at charge 50 gives 1 + 50
                // × 0.02 = 2 times.
                coefficient *= 1f + charge * MadaraStaticValues.gaeshiChargeDamage;
                reach *= 1f + charge * MadaraStaticValues.gaeshiChargeReach;
                force *= 1f + charge * MadaraStaticValues.gaeshiChargeForce;
            }
            bool deep = signature && charge >= MadaraStaticValues.gaeshiChargeStun;
            BlastAttack attack = new BlastAttack
            {
                attacker = body.gameObject,
                inflictor = body.gameObject,
                teamIndex = body.teamComponent ? body.teamComponent.teamIndex : TeamIndex.Player,
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                position = body.corePosition + direction * (reach * 0.5f),
                radius = reach * 0.5f,
                falloffModel = BlastAttack.FalloffModel.None,
                baseDamage = coefficient * body.damage,
                baseForce = 0f,
                bonusForce = direction * force + Vector3.up * (force * 0.25f),
                crit = body.RollCrit(),
                damageType = new DamageTypeCombo(deep ? DamageType.Stun1s : DamageType.Generic, DamageTypeExtended.Generic, source),
                procCoefficient = 1f,
            };
            // Tags the blast with the mod's gust damage type so code watching for that type can
            // recognise it.
            DamageAPI.AddModdedDamageType(attack, MadaraDamage.gust);
            attack.Fire();
            if (MadaraAssets.gustEffect)
            {
                EffectManager.SpawnEffect(MadaraAssets.gustEffect, new EffectData
                {
                    origin = body.corePosition + direction * 0.8f,
                    rotation = Util.QuaternionSafeLookRotation(direction),
                    scale = signature ? Mathf.Min(reach, 13f) : reach,
                }, true);
            }
            // The wave is only sent along the ground, so an upward push makes none.
            if (signature && !straight && MadaraAssets.gaeshiWave)
            {
                // The wave's size and duration grow with the charge and the reach.
                float power = reach * (0.42f + 0.0015f * charge);
                Vector3 ahead = body.footPosition + direction * 3f;
                Vector3 reachPoint = body.footPosition + direction * reach;
                // The far end is dropped onto the ground under it.
                reachPoint.y = GroundPath.GroundY(reachPoint);
                EffectManager.SpawnEffect(MadaraAssets.gaeshiWave, new EffectData
                {
                    origin = ahead,
                    start = reachPoint,
                    rotation = Util.QuaternionSafeLookRotation(direction),
                    scale = power,
                    genericFloat = 0.28f + reach * 0.006f,
                }, true);
            }
            if (deep)
            {
                // Amplitude is charge × 0.03 capped at 3, so charge 100 reaches the cap; it lasts
                // 0.35 s and reaches twice the gust's reach.
                ShakeEmitter.CreateSimpleShakeEmitter(body.corePosition + direction * reach * 0.5f,
                    new Wave { amplitude = Mathf.Min(3f, charge * 0.03f), frequency = 20f, cycleOffset = 0f },
                    0.35f, reach * 2f, true);
            }
        }
    }
}
