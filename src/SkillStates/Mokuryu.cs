/*
 * Sends a coil of wood at the foe under the crosshair, or at a point on the ground ahead. It then
 * deals two stunning blasts there, a bite and a later crush, followed by a shatter with no damage.
 * FixedUpdate triggers Send once at half the duration, and only the authority runs it. Send spawns
 * the coil effect and ground dust right away and schedules the rest through Later.Do. The
 * delegates share one captured position, so the crush and shatter land where the bite did.
 */
using System.Linq;
using EntityStates;
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    /// <summary>
    /// 木龍 — the wood dragon: a coil of living trunks whips at the mark and
    /// bites the foe within its reach. The jaws come down a beat later and
    /// crush, and the ground under it shatters.
    /// </summary>
    public class Mokuryu : BaseSkillState, Forms.IFormState
    {
        float duration;
        bool sent;

        public override void OnEnter()
        {
            base.OnEnter();
            duration = MadaraStaticValues.dragonDuration / Mathf.Max(1f, attackSpeedStat * 0.5f + 0.5f);
            PlayCrossfade("Gesture, Override", "MeteorSeal", "ThrowBomb.playbackRate", duration, 0.08f);
            StartAimMode(duration + 0.5f);
            Modules.StormVoice.Say(gameObject, MadaraVoiceLines.Dragon, settle: true);
            Util.PlaySound(MadaraSounds.meteorCast, gameObject);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // The sound plays on every instance; effects and damage come only from the authority's
            // Send.
            if (!sent && fixedAge >= duration * 0.5f)
            {
                sent = true;
                Util.PlaySound(MadaraSounds.dragon, gameObject);
                if (isAuthority) Send();
            }
            if (isAuthority && fixedAge >= duration)
                outer.SetNextStateToMain();
        }

        void Send()
        {
            Ray aim = GetAimRay();
            HurtBox under = Components.Targets.UnderCrosshair(gameObject, GetTeam(), aim, MadaraStaticValues.dragonRange, MadaraStaticValues.dragonAngle);
            CharacterBody prey = under && under.healthComponent ? under.healthComponent.body : null;
            // With no target, the bite point is 1 unit above the ground below the aim point at 49
            // units.
            Vector3 bitten = prey ? prey.corePosition : Components.Targets.Ground(Components.Targets.AimPoint(gameObject, aim, 49f)) + Vector3.up;
            // The blast radius grows with the target's size: 3.5 beyond its bestFitRadius, held to
            // 5–9. A bestFitRadius of 1 gives 5, and 7 gives 9.
            float radius = prey ? Mathf.Clamp(prey.bestFitRadius + 3.5f, 5f, 9f) : 5f;
            // The target's network id goes to the coil effect in genericUInt; it is 0 when there
            // is no target.
            NetworkIdentity net = prey ? prey.GetComponent<NetworkIdentity>() : null;
            Vector3 from = characterBody.footPosition;
            Vector3 flat = bitten - from;
            flat.y = 0f;
            flat = flat.sqrMagnitude > 0.01f ? flat.normalized : transform.forward;
            // Travel time counts 14 extra units beyond the straight distance, divided by
            // dragonSpeed and held to 0.35–1.4 s. It sets both the coil's flight and the bite
            // delay.
            float flight = Mathf.Clamp((Vector3.Distance(from, bitten) + 14f) / MadaraStaticValues.dragonSpeed, 0.35f, 1.4f);
            if (MadaraAssets.dragonCoil)
                EffectManager.SpawnEffect(MadaraAssets.dragonCoil, new EffectData
                {
                    origin = from,
                    rotation = Util.QuaternionSafeLookRotation(flat),
                    start = bitten,
                    genericFloat = flight,
                    genericUInt = net ? net.netId.Value : 0u,
                    scale = radius,
                    rootObject = gameObject
                }, true);
            GameObject self = gameObject;
            TeamIndex team = GetTeam();
            bool crit = RollCrit();
            float bite = MadaraStaticValues.dragonDamage * damageStat;
            float crush = MadaraStaticValues.dragonCrushDamage * damageStat;
            // This is shared by the delegates below. The bite overwrites it with the target's
            // current core position if the target is still alive, and the crush and shatter then
            // reuse that value.
            Vector3 held = bitten;
            Later.Do(flight, delegate
            {
                if (prey && prey.healthComponent && prey.healthComponent.alive) held = prey.corePosition;
                Squeeze(self, team, held, radius + 2f, bite, crit, MadaraDamage.dragon, MadaraSounds.woodHeavy);
            });
            // The crush does not check the attacker itself; Squeeze returns early when it is gone.
            Later.Do(flight + MadaraStaticValues.dragonHold, delegate
            {
                Squeeze(self, team, held, radius + 2.5f, crush, crit, MadaraDamage.dragonDrain, MadaraSounds.rockCrush);
            });
            // Dust lands 3 units behind the caster and about 8.9 units (5 × 16/9) to its right,
            // the side Cross(up, flat) points to.
            Vector3 ground = Components.Targets.Ground(from - flat * 3f + Vector3.Cross(Vector3.up, flat) * (5f * Mathf.Max(1f, 16f / 9f)), 6f);
            if (MadaraAssets.landDust)
                EffectManager.SpawnEffect(MadaraAssets.landDust, new EffectData { origin = ground, scale = 6f }, true);
            Util.PlaySound(MadaraSounds.woodHeavy, gameObject);
            ShakeEmitter.CreateSimpleShakeEmitter(ground, new Wave { amplitude = 2.2f, frequency = 16f }, 0.6f, 60f, true);
            Later.Do(flight + MadaraStaticValues.dragonHold + 0.3f, delegate
            {
                if (!self) return;
                Vector3 shatterAt = Components.Targets.Ground(held);
                if (MadaraAssets.landDust)
                    EffectManager.SpawnEffect(MadaraAssets.landDust, new EffectData { origin = shatterAt, scale = radius * 1.1f }, true);
                if (MadaraAssets.woodThicket)
                    for (int i = 0; i < 3; i++)
                    {
                        // Three thickets sit at 30°, 150° and 270° from the travel direction. Each
                        // is set 5.967 units back from the shatter point and faces along its
                        // direction, toward that point.
                        Vector3 d = Quaternion.AngleAxis(i * 120f + 30f, Vector3.up) * flat;
                        EffectManager.SpawnEffect(MadaraAssets.woodThicket, new EffectData { origin = shatterAt - d * 5.967f, rotation = Util.QuaternionSafeLookRotation(d), genericFloat = 0.8f, scale = 0.6f, rootObject = self }, true);
                    }
                Util.PlaySound(MadaraSounds.meteorImpact, self);
                ShakeEmitter.CreateSimpleShakeEmitter(shatterAt, new Wave { amplitude = 3f, frequency = 18f }, 0.6f, 70f, true);
            });
        }

        /// <summary>
        /// Takes the attacker and team as arguments, so it works from delegates after the state
        /// ends. Damage is flat over the radius with no push; each hit stuns for a second, counts
        /// as Special, and carries the given modded damage type.
        /// </summary>
        static void Squeeze(GameObject self, TeamIndex team, Vector3 point, float radius, float damage, bool crit, DamageAPI.ModdedDamageType kind, string sound)
        {
            if (!self) return;
            BlastAttack attack = new BlastAttack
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
                crit = crit,
                damageType = new DamageTypeCombo(DamageType.Stun1s, DamageTypeExtended.Generic, DamageSource.Special),
                procCoefficient = 1f
            };
            DamageAPI.AddModdedDamageType(attack, kind);
            attack.Fire();
            Util.PlaySound(sound, self);
            if (MadaraAssets.landDust)
                EffectManager.SpawnEffect(MadaraAssets.landDust, new EffectData { origin = Components.Targets.Ground(point), scale = radius * 0.5f }, true);
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Before Send, only PrioritySkill or higher can interrupt; after it, anything may.
            return sent ? InterruptPriority.Any : InterruptPriority.PrioritySkill;
        }
    }
}
