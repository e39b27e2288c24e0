/*
 * Base for the magatama throws: subclasses fill the protected fields, then call OnEnter here. At
 * duration times share, FixedUpdate plays the throw sound once. On the authority, Throw then picks
 * up to count target points, spawns a flight effect from a muzzle beside the body to each, and
 * schedules Burst to fire a blast there after the travel time. The state returns to main when the
 * duration ends.
 */
using EntityStates;
using R2API;
using System;
using System.Collections.Generic;
using MadaraMod.Forms;
using MadaraMod.Modules;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    public abstract class MagatamaThrow : BaseSkillState, IFormState
    {
        /// <summary>
        /// duration, share, count, damage, radius and size have no defaults here. They must be set
        /// before base.OnEnter, which uses duration for aim mode.
        /// </summary>
        protected float duration;
        protected float share;
        protected DamageSource source = DamageSource.Special;
        protected int count;
        protected float damage;
        protected float radius;
        protected float size;

        private bool thrown;

        public override void OnEnter()
        {
            base.OnEnter();
            StartAimMode(duration + 0.3f);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!thrown && fixedAge >= duration * share)
            {
                thrown = true;
                Util.PlaySound(MadaraSounds.magatama, gameObject);
                if (isAuthority) Throw();
            }
            if (isAuthority && fixedAge >= duration) outer.SetNextStateToMain();
        }

        private void Throw()
        {
            Ray aim = GetAimRay();

            List<Vector3> targets = new List<Vector3>();
            // A target under the crosshair, if there is one, comes first and counts toward count.
            HurtBox lead = Targets.UnderCrosshair(gameObject, GetTeam(), aim, 80f, 15f, true);
            if (lead && lead.healthComponent) targets.Add(lead.healthComponent.body.corePosition);

            BullseyeSearch search = new BullseyeSearch
            {
                teamMaskFilter = TeamMask.GetEnemyTeams(GetTeam()),
                filterByLoS = true,
                searchOrigin = aim.origin,
                searchDirection = aim.direction,
                maxDistanceFilter = 70f,
                maxAngleFilter = 60f,
                sortMode = BullseyeSearch.SortMode.Angle
            };
            search.RefreshCandidates();
            search.FilterOutGameObject(gameObject);
            // Results are sorted by angle from the aim, so the remaining slots go to the enemies
            // nearest the crosshair direction. The lead is skipped so it is not added twice.
            foreach (HurtBox candidate in search.GetResults())
            {
                if (targets.Count >= count) break;
                if (!candidate || !candidate.healthComponent) continue;
                if (lead && candidate.healthComponent == lead.healthComponent) continue;
                targets.Add(candidate.healthComponent.body.corePosition);
            }

            Vector3 aimPoint = Targets.AimPoint(gameObject, aim, 70f);
            // Unfilled slots become random points within 0.6 radius of where the aim ray lands, so
            // a lack of enemies still leaves count points to strike.
            while (targets.Count < count)
                targets.Add(aimPoint + UnityEngine.Random.insideUnitSphere * radius * 0.6f);

            Vector3 horizontal = aim.direction;
            horizontal.y = 0f;
            horizontal = horizontal.sqrMagnitude > 0.0001f ? horizontal.normalized : transform.forward;
            Vector3 side = Vector3.Cross(Vector3.up, horizontal);

            float blastDamage = damage * damageStat;
            // One crit roll and one damage value serve every blast in the throw.
            bool crit = RollCrit();
            GameObject self = gameObject;
            TeamIndex team = GetTeam();

            // Muzzles sit 5 units above the feet in the perfect form and 2.6 units otherwise.
            float height = MadaraSusanoo.IsPerfect(characterBody) ? 2f * 2.5f : 0.8f * 3.25f;
            DamageSource blastSource = source;
            for (int i = 0; i < targets.Count; i++)
            {
                // Spreads the muzzles evenly from -1 to 1 along the side axis. With count 3 the
                // offsets are -1, 0 and 1, so the muzzles stand 1.8 units apart; a single magatama
                // stays centred.
                float offset = count == 1 ? 0f : (i / (count - 1f) - 0.5f) * 2f;
                Vector3 muzzle = characterBody.footPosition + Vector3.up * height
                    + side * offset * 1.8f - horizontal * 0.6f;
                Vector3 point = targets[i];
                // Travel time is distance over magatamaSpeed, with a floor of 0.15 seconds. The
                // flight effect gets the same value in genericFloat.
                float travel = Mathf.Max(0.15f, Vector3.Distance(muzzle, point) / MadaraStaticValues.magatamaSpeed);
                if (MadaraAssets.magatamaFlight)
                {
                    EffectManager.SpawnEffect(MadaraAssets.magatamaFlight, new EffectData
                    {
                        origin = point,
                        start = muzzle,
                        genericFloat = travel,
                        scale = size
                    }, true);
                }
                // Burst receives every value as an argument, so it needs nothing from this state
                // once the delay ends.
                Later.Do(travel, () => Burst(self, team, point, radius, blastDamage, crit, blastSource));
            }
        }

        private static void Burst(GameObject self, TeamIndex team, Vector3 point, float radius, float damage, bool crit, DamageSource source)
        {
            // The blast is dropped if the thrower no longer exists.
            if (!self) return;
            BlastAttack blast = new BlastAttack
            {
                attacker = self,
                inflictor = self,
                teamIndex = team,
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                position = point,
                radius = radius,
                falloffModel = BlastAttack.FalloffModel.None,
                baseDamage = damage,
                baseForce = 600f,
                crit = crit,
                damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, source),
                procCoefficient = 1f
            };
            DamageAPI.AddModdedDamageType(blast, MadaraDamage.magatama);
            blast.Fire();
            if (MadaraAssets.magatamaBlast)
            {
                EffectManager.SpawnEffect(MadaraAssets.magatamaBlast, new EffectData
                {
                    origin = point,
                    scale = radius
                }, true);
            }
        }

        /// <summary>
        /// Interrupting before the throw needs PrioritySkill or higher.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority() => thrown ? InterruptPriority.Any : InterruptPriority.PrioritySkill;
    }
}
