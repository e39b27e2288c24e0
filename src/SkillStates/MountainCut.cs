/*
 * Runs a charged skill that, after a share of its duration, sends a damaging sweep along the
 * ground, or up along the aim when aimed upward or used in the air. Only the authority spawns the
 * sweep and the transmitted effects; every instance plays the cut sound when fixedAge crosses the
 * cut point. Effects along the path are scheduled with Later.Do at distance divided by sweep
 * speed, so each appears as the sweep reaches it, and every callback first checks that the
 * caster's object still exists. CutSweep owns the moving hitbox: a factory builds it, and it fires
 * its OverlapAttack every physics frame until it arrives, its second runs out or its owner is
 * gone.
 */
using System;
using System.Collections.Generic;
using EntityStates;
using R2API;
using RoR2;
using UnityEngine;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara.Components;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    /// <summary>
    /// Its duration shrinks with attack speed, and ordinary skills can't interrupt it until the cut
    /// has fired.
    /// </summary>
    public class MountainCut : BaseSkillState, IFormState
    {
        private float duration;
        private bool cut;

        public override void OnEnter()
        {
            base.OnEnter();

            // Attack speed counts half: a speed of 1 gives a divisor of 1, and a speed of 3 gives
            // 2, halving cutDuration. Below 1 the divisor is held at 1, so the state never lasts
            // longer than cutDuration.
            duration = MadaraStaticValues.cutDuration / Mathf.Max(1f, attackSpeedStat * 0.5f + 0.5f);

            PlayCrossfade("FullBody, Override", "SusCut", "Roll.playbackRate", duration, 0.05f);
            // Aim mode outlasts the state by 0.3 s.
            StartAimMode(duration + 0.3f);

            Modules.StormVoice.Say(gameObject, MadaraVoiceLines.Cut, 1f, true);
            Util.PlaySound(MadaraSounds.susanooRise, gameObject);

            if (MadaraAssets.eyeFlash)
            {
                Transform eyes = FindModelChild("EyePoint");

                if (eyes)
                {
                    EffectManager.SpawnEffect(MadaraAssets.eyeFlash, new EffectData
                    {
                        origin = eyes.position,
                        rotation = eyes.rotation
                    }, false);
                }
            }

            // WindUp's effects are sent with transmit set, so only the authority spawns them.
            if (isAuthority) WindUp();
        }

        /// <summary>
        /// True when the aim is more than about 15 degrees above horizontal or the body is off the
        /// ground. It is checked at wind-up for the pool and again at the cut, so the two can
        /// differ if the aim changes in between.
        /// </summary>
        bool Aloft()
        {
            return GetAimRay().direction.y > 0.26f
                || (characterMotor && !characterMotor.isGrounded);
        }

        // Anticipation decorations: the gold pool the blade will rise from,
        // and a burst beneath the feet.
        void WindUp()
        {
            Ray aim = GetAimRay();
            Vector3 facing = aim.direction; facing.y = 0f;
            // Flattened aim, falling back to the body's forward when aiming straight up or down.
            facing = facing.sqrMagnitude > .0001f ? facing.normalized : transform.forward;

            Vector3 spot = Targets.Ground(characterBody.footPosition + facing * 4f, 60f);

            if (MadaraAssets.cutCharge && !Aloft())
                EffectManager.SpawnEffect(MadaraAssets.cutCharge, new EffectData
                {
                    origin = spot,
                    rotation = Util.QuaternionSafeLookRotation(facing),
                    scale = 17f
                }, true);

            if (MadaraAssets.susanooBurst)
                EffectManager.SpawnEffect(MadaraAssets.susanooBurst, new EffectData
                {
                    origin = characterBody.footPosition,
                    scale = 4.5f
                }, true);

            // The rumble lasts exactly the wind-up, duration times cutShare, until the cut fires.
            ShakeEmitter.CreateSimpleShakeEmitter(spot,
                new Wave { amplitude = 0.2f, frequency = 28f, cycleOffset = 0f }, duration * MadaraStaticValues.cutShare, 90f, true);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Movement input is cut to a fifth for the whole state, on the authority only.
            if (characterMotor && isAuthority)
                characterMotor.moveDirection *= 0.2f;

            // The cut fires once, on the first fixed frame at or past the share point.
            if (!cut && fixedAge >= duration * MadaraStaticValues.cutShare)
            {
                cut = true;
                Util.PlaySound(MadaraSounds.cut, gameObject);
                if (isAuthority) Cut();
            }

            // Returns to the main state once the full duration has passed.
            if (isAuthority && fixedAge >= duration)
                outer.SetNextStateToMain();
        }

        // The upward cut streaking along the aim; where it meets the world an
        // eruption follows once the sweep has had time to get there.
        void SkyCut()
        {
            Ray aim = GetAimRay();
            Vector3 dir = aim.direction.normalized;

            Vector3 flat = dir; flat.y = 0f;
            flat = flat.sqrMagnitude > .0001f ? flat.normalized : transform.forward;
            // Turns the body to face the cut's horizontal direction.
            if (characterDirection) characterDirection.forward = flat;

            Vector3 from = characterBody.footPosition + Vector3.up * 3.978f;
            Vector3 start = from + dir * MadaraStaticValues.skyCutAhead;
            float travel = MadaraStaticValues.cutLength;

            // The raycast checks world geometry only, from the sweep's start point. The sweep
            // stops at terrain and otherwise runs the full cutLength. A hit closer than 1 unit is
            // lengthened to 1, so travel is never zero.
            bool struck = Physics.Raycast(start, dir, out RaycastHit hit, MadaraStaticValues.cutLength, LayerIndex.world.mask, QueryTriggerInteraction.Ignore);
            if (struck)
                travel = Mathf.Max(1f, hit.distance);

            Quaternion facing = FireScreen.Facing(dir, flat);

            // The sweep and the streak effect share travel and skyCutSpeed, so the visible streak
            // and the hitbox arrive together.
            CutSweep.Sky(gameObject, start, facing, travel, MadaraStaticValues.cutDamage * damageStat, RollCrit(), GetTeam());

            if (MadaraAssets.skyCut)
                EffectManager.SpawnEffect(MadaraAssets.skyCut, new EffectData
                {
                    origin = start,
                    rotation = facing,
                    scale = MadaraStaticValues.skyCutSize,
                    genericFloat = travel / MadaraStaticValues.skyCutSpeed,
                    start = start + dir * travel
                }, true);

            ShakeEmitter.CreateSimpleShakeEmitter(from,
                new Wave { amplitude = .5f, frequency = 20f, cycleOffset = 0f }, .6f, 80f, true);

            // Without terrain to meet, no eruption follows.
            if (!struck) return;

            Vector3 point = hit.point;
            // The callback captures the GameObject rather than this state, because the state may
            // have exited by then. The check skips the effects if the body has been destroyed.
            GameObject body = gameObject;
            // The delay equals the travel time: for example, 30 units at a speed of 60 fires 0.5 s
            // later.
            Later.Do(travel / MadaraStaticValues.skyCutSpeed, () =>
            {
                if (!body) return;

                if (MadaraAssets.cutEruption)
                    EffectManager.SpawnEffect(MadaraAssets.cutEruption, new EffectData
                    {
                        origin = point,
                        rotation = Util.QuaternionSafeLookRotation(flat),
                        scale = 8f
                    }, true);

                if (MadaraAssets.landDust)
                    EffectManager.SpawnEffect(MadaraAssets.landDust, new EffectData
                    {
                        origin = point,
                        scale = 6f
                    }, true);

                ShakeEmitter.CreateSimpleShakeEmitter(point,
                    new Wave { amplitude = .875f, frequency = 20f, cycleOffset = 0f }, .8f, 120f, true);
            });
        }

        /// <summary>
        /// Ground cut: the sweep starts at a ground point 3 units ahead and runs along the ground.
        /// The effects are laid at fixed distances and timed by cutSpeed to match it.
        /// </summary>
        void Cut()
        {
            // From the air, or aimed upward, the blade climbs instead.
            if (Aloft())
            {
                SkyCut();
                return;
            }

            Ray aim = GetAimRay();
            Vector3 forward = aim.direction; forward.y = 0f;
            forward = forward.sqrMagnitude > .0001f ? forward.normalized : transform.forward;
            if (characterDirection) characterDirection.forward = forward;

            // The ground point is fixed at cast time, and later effects are laid from it.
            Vector3 ahead = Targets.Ground(characterBody.footPosition + forward * 3f, 60f);

            CutSweep.Launch(gameObject, ahead, forward, MadaraStaticValues.cutDamage * damageStat, RollCrit(), GetTeam());

            Quaternion turn = Util.QuaternionSafeLookRotation(forward);

            if (MadaraAssets.susanooCut)
                EffectManager.SpawnEffect(MadaraAssets.susanooCut, new EffectData
                {
                    origin = Targets.Ground(ahead + forward * MadaraStaticValues.cutSlashAhead, 30f) + Vector3.up * 16.34f,
                    rotation = turn,
                    scale = 38f
                }, true);

            if (MadaraAssets.cutWave)
                EffectManager.SpawnEffect(MadaraAssets.cutWave, new EffectData
                {
                    origin = ahead,
                    rotation = turn,
                    scale = 22f,
                    genericFloat = 1f
                }, true);

            // The ground splits along the path of the sweep, in step with it.
            GameObject body = gameObject;
            // Lays split effects every 7 units from 0 up to cutLength. The last one, where another
            // step would overshoot, also raises dust. With a cutLength of 50 the points are 0, 7,
            // … 49, and 49 is the last.
            for (float along = 0f; along <= MadaraStaticValues.cutLength; along += 7f)
            {
                // Each point is computed now, when the cut fires, and only its effect is delayed.
                Vector3 point = Targets.Ground(ahead + forward * along, 30f);
                bool last = along + 7f > MadaraStaticValues.cutLength;
                Later.Do(along / MadaraStaticValues.cutSpeed, () =>
                {
                    if (!body) return;

                    if (MadaraAssets.groundSplit)
                        EffectManager.SpawnEffect(MadaraAssets.groundSplit, new EffectData
                        {
                            origin = point,
                            rotation = Util.QuaternionSafeLookRotation(forward),
                            scale = 3.8f
                        }, true);

                    if (last && MadaraAssets.landDust)
                        EffectManager.SpawnEffect(MadaraAssets.landDust, new EffectData
                        {
                            origin = point,
                            scale = 5f
                        }, true);
                });
            }

            // Eruptions start 8.4 units out, repeat every cutEruptionSpacing, and each follows
            // cutEruptionDelay after the sweep reaches it.
            for (float along = 8.4f; along <= MadaraStaticValues.cutLength; along += MadaraStaticValues.cutEruptionSpacing)
            {
                Vector3 point = Targets.Ground(ahead + forward * along, 30f);
                Later.Do(along / MadaraStaticValues.cutSpeed + MadaraStaticValues.cutEruptionDelay, () =>
                {
                    if (body && MadaraAssets.cutEruption)
                        EffectManager.SpawnEffect(MadaraAssets.cutEruption, new EffectData
                        {
                            origin = point,
                            rotation = Util.QuaternionSafeLookRotation(forward),
                            scale = 5.5f
                        }, true);
                });
            }

            // A single shake 30 units along the path, with a radius of 160.
            ShakeEmitter.CreateSimpleShakeEmitter(ahead + forward * 30f,
                new Wave { amplitude = .875f, frequency = 20f, cycleOffset = 0f }, 1.1f, 160f, true);
        }

        /// <summary>
        /// Before the cut fires, only interrupts of PrioritySkill or higher can break in. After it,
        /// any state can, so the recovery can be cancelled.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return cut ? InterruptPriority.Any : InterruptPriority.PrioritySkill;
        }
    }

    // A moving hitbox: either flies to a fixed end point, or follows the
    // ground for a second, firing its overlap attack every physics frame.
    public class CutSweep : MonoBehaviour
    {
        private OverlapAttack attack;
        private GameObject owner;
        private Vector3 direction;
        private float age;
        /// <summary>
        /// True for the two sweeps with a fixed end, which move straight to the end point at speed.
        /// False for Launch, which steps along the ground at cutSpeed and lasts one second.
        /// </summary>
        private bool flying;
        private Vector3 to;
        private float speed;

        /// <summary>
        /// Builds a flying sweep from the first point of the line straight to the last; points in
        /// between are ignored. A line with fewer than 2 points does nothing. With no modded damage
        /// types given, the susanoo type is added; otherwise only the given types are added.
        /// </summary>
        public static void Along(GameObject owner, List<Vector3> line, float damage,
            bool crit, TeamIndex team, float speed, float width, float height, DamageSource source,
            params DamageAPI.ModdedDamageType[] kinds)
        {
            if (line == null || line.Count < 2) return;
            Vector3 direction = (line[line.Count - 1] - line[0]).normalized;

            GameObject go = new GameObject("MadaraBladeSweep");
            go.transform.SetPositionAndRotation(line[0], Util.QuaternionSafeLookRotation(direction));

            GameObject hitbox = new GameObject("Hitbox");
            hitbox.transform.SetParent(go.transform, false);
            // The box is width by height, and 4 deep along the path.
            hitbox.transform.localScale = new Vector3(width, height, 4f);
            HitBox box = hitbox.AddComponent<HitBox>();
            HitBoxGroup group = go.AddComponent<HitBoxGroup>();
            group.groupName = "MadaraBladeSweep";
            group.hitBoxes = new[] { box };

            CutSweep sweep = go.AddComponent<CutSweep>();
            sweep.owner = owner;
            sweep.direction = direction;
            sweep.flying = true;
            sweep.to = line[line.Count - 1];
            sweep.speed = speed;

            sweep.attack = new OverlapAttack
            {
                attacker = owner,
                inflictor = owner,
                teamIndex = team,
                damage = damage,
                procCoefficient = 1f,
                hitEffectPrefab = MadaraAssets.hitEffect,
                forceVector = direction * 1400f + Vector3.up * 500f,
                pushAwayForce = 0f,
                hitBoxGroup = group,
                isCrit = crit,
                damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, source)
            };

            // A null or empty params array both fall back to the single default type.
            if (kinds == null || kinds.Length == 0)
            {
                DamageAPI.AddModdedDamageType(sweep.attack, MadaraDamage.susanoo);
                return;
            }
            for (int i = 0; i < kinds.Length; i++)
            {
                DamageAPI.AddModdedDamageType(sweep.attack, kinds[i]);
            }
        }

        // The sky cut: a sweep that flies from the start along the facing.
        public static void Sky(GameObject owner, Vector3 from, Quaternion facing, float travel,
            float damage, bool crit, TeamIndex team)
        {
            // The end point is travel units along the facing. The box is 8 deep, and its speed is
            // shared with the matching streak effect.
            Vector3 direction = facing * Vector3.forward;

            GameObject go = new GameObject("MadaraSkyCutSweep");
            go.transform.SetPositionAndRotation(from, facing);

            GameObject hitbox = new GameObject("Hitbox");
            hitbox.transform.SetParent(go.transform, false);
            hitbox.transform.localScale = new Vector3(MadaraStaticValues.skyCutWidth, MadaraStaticValues.skyCutHeight, 8f);
            HitBox box = hitbox.AddComponent<HitBox>();
            HitBoxGroup group = go.AddComponent<HitBoxGroup>();
            group.groupName = "MadaraSkyCutSweep";
            group.hitBoxes = new[] { box };

            CutSweep sweep = go.AddComponent<CutSweep>();
            sweep.owner = owner;
            sweep.direction = direction;
            sweep.flying = true;
            sweep.to = from + direction * travel;
            sweep.speed = MadaraStaticValues.skyCutSpeed;

            sweep.attack = new OverlapAttack
            {
                attacker = owner,
                inflictor = owner,
                teamIndex = team,
                damage = damage,
                procCoefficient = 1f,
                hitEffectPrefab = MadaraAssets.hitEffect,
                forceVector = direction * 2000f + Vector3.up * 800f,
                pushAwayForce = 0f,
                hitBoxGroup = group,
                isCrit = crit,
                damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Special)
            };
            DamageAPI.AddModdedDamageType(sweep.attack, MadaraDamage.mountainCut);
        }

        // The ground cut: a tall hitbox that runs along the ground.
        public static void Launch(GameObject owner, Vector3 start, Vector3 direction, float damage,
            bool crit, TeamIndex team)
        {
            GameObject go = new GameObject("MadaraCutSweep");
            go.transform.SetPositionAndRotation(start, Util.QuaternionSafeLookRotation(direction));

            GameObject hitbox = new GameObject("Hitbox");
            hitbox.transform.SetParent(go.transform, false);
            // Lifted 10 units, so the box's center sits above the ground point it starts from.
            hitbox.transform.localPosition = new Vector3(0f, 10f, 0f);
            hitbox.transform.localScale = new Vector3(MadaraStaticValues.cutWidth, MadaraStaticValues.cutHeight, 6f);
            HitBox box = hitbox.AddComponent<HitBox>();
            HitBoxGroup group = go.AddComponent<HitBoxGroup>();
            group.groupName = "MadaraCutSweep";
            group.hitBoxes = new[] { box };

            CutSweep sweep = go.AddComponent<CutSweep>();
            // flying is left false, so FixedUpdate steps this sweep with GroundPath for one
            // second.
            sweep.owner = owner;
            sweep.direction = direction;

            sweep.attack = new OverlapAttack
            {
                attacker = owner,
                inflictor = owner,
                teamIndex = team,
                damage = damage,
                procCoefficient = 1f,
                hitEffectPrefab = MadaraAssets.hitEffect,
                forceVector = direction * 2000f + Vector3.up * 1200f,
                pushAwayForce = 0f,
                hitBoxGroup = group,
                isCrit = crit,
                damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Special)
            };
            DamageAPI.AddModdedDamageType(sweep.attack, MadaraDamage.mountainCut);
        }

        private void FixedUpdate()
        {
            // Destroys the sweep once its owner is gone, so the blade stops with the caster.
            if (!owner)
            {
                Destroy(gameObject);
                return;
            }

            age += Time.fixedDeltaTime;

            // MoveTowards never overshoots, so a flying sweep lands exactly on its end point and
            // the end test below succeeds.
            if (flying)
                transform.position = Vector3.MoveTowards(transform.position, to, speed * Time.fixedDeltaTime);
            else
                transform.position = GroundPath.Step(transform.position, direction, MadaraStaticValues.cutSpeed * Time.fixedDeltaTime);

            // An exception while firing removes the sweep instead of repeating the error every
            // frame.
            try
            {
                attack.Fire(null);
            }
            catch (Exception e)
            {
                Log.Error("CutSweep: " + e);
                Destroy(gameObject);
                return;
            }

            // Flying sweeps end within 0.1 units of their end point, and ground sweeps end after
            // one second.
            if (flying ? (transform.position - to).sqrMagnitude < 0.01f : age >= 1f)
                Destroy(gameObject);
        }
    }
}
