/*
 * Spins a piece one full turn about its local up axis after a delay, eases it with smoothstep,
 * then snaps it back to its rest rotation and disables itself.
 */
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    //one of his pieces of Susanoo spinning into place, started to order
    public class PieceSpin : MonoBehaviour
    {
        private float delay;
        private float age;
        private Quaternion rest;
        private bool started;
        private float time = 0.5f;

        public void Begin(float delay, float time)
        {
            // rest is captured only on the first Begin, so a restart mid-spin does not keep the
            // turned pose
            if (!started) rest = transform.localRotation;
            started = true;
            this.delay = delay;
            this.time = Mathf.Max(0.05f, time);
            age = 0f;
            enabled = true;
        }

        private void Update()
        {
            if (!started) return;
            age += Time.deltaTime;
            var t = Mathf.Clamp01((age - delay) / time);
            // smoothstep: at t=0.5 the piece is half way round, 180 degrees
            var eased = t * t * (3f - 2f * t);
            transform.localRotation = Quaternion.AngleAxis(360f * eased, Vector3.up) * rest;
            if (t >= 1f)
            {
                transform.localRotation = rest;
                enabled = false;
            }
        }
    }
}
