/*
 * Voices the body in two ways: the static Call plays a requested line set or falls back to an
 * attack cry, using per-set times kept on the body's component, and Update watches the
 * HealthComponent each frame for death and heavy hits.
 */
using System;
using System.Collections.Generic;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    //a set of lines is said the first time it is called, and after that only once the gap has
    //passed and at a chance - otherwise an attack cry, at a chance. some calls say it always
    public class MadaraVoice : MonoBehaviour
    {
        private const float callChance = 0.34f;
        private const float callGap = 8f;
        private const float cryChance = 0.5f;
        private const float heavyHit = 0.15f;
        private const float hurtCooldown = 4f;

        private HealthComponent health;
        /// <summary>
        /// keyed by the array reference itself, so two arrays holding the same lines count as
        /// separate sets
        /// </summary>
        private readonly Dictionary<string[], float> called = new Dictionary<string[], float>();
        private bool wasAlive = true;
        /// <summary>
        /// starts far in the past so the first heavy hit is never held back by the cooldown
        /// </summary>
        private float lastHurt = -99f;
        private float lastHealth;

        public static void Call(GameObject him, string[] lines, bool always = false)
        {
            var voice = him ? him.GetComponent<MadaraVoice>() : null;
            var fresh = voice && !voice.called.ContainsKey(lines);
            var since = voice && voice.called.TryGetValue(lines, out var at) ? Time.time - at : float.MaxValue;
            // && binds tighter than ||, so the gap and the chance only count together, e.g. 10 s
            // after the last call the set plays on a roll under 0.34; with no component on the
            // body the set always plays
            if (always || !voice || fresh || since >= callGap && UnityEngine.Random.value < callChance)
            {
                if (voice) voice.called[lines] = Time.time;
                Modules.StormVoice.Say(him, lines);
            }
            else Modules.StormVoice.Say(him, MadaraVoiceLines.Attack, cryChance, false);
        }

        private void Start()
        {
            health = GetComponent<HealthComponent>();
            if (health) lastHealth = health.combinedHealth;
        }

        private void Update()
        {
            if (!health || !wasAlive) return;
            if (!health.alive)
            {
                wasAlive = false;
                Modules.StormVoice.Say(gameObject, MadaraVoiceLines.Death);
                return;
            }
            var now = Time.time;
            var current = health.combinedHealth;
            // a drop of at least 15% of full combined health since the last frame counts, e.g. 150
            // of 1000
            if (lastHealth - current >= heavyHit * health.fullCombinedHealth && now - lastHurt > hurtCooldown)
            {
                lastHurt = now;
                Modules.StormVoice.Say(gameObject, MadaraVoiceLines.Hurt, 1f, false);
            }
            lastHealth = current;
        }
    }
}
