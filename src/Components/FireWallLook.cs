using UnityEngine;
using RoR2;

namespace MadaraMod.Survivors.Madara.Components
{
    // travels a spawned fire effect along the ground until its lifetime expires
    public class FireWallLook : MonoBehaviour
    {
        private float lifetime = 1f;

        private Vector3 direction;
        private float age;
        private bool ended;
        private uint seed;
        private float pace = 1f;
        private float phase;
        private float tall = 1f;
        private bool free;

        private void Start()
        {
            EffectComponent effect = GetComponent<EffectComponent>();
            if (effect && effect.effectData != null)
            {
                if (effect.effectData.genericFloat > 0f) { lifetime = effect.effectData.genericFloat; }
                // Seed 0 means unseeded: Surge never runs and the scale is left as spawned.
                seed = effect.effectData.genericUInt;
                free = effect.effectData.genericBool;   // a free wall keeps the vertical part of its aim
            }
            direction = transform.forward;
            // A grounded wall moves level. An aim with no usable direction falls back to world
            // forward.
            if (!free) { direction.y = 0f; }
            direction = direction.sqrMagnitude > 0.0001f ? direction.normalized : Vector3.forward;
            transform.rotation = Util.QuaternionSafeLookRotation(direction);

            if (seed > 0)
            {
                // a seeded wall burns uneven: its own pace, start phase and peak, and a breathing that differs per arc
                pace = 1f + 0.07f * Mathf.Sin(seed * 2.17f);
                phase = seed * 1.31f;
                tall = 0.9f + 0.3f * Mathf.Abs(Mathf.Sin(seed * 0.73f));
                Surge();
            }
        }

        private void Surge()
        {
            // ignites and breathes
            float rise = Mathf.Clamp01(age / 0.18f);
            // Breath stays between 0.66 and 1.34.
            float breath = 1f + 0.24f * Mathf.Sin(age * 8.5f + phase) + 0.1f * Mathf.Sin(age * 19f + phase * 2.3f);
            // Over the 0.5 seconds after lifetime, height eases down to 0.6 of its value rather
            // than to zero.
            float sink = age > lifetime ? Mathf.Clamp01(1f - (age - lifetime) / 0.5f) : 1f;   // dies back into the ground
            // At age 0, height is 0.35 × breath × tall. It never drops below 0.05.
            float height = Mathf.Max(0.05f, (0.35f + 0.65f * rise) * breath * tall * Mathf.Lerp(0.6f, 1f, sink));
            transform.localScale = new Vector3(1f, height, 1f);
        }

        private void Update()
        {
            if (seed > 0)
            {
                Surge();
            }
            if (ended)
            {
                // An unseeded wall stops ageing once ended, so nothing about it changes after
                // that.
                if (seed > 0) { age += Time.deltaTime; }   // still burning down after the wall has moved on
                return;
            }

            age += Time.deltaTime;
            // At pace 1 this matches FireWallSweep's 24 per second.
            transform.position = free
                ? transform.position + direction * (MadaraStaticValues.fireSpeed * pace * Time.deltaTime)
                : GroundPath.Step(transform.position, direction, MadaraStaticValues.fireSpeed * pace * Time.deltaTime);

            if (age < lifetime) { return; }

            // stop emitting and leave ground to hug so embers finish rising where the wall was
            ended = true;
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
            foreach (Light light in GetComponentsInChildren<Light>())
            {
                light.gameObject.AddComponent<LightFade>().duration = 0.6f;
            }
        }
    }
}
