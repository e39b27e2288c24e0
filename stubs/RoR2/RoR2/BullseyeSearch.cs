// Stand-in for the game's BullseyeSearch: hurt boxes of chosen teams by distance, angle and line of sight.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RoR2
{
    public partial class BullseyeSearch
    {
        public Vector3 searchOrigin, searchDirection;
        public float minDistanceFilter, maxDistanceFilter = float.PositiveInfinity, maxAngleFilter = 180f;
        public TeamMask teamMaskFilter = TeamMask.all;
        public bool filterByLoS = true, filterByDistinctEntity;
        public QueryTriggerInteraction queryTriggerInteraction;
        public SortMode sortMode = SortMode.Distance;
        List<(HurtBox hb, float distance, float dot)> candidates = new List<(HurtBox, float, float)>();

        public enum SortMode { None, Distance, Angle, DistanceAndAngle }

        public virtual void RefreshCandidates()
        {
            candidates.Clear();
            float cos = Mathf.Cos(Mathf.Clamp(maxAngleFilter, 0f, 180f) * Mathf.Deg2Rad);
            var dir = searchDirection.normalized;
            if (CharacterBody.readOnlyInstancesList == null) return;
            foreach (var body in CharacterBody.readOnlyInstancesList)
            {
                if (!body || !body.healthComponent || !body.healthComponent.alive || !teamMaskFilter.HasTeam(TeamComponent.GetObjectTeam(body.gameObject))) continue;
                // Candidates come from each live body's hurt boxes here, while the game searches
                // its list of bullseye hurt boxes.
                foreach (var hb in Util.HurtBoxesOf(body))
                {
                    var to = (hb.collider ? hb.collider.bounds.center : hb.transform.position) - searchOrigin;
                    float dist = to.magnitude, dot = dist > 0f ? Vector3.Dot(dir, to / dist) : 1f;
                    if (dist < minDistanceFilter || dist > maxDistanceFilter || (maxAngleFilter < 180f && dot < cos)) continue;
                    if (filterByLoS && dist > 0f && Physics.Raycast(searchOrigin, to, dist, LayerIndex.world.mask, queryTriggerInteraction)) continue;
                    candidates.Add((hb, dist, dot));
                }
            }
            if (sortMode == SortMode.Distance) candidates.Sort((a, b) => a.distance.CompareTo(b.distance));
            else if (sortMode == SortMode.Angle) candidates.Sort((a, b) => b.dot.CompareTo(a.dot));
            else if (sortMode == SortMode.DistanceAndAngle) candidates.Sort((a, b) => (-a.dot * a.distance).CompareTo(-b.dot * b.distance));
        }

        public virtual void FilterOutGameObject(GameObject go)
            => candidates.RemoveAll(c => !c.hb || !c.hb.healthComponent || c.hb.healthComponent.gameObject == go);

        public virtual IEnumerable<HurtBox> GetResults()
        {
            var seen = new HashSet<HealthComponent>();
            return candidates.Where(c => c.hb && (!filterByDistinctEntity || seen.Add(c.hb.healthComponent))).Select(c => c.hb).ToList();
        }
    }
}
