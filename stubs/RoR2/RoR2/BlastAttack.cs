// Stand-in for the game's BlastAttack: a sphere of damage hitting each enemy health once, with falloff and force.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public partial class BlastAttack
    {
        public GameObject attacker, inflictor;
        public TeamIndex teamIndex;
        public AttackerFiltering attackerFiltering;
        public Vector3 position, bonusForce;
        public float radius, baseDamage, baseForce, procCoefficient = 1f;
        public bool crit;
        public DamageTypeCombo damageType;
        public FalloffModel falloffModel = FalloffModel.Linear;
        public LoSType losType;
        public EffectIndex impactEffect = EffectIndex.Invalid;
        public List<int> moddedDamageTypes = new List<int>();

        public enum FalloffModel { None, Linear, SweetSpot }
        public enum LoSType { None, NearestHit }
        public struct HitPoint { public Vector3 hitPosition, hitNormal; public float distanceSqr; }
        /// <summary>
        /// Fire always returns an empty Result here; the game's Result holds the hit count and the
        /// hit points.
        /// </summary>
        public struct Result { }

        public virtual Result Fire()
        {
            var best = new Dictionary<HealthComponent, HitPoint>();
            foreach (var col in Physics.OverlapSphere(position, radius, LayerIndex.entityPrecise.mask, QueryTriggerInteraction.Collide))
            {
                var hb = col.GetComponent<HurtBox>();
                var hc = Util.HealthOf(hb);
                if (!hc) continue;
                var p = col.ClosestPoint(position);
                float d = (p - position).sqrMagnitude;
                if (!best.TryGetValue(hc, out var old) || d < old.distanceSqr) best[hc] = new HitPoint { hitPosition = p, hitNormal = (p - position).normalized, distanceSqr = d };
            }
            // Bodies without hurt boxes are also hit here, measured from their core; the game hits
            // only hurt boxes.
            foreach (var b in Util.BodiesWithoutHurtBoxes())
            {
                float d = Mathf.Max(0f, Vector3.Distance(b.corePosition, position) - b.radius);
                if (d <= radius && !best.ContainsKey(b.healthComponent)) best[b.healthComponent] = new HitPoint { hitPosition = b.corePosition, hitNormal = (b.corePosition - position).normalized, distanceSqr = d * d };
            }
            var hits = new List<KeyValuePair<HealthComponent, HitPoint>>();
            foreach (var kv in best)
            {
                var hc = kv.Key;
                bool self = attacker && hc.gameObject == attacker;
                if (!hc.alive || (self ? attackerFiltering != AttackerFiltering.AlwaysHit && attackerFiltering != AttackerFiltering.AlwaysHitSelf
                                       : !FriendlyFireManager.ShouldSplashHitProceed(hc, teamIndex))) continue;
                var to = kv.Value.hitPosition - position;
                if (losType == LoSType.NearestHit && to.sqrMagnitude > 0.0001f && Physics.Raycast(position, to, to.magnitude, LayerIndex.world.mask, QueryTriggerInteraction.Ignore)) continue;
                hits.Add(kv);
            }
            hits.Sort((a, b) => a.Value.distanceSqr.CompareTo(b.Value.distanceSqr));
            for (int i = 0; i < hits.Count; i++)
            {
                var hc = hits[i].Key; var hp = hits[i].Value;
                float dist = Mathf.Sqrt(hp.distanceSqr);
                float f = falloffModel == FalloffModel.Linear ? 1f - Mathf.Clamp01(dist / radius)
                        : falloffModel == FalloffModel.SweetSpot ? (dist > radius * 0.5f ? 0.25f : 1f) : 1f;
                // Only damage is dealt here; the game also fires its global on-hit events after
                // each hit.
                hc.TakeDamage(new DamageInfo
                {
                    attacker = attacker, inflictor = inflictor, damage = baseDamage * f, crit = crit, position = hp.hitPosition,
                    force = (bonusForce + baseForce * hp.hitNormal) * f, procCoefficient = procCoefficient,
                    damageType = damageType, moddedDamageTypes = new List<int>(moddedDamageTypes),
                });
                if (impactEffect != EffectIndex.Invalid)
                    EffectManager.SpawnEffect(impactEffect, new EffectData { origin = hp.hitPosition, rotation = Util.QuaternionSafeLookRotation(hp.hitNormal) }, true);
            }
            return new Result();
        }
    }
}
