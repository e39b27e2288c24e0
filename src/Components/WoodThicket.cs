using System.Linq;
using System.Runtime.CompilerServices;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // thicket for the wooden cathedral - grows up out of the ground, stands, gets crushed back down at the end
    public class WoodThicket : MonoBehaviour
    {
        public float growTime = 0.22f;
        public float sinkTime = 0.45f;
        private float stand = 0.8f;
        private float scale = 1f;
        private float age;
        private Vector3 start;

        private void Start()
        {
            EffectComponent e = GetComponent<EffectComponent>();
            if (e && e.effectData != null)
            {
                if (e.effectData.genericFloat > 0f) stand = e.effectData.genericFloat;
                if (e.effectData.scale > 0f) scale = e.effectData.scale;
            }
            start = transform.position;
            DestroyOnTimer timer = GetComponent<DestroyOnTimer>();
            // Lifetime covers grow, stand and sink plus 0.2 s margin, which at defaults is 0.22 +
            // 0.8 + 0.45 + 0.2 = 1.67 s.
            if (timer) timer.duration = growTime + stand + sinkTime + 0.2f;
            // Applied here so the first frame starts from the ungrown state, not full size.
            Apply();
        }

        private void Update()
        {
            age += Time.deltaTime;
            Apply();
        }

        private void Apply()
        {
            float size = MadaraStaticValues.modelScale * scale;
            float up = Mathf.Clamp01(age / growTime);
            // Cubic ease-out, so at up = 0.5 rise is already 0.875.
            float rise = up < 1f ? 1f - (1f - up) * (1f - up) * (1f - up) : 1f;
            float down = Mathf.Clamp01((age - growTime - stand) / sinkTime);
            // Height overshoots by up to 8% midway through growing and shrinks to 40% as it sinks.
            // The 0.02 floor keeps the scale non-zero at age 0.
            float tall = Mathf.Max(0.02f, rise * (1f + 0.08f * Mathf.Sin(up * Mathf.PI)) * (1f - down * 0.6f));
            transform.localScale = new Vector3(size * (0.6f + 0.4f * rise), size * tall, size * (0.75f + 0.25f * rise));
            // The drop is quadratic, reaching 6.5 * size below the start when sinking ends.
            transform.position = start - Vector3.up * (down * down * 6.5f * size);
        }
    }
}
