using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    /// <summary>
    /// Keeps an authored loop for <see cref="duration"/> (or the effect data's
    /// generic float, when one is given), then lets it go: the particles stop
    /// emitting without cutting, and the lights are handed to <see cref="LightFade"/>.
    /// </summary>
    public class LoopFor : MonoBehaviour
    {
        public float duration = 1f;

        private float age;
        private bool stopped;

        private void Start()
        {
            var effect = GetComponent<EffectComponent>();

            // Only a positive generic float overrides the duration. Zero keeps the default.
            if (effect && effect.effectData != null && effect.effectData.genericFloat > 0f)
            {
                duration = effect.effectData.genericFloat;
            }
        }

        private void Update()
        {
            age += Time.deltaTime;

            // The flag makes Update stop the loop once, and not at all if Stop was already called
            // from outside.
            if (!stopped && age >= duration)
            {
                Stop();
            }
        }

        public void Stop()
        {
            stopped = true;

            foreach (var ps in GetComponentsInChildren<ParticleSystem>())
            {
                // With children included, emission stops while live particles play out their
                // lifetimes.
                ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }

            foreach (var light in GetComponentsInChildren<Light>())
            {
                // Each light's current intensity becomes the start of a half-second fade.
                var fade = light.gameObject.AddComponent<LightFade>();
                fade.duration = 0.5f;
            }
        }
    }
}
