/*
 * Runs the targeting step of a strike. On the authority it keeps a ground circle at the aimed
 * point every frame, adding an inner circle when there are enough dances, and FixedUpdate watches
 * input. Confirming or timing out hands the point and any locked enemy to TengaiShinsei, while
 * backing out returns a special stock and goes to main. AimedPoint prefers an enemy under the
 * crosshair, then the nearest scenery or enemy hit by a raycast, then a point at full range.
 * Bodies that are not player-controlled confirm at once.
 */
using EntityStates;
using MadaraMod.Survivors.Madara.Components;
using System.Collections.Generic;
using RoR2;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    // Tengai Shinsei targeting: the circle follows the crosshair and locks on
    // an enemy under it, so the strike can chase it. Pressing the special again
    // or the primary drops it; the utility or the secondary backs out.
    public class TengaiShinseiAim : BaseSkillState
    {
        private GameObject indicator;
        private GameObject innerIndicator;
        private Vector3 point;
        private float radius;
        private bool released;
        /// <summary>
        /// Set on every AimedPoint call, so the strike chases whichever enemy was last under the
        /// crosshair.
        /// </summary>
        private CharacterBody locked;

        // Raycast hits, sorted nearest first.
        private static readonly RaycastHit[] aimHits = new RaycastHit[32];
        /// <summary>
        /// Unity's non-allocating raycast does not return hits in order, so this comparer sorts
        /// them by distance. The shared buffer holds at most 32 hits.
        /// </summary>
        private class HitDistance : System.Collections.Generic.IComparer<RaycastHit>
        {
            public int Compare(RaycastHit a, RaycastHit b) { return a.distance.CompareTo(b.distance); }
            public static readonly HitDistance instance = new HitDistance();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // The circle grows with the dances built up, up to twice its size.
            int dances = Dance.Count(characterBody);
            // For example, with base 5, 1 per dance and a maximum of 10, six dances give min(11,
            // 10) = 10.
            radius = Mathf.Min(MadaraStaticValues.meteorRadius + MadaraStaticValues.meteorRadiusPerDance * dances, MadaraStaticValues.meteorMaxRadius);
            Util.PlaySound(MadaraSounds.meteorCast, gameObject);
            // Other copies only hear the sound; the circle and the aiming stay local to the
            // authority.
            if (!isAuthority) return;

            point = AimedPoint();
            if (characterBody && !characterBody.isPlayerControlled) { Drop(); return; }
            GameObject prefab = MadaraAssets.MeteorIndicator;
            if (prefab)
            {
                indicator = Object.Instantiate(prefab);
                indicator.transform.localScale = Vector3.one * radius;
                // With enough dances an inner circle is shown as well.
                if (dances >= MadaraStaticValues.meteorSecondAt)
                {
                    innerIndicator = Object.Instantiate(prefab);
                    innerIndicator.transform.localScale = Vector3.one * radius * 0.45f;
                }
            }
        }

        private Vector3 AimedPoint()
        {
            Ray ray = GetAimRay();
            HurtBox hurtbox = Targets.UnderCrosshair(gameObject, GetTeam(), ray, MadaraStaticValues.meteorAimRange, MadaraStaticValues.meteorLockAngle, true);
            locked = hurtbox ? hurtbox.healthComponent.body : null;
            if (locked) return Targets.Ground(locked.footPosition, 400f);

            // Otherwise the first thing the crosshair is on: scenery or an
            // enemy, passing through the caster and allies.
            int count = Physics.RaycastNonAlloc(ray, aimHits, MadaraStaticValues.meteorAimRange,
                LayerIndex.world.mask | LayerIndex.entityPrecise.mask, QueryTriggerInteraction.Ignore);
            // Only the filled part of the buffer is sorted, because stale hits from earlier casts
            // remain beyond count.
            System.Array.Sort(aimHits, 0, count, HitDistance.instance);
            TeamIndex team = GetTeam();
            for (int i = 0; i < count; i++)
            {
                HurtBox hb = aimHits[i].collider ? aimHits[i].collider.GetComponent<HurtBox>() : null;
                if (!hb) return aimHits[i].point;   // scenery
                CharacterBody body = hb.healthComponent ? hb.healthComponent.body : null;
                // The caster and same-team bodies are skipped, and the search moves on to the next
                // hit.
                if (body && body != characterBody && body.teamComponent && body.teamComponent.teamIndex != team)
                    return Targets.Ground(body.footPosition, 200f);
            }
            // When nothing usable was hit, the point at full range along the aim is used.
            return Targets.Ground(ray.GetPoint(MadaraStaticValues.meteorAimRange), 400f);
        }

        public override void Update()
        {
            base.Update();
            if (!isAuthority || !indicator) return;
            point = AimedPoint();
            indicator.transform.position = point;
            indicator.transform.up = Vector3.up;
            if (innerIndicator)
            {
                innerIndicator.transform.position = point + Vector3.up * 0.05f;
                innerIndicator.transform.up = Vector3.up;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (characterBody) characterBody.SetAimTimer(0.5f);
            if (!isAuthority || !inputBank) return;

            // This is set once the special is up, so the press that opened the aim cannot confirm
            // it; a fresh press is needed.
            if (!inputBank.skill4.down) released = true;
            // Because && binds first, the primary counts only after 0.1 s, and reaching
            // meteorAimMaxTime confirms automatically.
            if ((released && inputBank.skill4.justPressed) || inputBank.skill1.justPressed && fixedAge > 0.1f
                || fixedAge >= MadaraStaticValues.meteorAimMaxTime)
                Drop();
            else if (inputBank.skill3.justPressed || inputBank.skill2.justPressed && fixedAge > 0.1f)
            {
                // Backed out of: the stack comes back.
                if (skillLocator && skillLocator.special) skillLocator.special.AddOneStock();
                outer.SetNextStateToMain();
            }
        }

        private void Drop()
        {
            // The point and the lock come from the latest AimedPoint call, made each frame in
            // Update or once in OnEnter.
            outer.SetNextState(new TengaiShinsei
            {
                target = point,
                chased = locked ? locked.gameObject : null
            });
        }

        public override void OnExit()
        {
            if (indicator) Object.Destroy(indicator);
            if (innerIndicator) Object.Destroy(innerIndicator);
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority() { return InterruptPriority.Skill; }
    }
}
