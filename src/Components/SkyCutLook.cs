/*
 * Moves the effect in a straight line from where it spawned to a target over a flight time. Both
 * the target and the time can come from the effect data. When the flight ends it stops the
 * particles and gives each light a LightFade, and it does this only once.
 */
using RoR2;
using RoR2.Skills;
using System.Linq;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // The Sky cut flying from where it starts to where it's sent; at the end its particles
    // stop and its lights fade.
    public class SkyCutLook : MonoBehaviour
    {
        private Vector3 from, to;
        private float age;
        private float flight = 1f;
        private bool ended;

        private void Start()
        {
            from = transform.position;
            // straight ahead unless the effect says where it goes
            to = from + transform.forward * 140f;
            EffectComponent effect = GetComponent<EffectComponent>();
            if (effect && effect.effectData != null)
            {
                if (effect.effectData.genericFloat > 0) flight = effect.effectData.genericFloat;
                if (effect.effectData.start != Vector3.zero) to = effect.effectData.start;
            }
        }

        private void Update()
        {
            if (ended) return;
            age += Time.deltaTime;
            // The fraction is clamped, so a late frame still lands exactly on the target. With the
            // default flight of 1 second, 0.5 seconds in puts it halfway.
            transform.position = Vector3.Lerp(from, to, Mathf.Clamp01(age / flight));
            if (age < flight) return;
            ended = true;

            foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
            {
                // Particles simulated in local space are cleared at once. World-space ones only
                // stop emitting and let their live particles finish.
                bool local = particles.main.simulationSpace == ParticleSystemSimulationSpace.Local;
                particles.Stop(true, local ? ParticleSystemStopBehavior.StopEmittingAndClear : ParticleSystemStopBehavior.StopEmitting);
            }

            foreach (Light bulb in GetComponentsInChildren<Light>()) bulb.gameObject.AddComponent<LightFade>().duration = 0.3f;
        }
    }
}
