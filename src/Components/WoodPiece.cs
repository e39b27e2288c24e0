using System;
using System.Runtime.CompilerServices;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // wood piece - plays one of its takes, holds, gets crushed back down into the ground.
    // EffectData carries the take index (genericUInt), the animation speed (genericFloat) and the scale
    public class WoodPiece : MonoBehaviour
    {
        public string[] takes = Array.Empty<string>();
        public float stand = 1.1f;
        public float sinkTime = 0.4f;
        public float sinkDepth = 7f;
        private float speed = 1f;
        private float age;
        private Vector3 start, size;

        private void Start()
        {
            EffectComponent e = GetComponent<EffectComponent>();
            int take = 0;
            float scale = 1f;
            if (e && e.effectData != null)
            {
                // A value above int.MaxValue turns negative here and, like any index outside
                // takes, plays no take.
                take = (int)e.effectData.genericUInt;
                if (e.effectData.genericFloat > 0f) speed = e.effectData.genericFloat;
                if (e.effectData.scale > 0f) scale = e.effectData.scale;
            }
            size = Vector3.one * (MadaraStaticValues.modelScale * scale);
            transform.localScale = size;
            start = transform.position;
            Animator a = GetComponent<Animator>();
            if (a && take >= 0 && take < takes.Length)
            {
                a.speed = speed;
                a.Play(takes[take], 0, 0f);
                // Evaluating at zero time applies the take's first pose now, so the first rendered
                // frame does not show the default pose.
                a.Update(0f);
            }
            DestroyOnTimer timer = GetComponent<DestroyOnTimer>();
            // Lifetime is the hold shortened by speed, plus the sink, plus 0.2 s margin. With
            // stand 1.1, speed 2 and sinkTime 0.4 that is 0.55 + 0.4 + 0.2 = 1.15 s.
            if (timer) timer.duration = stand / speed + sinkTime + 0.2f;
        }

        private void Update()
        {
            age += Time.deltaTime;
            // Sinking starts after stand / speed seconds, and t runs 0..1 over sinkTime.
            float t = Mathf.Clamp01((age - stand / speed) / sinkTime);
            if (t <= 0f) return;
            // The drop is quadratic, slow then fast. At the end the piece is sinkDepth * 1.17
            // lower (8.19 m at defaults, whatever the scale) and at 65% of its size.
            float crush = t * t;
            transform.position = start - Vector3.up * (sinkDepth * MadaraStaticValues.modelScale * crush);
            transform.localScale = size * (1f - 0.35f * crush);
        }
    }
}
