/*
 * Flies a fireball effect in an arc from EffectData.start to EffectData.origin, taking
 * genericFloat seconds (0.6 when unset) at EffectData.scale. When it lands, it stops emitting and
 * turns its lights off but leaves the object in place.
 */
using UnityEngine;
using RoR2;

namespace MadaraMod.Survivors.Madara.Components
{
    public class FireballFlight : MonoBehaviour
    {
        private Vector3 from;
        private Vector3 to;
        private float arc;
        private float age;
        private float flightTime = 0.6f;
        private bool landed;

        private void Start()
        {
            EffectComponent effect = GetComponent<EffectComponent>();
            to = transform.position;
            from = to;
            float scale = 1f;
            if (effect && effect.effectData != null)
            {
                to = effect.effectData.origin;
                from = effect.effectData.start;
                if (effect.effectData.genericFloat > 0f) flightTime = effect.effectData.genericFloat;
                if (effect.effectData.scale > 0f) scale = effect.effectData.scale;
            }
            transform.localScale = Vector3.one * scale;
            // A higher arc for longer throws: 20 units of distance give 20*0.18+1 = 4.6, and the
            // height is capped at 12 from about 61 units on.
            arc = Mathf.Min(12f, Vector3.Distance(from, to) * 0.18f + 1f);
            transform.position = from;
        }

        private void Update()
        {
            if (landed) return;
            age += Time.deltaTime;
            float t = Mathf.Clamp01(age / flightTime);
            // 4t(1-t) is zero at both ends and reaches 1 at t = 0.5, so the fireball peaks exactly
            // arc units above the straight line at mid-flight.
            Vector3 position = Vector3.Lerp(from, to, t) + Vector3.up * (arc * 4f * t * (1f - t));
            // Aimed from the previous position to the new one before moving, so the fireball faces
            // its direction of travel.
            transform.rotation = Util.QuaternionSafeLookRotation(position - transform.position);
            transform.position = position;
            if (t < 1f) return;

            landed = true;
            // Core and Glow vanish at once, while every other system only stops emitting and lets
            // its existing particles finish.
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                if (ps.name == "Core" || ps.name == "Glow") ps.Clear();
                ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
            foreach (Light light in GetComponentsInChildren<Light>()) light.enabled = false;
        }
    }
}
