/*
 * Drives a leap and dive in two phases: a 0.2 s rise at a small upward speed, then a dive at
 * constant velocity along a fixed downward slope. The authority ends the dive on ground contact,
 * on an enemy near the feet or on a timeout, and calls Land to fire a wind blast and spawn gust,
 * dust, sound and shake. Other copies only play the landing clip when they reach the ground. The
 * direction is computed by the authority and reaches other copies through serialization, and after
 * landing the state waits landDuration before returning to main.
 */
using EntityStates;
using MadaraMod.Modules;
using MadaraMod.Survivors.Madara.Components;
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    // Bankuu- Sonkyaku: leap, then a sloped dive with the blades first. Whatever
    // it meets detonates a wind burst and ends the move; the ground anywhere
    // along the flight does it too, so the dive is never committed to a target.
    public class GunbaiDive : BaseSkillState
    {
        private const float startDuration = 0.2f;
        /// <summary>
        /// This value has two uses: the horizontal weight of the dive slope, and the wait after
        /// landing.
        /// </summary>
        private const float landDuration = 0.45f;
        private const float contactRadius = 1.8f;
        private Vector3 direction;
        private bool diving;
        private bool landed;
        private float landAge;

        public override void OnEnter()
        {
            base.OnEnter();
            if (isAuthority)
            {
                Vector3 bearing = characterDirection ? characterDirection.forward : transform.forward;
                bearing.y = 0f;
                // A fixed slope from wherever it starts.
                direction = (bearing.normalized * landDuration + Vector3.down).normalized;
            }
            PlayCrossfade("FullBody, Override", "DiveStart", "Roll.playbackRate", startDuration, 0.05f);
            Util.PlaySound(MadaraSounds.swingHeavy, gameObject);
            StormVoice.Say(gameObject, MadaraVoiceLines.Strike, 0.6f, false);
            FanTrail.Emit(gameObject, 1.2f);
            LaunchFlight.Begin(characterBody, true);
            StartAimMode(1f);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Once it has met the ground, it waits out the slam here rather
            // than cutting straight into a jump.
            if (landed)
            {
                // Counted apart from fixedAge because the moment of landing varies.
                landAge += Time.fixedDeltaTime;
                if (isAuthority && landAge >= landDuration)
                    outer.SetNextStateToMain();
                return;
            }

            if (!diving && fixedAge >= startDuration)
            {
                diving = true;
                PlayCrossfade("FullBody, Override", "DiveFall", "Roll.playbackRate", 0.07f, 0.05f);
            }

            bool touched = characterMotor && characterMotor.isGrounded;

            // Movement belongs to the authority, so other copies only play the
            // landing when they reach the ground.
            if (!isAuthority)
            {
                if (diving && touched) LandVisuals();
                return;
            }
            if (!characterMotor) return;

            if (!diving)
            {
                // Overwritten every tick, so the rise holds at 1.5 until the dive begins.
                characterMotor.velocity = Vector3.up * 1.5f;
                return;
            }

            characterMotor.velocity = direction * MadaraStaticValues.diveSpeed;

            // Because && binds first, ground contact counts only after 0.25 s, which lets a dive
            // started on the ground leave it. Enemy contact or the time limit can end the dive at
            // any point.
            if (touched && fixedAge > 0.25f ||
                Targets.EnemyNear(gameObject, GetTeam(), characterBody.footPosition, contactRadius) ||
                fixedAge > MadaraStaticValues.diveMaxDuration)
                Land();
        }

        private void Land()
        {
            Vector3 spot = characterBody.footPosition;
            // Land runs once: LandVisuals sets landed, and from then on FixedUpdate returns early.
            characterMotor.velocity = Vector3.zero;

            BlastAttack burst = new BlastAttack
            {
                attacker = gameObject,
                inflictor = gameObject,
                teamIndex = GetTeam(),
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                position = spot + Vector3.up * 0.5f,
                radius = MadaraStaticValues.diveRadius,
                falloffModel = BlastAttack.FalloffModel.None,
                baseDamage = MadaraStaticValues.diveDamage * damageStat,
                baseForce = 1500f,
                bonusForce = Vector3.up * 900f,
                crit = RollCrit(),
                damageType = DamageTypeCombo.GenericPrimary,
                procCoefficient = 1f
            };
            // Tags the blast with the gust damage type before it fires.
            DamageAPI.AddModdedDamageType(burst, MadaraDamage.gust);
            burst.Fire();

            Vector3 bearing = characterDirection ? characterDirection.forward : transform.forward;
            bearing.y = 0f;
            // Falls back to world forward when the facing has no horizontal part.
            bearing = bearing.sqrMagnitude > 0.0001f ? bearing.normalized : Vector3.forward;

            if (MadaraAssets.gustEffect)
                for (int i = 0; i < 4; i++)
                {
                    // Four gusts are placed at 90° steps, each 0.8 units out from the landing
                    // spot.
                    Vector3 dir = Quaternion.AngleAxis(i * 90f, Vector3.up) * bearing;
                    EffectManager.SpawnEffect(MadaraAssets.gustEffect, new EffectData
                    {
                        origin = spot + Vector3.up * 0.6f + dir * 0.8f,
                        rotation = Util.QuaternionSafeLookRotation(dir),
                        scale = 7f
                    }, true);
                }

            if (MadaraAssets.landDust)
                EffectManager.SpawnEffect(MadaraAssets.landDust, new EffectData
                {
                    origin = spot,
                    scale = 2.4f
                }, true);
            if (MadaraAssets.hitSound != null) EffectManager.SimpleSoundEffect(MadaraAssets.hitSound.index, spot, true);
            ShakeEmitter.CreateSimpleShakeEmitter(spot, new Wave { amplitude = 2.2f, frequency = 22f, cycleOffset = 0f }, 0.3f, 25f, true);

            LandVisuals();
        }

        private void LandVisuals()
        {
            // The guard is needed because both Land and the non-authority ground check call this
            // method.
            if (landed) return;
            landed = true;
            PlayCrossfade("FullBody, Override", "DiveLand", "Roll.playbackRate", 0.54f, 0.04f);
        }

        public override void OnExit()
        {
            // If it landed, the landing clip is left to play out.
            if (!landed) PlayCrossfade("FullBody, Override", "BufferEmpty", 0.15f);
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Until it has touched down, ordinary skills may not cut it off.
            return landed ? InterruptPriority.Any : InterruptPriority.PrioritySkill;
        }

        /// <summary>
        /// Sends the authority's dive direction along with the state, so other copies read it here
        /// instead of keeping a zero vector.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(direction);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            direction = reader.ReadVector3();
        }
    }
}
