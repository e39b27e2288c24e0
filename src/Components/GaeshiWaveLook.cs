using UnityEngine;
using RoR2;

namespace MadaraMod.Survivors.Madara.Components
{
    // moves the wave effect toward the point carried in its effect data, easing out on the way
    public class GaeshiWaveLook : MonoBehaviour
    {
        /// <summary>
        /// Seconds to reach the end point, overridden by a positive genericFloat.
        /// </summary>
        private float travel = 0.3f;

        private Vector3 from;
        private Vector3 to;
        private float age;

        private void Start()
        {
            EffectComponent effect = GetComponent<EffectComponent>();
            from = transform.position;
            to = from + transform.forward * 10f;
            if (effect && effect.effectData != null)
            {
                // A zero start counts as unset, leaving the default 10 ahead.
                if (effect.effectData.start != Vector3.zero) { to = effect.effectData.start; }
                if (effect.effectData.genericFloat > 0f) { travel = effect.effectData.genericFloat; }
            }
        }

        private void Update()
        {
            age += Time.deltaTime;
            float t = Mathf.Clamp01(age / travel);
            // Ease-out: halfway through the time, the wave is three quarters of the way there.
            Vector3 spot = Vector3.Lerp(from, to, 1f - (1f - t) * (1f - t));

            // the wave never goes below the ground under it
            spot.y = Mathf.Max(spot.y, GroundPath.GroundY(spot));
            transform.position = spot;
        }
    }
}
