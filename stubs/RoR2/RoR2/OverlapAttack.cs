// Stand-in for the game's OverlapAttack: hit boxes against hurt boxes, each health hit once per attack.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public partial class OverlapAttack
    {
        public GameObject attacker, inflictor, hitEffectPrefab;
        public TeamIndex teamIndex;
        public AttackerFiltering attackerFiltering = AttackerFiltering.NeverHitSelf;
        public Vector3 forceVector;
        public float pushAwayForce, damage = 1f, procCoefficient = 1f;
        public bool isCrit;
        public HitBoxGroup hitBoxGroup;
        public NetworkSoundEventIndex impactSound = NetworkSoundEventIndex.Invalid;
        public DamageTypeCombo damageType;
        public int maximumOverlapTargets = 100;
        public List<int> moddedDamageTypes = new List<int>();
        public readonly List<HealthComponent> ignoredHealthComponentList = new List<HealthComponent>();

        public virtual bool Fire(List<HurtBox> hitResults = null)
        {
            if (!hitBoxGroup || hitBoxGroup.hitBoxes == null) return false;
            var found = new List<(HealthComponent hc, HurtBox hb, Vector3 at)>();
            void Consider(HealthComponent hc, HurtBox hb, Vector3 at)
            {
                if (!hc || !hc.alive || ignoredHealthComponentList.Contains(hc) || found.Exists(f => f.hc == hc)) return;
                bool self = attacker && hc.gameObject == attacker;
                if (self ? attackerFiltering != AttackerFiltering.AlwaysHit && attackerFiltering != AttackerFiltering.AlwaysHitSelf
                         : !FriendlyFireManager.ShouldDirectHitProceed(hc, teamIndex)) return;
                found.Add((hc, hb, at));
            }
            foreach (var box in hitBoxGroup.hitBoxes)
            {
                if (!box || !box.gameObject.activeInHierarchy) continue;
                var t = box.transform;
                var scale = t.lossyScale;
                foreach (var col in Physics.OverlapBox(t.position, scale * 0.5f, t.rotation, LayerIndex.entityPrecise.mask, QueryTriggerInteraction.Collide))
                {
                    var hb = col.GetComponent<HurtBox>();
                    Consider(Util.HealthOf(hb), hb, col.bounds.center);
                }
                // Bodies without hurt boxes are also hit here, by testing their core position plus
                // radius against the unit box; the game's OverlapAttack only finds hurt boxes.
                foreach (var b in Util.BodiesWithoutHurtBoxes())
                {
                    var l = t.InverseTransformPoint(b.corePosition);
                    if (Mathf.Abs(l.x) <= 0.5f + b.radius / Mathf.Max(0.01f, Mathf.Abs(scale.x)) && Mathf.Abs(l.y) <= 0.5f + b.radius / Mathf.Max(0.01f, Mathf.Abs(scale.y))
                        && Mathf.Abs(l.z) <= 0.5f + b.radius / Mathf.Max(0.01f, Mathf.Abs(scale.z))) Consider(b.healthComponent, null, b.corePosition);
                }
            }
            int n = 0;
            var from = attacker ? attacker.transform.position : hitBoxGroup.transform.position;
            foreach (var (hc, hb, at) in found)
            {
                if (n >= maximumOverlapTargets) break;
                n++;
                ignoredHealthComponentList.Add(hc);
                var push = at - from;
                push.y = 0f;
                hc.TakeDamage(new DamageInfo
                {
                    attacker = attacker, inflictor = inflictor, damage = damage, crit = isCrit, position = at,
                    force = forceVector + pushAwayForce * push.normalized, procCoefficient = procCoefficient,
                    damageType = damageType, moddedDamageTypes = new List<int>(moddedDamageTypes),
                });
                hitResults?.Add(hb);
                if (hitEffectPrefab) EffectManager.SimpleImpactEffect(hitEffectPrefab, at, -push.normalized, true);
                if (impactSound != NetworkSoundEventIndex.Invalid) EffectManager.SimpleSoundEffect(impactSound, at, true);
            }
            return n > 0;
        }
    }
}
