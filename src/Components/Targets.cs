using System.Collections.Generic;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    /// <summary>
    /// Who a hit lands on and what it lands on: the shared search loops, and the
    /// first answer for where an attack is being aimed.
    /// </summary>
    internal static class Targets
    {
        /// <summary>
        /// Anything on a team that is not <paramref name="team"/>'s, alive, inside
        /// <paramref name="radius"/> of <paramref name="point"/>.
        /// </summary>
        public static bool EnemyNear(GameObject self, TeamIndex team, Vector3 point, float radius)
        {
            // The caster's own health is skipped below. With no caster, nothing is excluded.
            var own = self ? self.GetComponent<HealthComponent>() : null;

            // Triggers are included so that hurt boxes set up as triggers still count.
            foreach (var col in Physics.OverlapSphere(point, radius,
                     LayerIndex.entityPrecise.mask, QueryTriggerInteraction.Collide))
            {
                var hurt = col.GetComponent<HurtBox>();

                if (hurt && hurt.healthComponent && hurt.healthComponent.alive
                    && hurt.healthComponent != own
                    && FriendlyFireManager.ShouldDirectHitProceed(hurt.healthComponent, team))
                {
                    // Returns on the first qualifying hit box, without weighing distance.
                    return true;
                }
            }

            return false;
        }

        /// <summary>The enemy under <paramref name="aim"/>, or null.</summary>
        public static HurtBox UnderCrosshair(GameObject self, TeamIndex team, Ray aim,
                                             float range, float angle, bool sight = true)
        {
            // Sorted by angle, so the first result is the one closest to the aim line, not the
            // nearest in distance.
            var search = new BullseyeSearch
            {
                teamMaskFilter = TeamMask.GetEnemyTeams(team),
                filterByLoS = sight,
                searchOrigin = aim.origin,
                searchDirection = aim.direction,
                sortMode = BullseyeSearch.SortMode.Angle,
                maxDistanceFilter = range,
                maxAngleFilter = angle
            };
            search.RefreshCandidates();
            // The caster is removed so its own hit boxes never win.
            search.FilterOutGameObject(self);

            foreach (var hurt in search.GetResults())
            {
                // A health component without a body does not count as a target.
                if (hurt && hurt.healthComponent && hurt.healthComponent.alive
                    && hurt.healthComponent.body)
                {
                    return hurt;
                }
            }

            return null;
        }

        /// <summary>Every distinct enemy within <paramref name="radius"/>, nearest first.</summary>
        public static List<HurtBox> Near(TeamIndex team, Vector3 point, float radius,
                                         bool sight = false)
        {
            // A 180 degree angle filter accepts every direction, so the up vector only satisfies
            // the search and selects nothing.
            var search = new BullseyeSearch
            {
                teamMaskFilter = TeamMask.GetEnemyTeams(team),
                filterByLoS = sight,
                searchOrigin = point,
                searchDirection = Vector3.up,
                sortMode = BullseyeSearch.SortMode.Distance,
                maxDistanceFilter = radius,
                maxAngleFilter = 180f
            };
            search.RefreshCandidates();

            var found = new List<HurtBox>();
            // A body can have several hurt boxes. Only the first one seen, which is the nearest,
            // is kept for each health component.
            var seen = new HashSet<HealthComponent>();

            foreach (var hurt in search.GetResults())
            {
                if (hurt && hurt.healthComponent && hurt.healthComponent.alive
                    && seen.Add(hurt.healthComponent))
                {
                    found.Add(hurt);
                }
            }

            return found;
        }

        /// <summary>The nearest enemy within <paramref name="radius"/>, or null.</summary>
        public static HurtBox Nearest(TeamIndex team, Vector3 point, float radius)
        {
            // This uses the default of no line-of-sight check, so walls do not hide the nearest
            // enemy.
            var targets = Near(team, point, radius);
            return targets.Count > 0 ? targets[0] : null;
        }

        /// <summary>Where the aim ray ends, line of sight first and range later.</summary>
        public static Vector3 AimPoint(GameObject self, Ray aim, float range)
        {
            // World and entity colliders both stop the ray, and triggers are ignored.
            if (Util.CharacterRaycast(self, aim, out var hit, range,
                    LayerIndex.world.mask | LayerIndex.entityPrecise.mask,
                    QueryTriggerInteraction.Ignore))
            {
                return hit.point;
            }

            // On a miss, the point at full range along the ray.
            return aim.GetPoint(range);
        }

        /// <summary>The ground under <paramref name="point"/>, or the point itself if there is none near.</summary>
        public static Vector3 Ground(Vector3 point, float depth = 8f)
        {
            // The ray starts 1.5 above the point so a point already at or just under the surface
            // still finds it. With the default depth of 8, it reaches 8 below the point.
            if (Physics.Raycast(point + Vector3.up * 1.5f, Vector3.down, out var hit,
                    depth + 1.5f, LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
            {
                return hit.point;
            }

            return point;
        }

        /// <summary>
        /// A body with no team component is treated as being on the player team.
        /// </summary>
        public static TeamIndex TeamOf(CharacterBody body)
            => body && body.teamComponent ? body.teamComponent.teamIndex : TeamIndex.Player;
    }
}
