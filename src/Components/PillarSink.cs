using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // Goes into the ground rather than off the end of it: the pillar sinks
    // its own height and a little more, then is removed.
    public class PillarSink : MonoBehaviour
    {
        private const float sinkTime = 1.6f;

        private bool sinking;
        private float started;
        private Vector3 from;
        private float depth;

        public void Sink()
        {
            // Later calls are ignored, so the start point and depth come from the first call.
            if (sinking) return;
            sinking = true;
            started = Time.time;
            from = transform.position;

            Renderer stone = GetComponentInChildren<Renderer>();
            // The renderer's height plus 2 takes the top below ground. Without a renderer it sinks
            // 20.
            depth = stone ? stone.bounds.size.y + 2f : 20f;

            Util.PlaySound(MadaraSounds.pillar, gameObject);
            if (MadaraAssets.landDust)
                EffectManager.SpawnEffect(MadaraAssets.landDust,
                    new EffectData { origin = from + Vector3.up, scale = 4f }, false);
        }

        private void Update()
        {
            if (!sinking) return;
            float t = Mathf.Clamp01((Time.time - started) / sinkTime);
            // a shudder as it goes, easing off as it settles
            float shudder = Mathf.Sin(Time.time * 60f) * 0.12f * (1f - t);
            // The t² drop starts slow: a quarter of the depth at half time. The shudder shrinks to
            // zero as t reaches 1.
            transform.position = from + Vector3.down * depth * t * t + new Vector3(shudder, 0f, -shudder);
            // Removed once sinkTime has passed.
            if (t >= 1f) Destroy(gameObject);
        }
    }
}
