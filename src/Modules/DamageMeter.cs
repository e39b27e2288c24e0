/*
 * Holds two listeners on the server's damage event. DamageMeter sums damageDealt per tag string
 * for attackers the caller's predicate accepts; when the run is destroyed it logs one sorted line
 * and resets. Its tag and bodyNote hooks are optional and set by the caller. HitStop briefly
 * pauses the victim's Animator on hits from accepted attackers. It uses a small component on the
 * animator that restores the animator's speed once the hold runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RoR2;
using UnityEngine;

namespace MadaraMod.Modules
{
    // Tallies the damage the tracked bodies deal, per tag, and logs the breakdown when the run ends.
    public static class DamageMeter
    {
        /// <summary>
        /// Names the bucket a hit falls in; a null hook or a null result counts the hit as "other".
        /// </summary>
        public static Func<DamageInfo, string> tag;
        public static Func<CharacterBody, string> bodyNote;

        private static readonly Dictionary<string, float> totals = new Dictionary<string, float>();
        private static string label;
        /// <summary>
        /// Taken from the most recent counted hit, so the report shows the attacker's state at its
        /// last hit.
        /// </summary>
        private static string note = "";
        private static Func<CharacterBody, bool> tracked;

        /// <summary>
        /// Each call adds another subscription, so calling twice counts every hit twice.
        /// </summary>
        public static void Init(string name, Func<CharacterBody, bool> isTracked)
        {
            label = name;
            tracked = isTracked;
            GlobalEventManager.onServerDamageDealt += Count;
            Run.onRunDestroyGlobal += run => { if (totals.Count > 0) Log.Info(Report()); };
        }

        private static void Count(DamageReport report)
        {
            if (report == null || !report.attackerBody || !tracked(report.attackerBody)) return;
            string key = tag?.Invoke(report.damageInfo) ?? "other";
            // A missing key leaves sum at 0, so the first hit in a bucket creates its entry.
            totals.TryGetValue(key, out float sum);
            totals[key] = sum + report.damageDealt;
            note = bodyNote?.Invoke(report.attackerBody) ?? "";
        }

        // "Madara, dance 3, Susanoo: 1234 damage (Tengai Shinsei 800 65%, other 434 35%)"; the tally starts over.
        private static string Report()
        {
            float all = totals.Values.Sum();
            // Buckets are listed largest first, and each percentage divides by at least 1, so a
            // zero total shows 0% instead of dividing by zero; with 300 and 100, the total is 400
            // and they show 75% and 25%.
            string parts = string.Join(", ", totals.OrderByDescending(p => p.Value)
                .Select(p => p.Key + " " + Mathf.RoundToInt(p.Value) + " " + Mathf.RoundToInt(100f * p.Value / Mathf.Max(all, 1f)) + "%"));
            string line = label + note + ": " + Mathf.RoundToInt(all) + " damage (" + parts + ")";
            // Clearing here means each tally is reported once, and the next run starts from zero.
            totals.Clear();
            note = "";
            return line;
        }
    }

    // Hits dealt by the owners briefly freeze the victim's animation.
    public static class HitStop
    {
        public const float duration = 0.06f;

        private static Func<CharacterBody, bool> owner;

        public static void Init(Func<CharacterBody, bool> isOwner)
        {
            owner = isOwner;
            GlobalEventManager.onServerDamageDealt += OnDamageDealt;
        }

        private static void OnDamageDealt(DamageReport report)
        {
            // Damage over time ticks are no hits.
            if (report == null || report.dotType != DotController.DotIndex.None || !report.attackerBody || !report.victimBody || !owner(report.attackerBody)) return;
            Transform model = report.victimBody.modelLocator ? report.victimBody.modelLocator.modelTransform : null;
            Animator animator = model ? model.GetComponent<Animator>() : null;
            if (!animator) return;
            // One Frozen per animator object is reused, so repeated hits extend one hold instead
            // of stacking components.
            Frozen frozen = animator.GetComponent<Frozen>();
            if (!frozen) frozen = animator.gameObject.AddComponent<Frozen>();
            frozen.Hold(animator, duration);
        }

        private class Frozen : MonoBehaviour
        {
            private Animator animator;
            private float speed = 1f, left;

            public void Hold(Animator target, float seconds)
            {
                // Only a fresh hold records the speed; during a hold the animator already reads 0,
                // which would otherwise be the value restored.
                if (left <= 0f) speed = target.speed;
                animator = target;
                animator.speed = 0f;
                // A new hit never shortens a hold: with 0.02 s left, a new hit sets it back to
                // 0.06 s.
                left = Mathf.Max(left, seconds);
            }

            private void Update()
            {
                if (left <= 0f) return;
                left -= Time.deltaTime;
                // If the animator was destroyed during the hold, nothing is restored.
                if (left <= 0f && animator) animator.speed = speed;
            }
        }
    }
}
