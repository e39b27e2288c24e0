/*
 * Lobs a fireball at the foe under the crosshair, or at the ground below the aim point, then
 * bursts it into a blast that flings out three smaller fireballs, each raising a fire pillar.
 * FixedUpdate damps movement and fires once, at a share of the duration. Only the authority runs
 * Blow. Blow schedules the impact and the pillars through Later.Do, using values copied into
 * locals beforehand, and Burn deals the damage for both.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    public class Goryuka : BaseSkillState, Forms.IFormState
    {
        float duration;
        float fireAt;
        bool air;
        bool fired;

        public override void OnEnter()
        {
            base.OnEnter();
            air = characterMotor && !characterMotor.isGrounded;
            // Attack speed only shortens the cast above 1. The divisor is max(1, 0.5·speed + 0.5),
            // so speed 1 gives 1 and speed 3 gives 2, which halves the duration.
            duration = (air ? MadaraStaticValues.goryukaAirDuration : MadaraStaticValues.goryukaDuration) / Mathf.Max(1f, attackSpeedStat * 0.5f + 0.5f);
            fireAt = duration * MadaraStaticValues.goryukaShare;
            PlayCrossfade("FullBody, Override", air ? "FireDragonAir" : "FireDragon", "Roll.playbackRate", duration, 0.05f);
            StartAimMode(duration + 0.3f);
            Components.MadaraVoice.Call(gameObject, MadaraVoiceLines.Fire);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (characterMotor && isAuthority)
            {
                // Steering is cut to 40% each tick. In the air, falling speed is also cut to 40%
                // every tick, so the body hangs.
                characterMotor.moveDirection *= 0.4f;
                if (air && characterMotor.velocity.y < 0f)
                    characterMotor.velocity = new Vector3(characterMotor.velocity.x, characterMotor.velocity.y * 0.4f, characterMotor.velocity.z);
            }
            if (!fired && fixedAge >= fireAt)
            {
                // The sound plays on every instance, but only the authority spawns the networked
                // effects and blasts in Blow.
                fired = true;
                Util.PlaySound(MadaraSounds.fire, gameObject);
                if (isAuthority) Blow();
            }
            if (isAuthority && fixedAge >= duration)
                outer.SetNextStateToMain();
        }

        void Blow()
        {
            Ray aim = GetAimRay();
            HurtBox under = Components.Targets.UnderCrosshair(gameObject, GetTeam(), aim, MadaraStaticValues.goryukaRange, 20f);
            CharacterBody prey = under && under.healthComponent ? under.healthComponent.body : null;
            Vector3 landing = prey ? prey.footPosition : Components.Targets.Ground(Components.Targets.AimPoint(gameObject, aim, MadaraStaticValues.goryukaRange));
            Transform mouth = FindModelChild("MouthPoint");
            Vector3 origin = mouth ? mouth.position : characterBody.corePosition + Vector3.up * 0.5f;
            Vector3 flat = new Vector3(aim.direction.x, 0f, aim.direction.z);
            // Aiming straight up or down leaves no horizontal length to normalize, so the body's
            // forward is used instead.
            flat = flat.sqrMagnitude > 0.0001f ? flat.normalized : transform.forward;
            origin += flat * 1.5f;
            // This is distance over goryukaSpeed, held to 0.3–1.2 s. The same value sets the
            // fireball's flight and the impact delay, so the blast lands as the effect arrives.
            float time = Mathf.Clamp(Vector3.Distance(origin, landing) / MadaraStaticValues.goryukaSpeed, 0.3f, 1.2f);
            Fly(origin, landing, time, MadaraStaticValues.goryukaBallSize);
            GameObject self = gameObject;
            TeamIndex team = GetTeam();
            bool crit = RollCrit();
            float damage = MadaraStaticValues.goryukaDamage * damageStat;
            float pillar = MadaraStaticValues.goryukaPillarDamage * damageStat;
            // Pillar spots use three directions 120° apart from a random start. Each is jittered
            // ±20°, pushed out 0.8–1.15 × goryukaScatter, and grounded from 4 units up.
            float startAngle = Random.Range(0f, 120f);
            Vector3[] spots = new Vector3[3];
            for (int i = 0; i < 3; i++)
            {
                Vector3 d = Quaternion.AngleAxis(startAngle + i * 120f + Random.Range(-20f, 20f), Vector3.up) * flat;
                spots[i] = Components.Targets.Ground(landing + d * (MadaraStaticValues.goryukaScatter * Random.Range(0.8f, 1.15f)) + Vector3.up * 4f, 12f);
            }
            Later.Do(time, delegate
            {
                if (!self) return;
                // The impact follows the prey only if it is alive and still within 8 units of the
                // planned landing; otherwise it hits the landing.
                Vector3 point = prey && prey.healthComponent && prey.healthComponent.alive && Vector3.Distance(prey.footPosition, landing) < 8f ? prey.footPosition : landing;
                Burn(self, team, point + Vector3.up, MadaraStaticValues.goryukaRadius, damage, crit, 1800f);
                if (MadaraAssets.meteorImpactEffect)
                    EffectManager.SpawnEffect(MadaraAssets.meteorImpactEffect, new EffectData { origin = point, scale = 9f * 0.55f }, true);
                Util.PlaySound(MadaraSounds.meteorImpact, self);
                ShakeEmitter.CreateSimpleShakeEmitter(point, new Wave { amplitude = 1.6f, frequency = 20f }, 0.35f, 40f, true);
                foreach (Vector3 raw in spots)
                {
                    // Spots shift by the impact's offset so the ring stays centred on the actual
                    // hit. Each pillar waits 0.45 s, the flight time of its small fireball.
                    Vector3 spot = raw + (point - landing);
                    Fly(point + Vector3.up * 1.5f, spot, 0.45f, 0.912f);
                    Later.Do(0.45f, delegate
                    {
                        if (!self) return;
                        Burn(self, team, spot + Vector3.up * 1.5f, MadaraStaticValues.goryukaPillarRadius, pillar, crit, 1200f);
                        if (MadaraAssets.firePillar)
                            EffectManager.SpawnEffect(MadaraAssets.firePillar, new EffectData { origin = spot, rotation = Quaternion.identity, scale = 1.5f }, true);
                    });
                }
            });
        }

        void Fly(Vector3 from, Vector3 to, float time, float size)
        {
            if (MadaraAssets.dragonFireball)
                EffectManager.SpawnEffect(MadaraAssets.dragonFireball, new EffectData { origin = to, start = from, genericFloat = time, scale = size, rootObject = gameObject }, true);
        }

        /// <summary>
        /// Takes the attacker and team as arguments, so the delayed delegates can call it without
        /// the state. Damage has no falloff and no outward push, only upward bonus force; hits
        /// ignite and count as Secondary.
        /// </summary>
        static void Burn(GameObject self, TeamIndex team, Vector3 point, float radius, float damage, bool crit, float upward)
        {
            new BlastAttack
            {
                attacker = self,
                inflictor = self,
                teamIndex = team,
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                position = point,
                radius = radius,
                falloffModel = BlastAttack.FalloffModel.None,
                baseDamage = damage,
                baseForce = 0f,
                bonusForce = Vector3.up * upward,
                crit = crit,
                damageType = new DamageTypeCombo(DamageType.IgniteOnHit, DamageTypeExtended.Generic, DamageSource.Secondary),
                procCoefficient = 1f
            }.Fire();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Before the fireball, only Skill priority or higher can interrupt; afterwards
            // anything may.
            return fired ? InterruptPriority.Any : InterruptPriority.Skill;
        }
    }
}
