using System;
using System.Linq;
using System.Runtime.CompilerServices;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    /// <summary>
    /// Drops from `from` to `to`, waits `rest` seconds after landing, then hides the rock, stops
    /// every particle system and fades each light over 0.3 s.
    /// </summary>
    public class ChibakuLook : MonoBehaviour
    {
        private Vector3 from, to;
        private float rest;
        private float fallTime = 1f;
        private float size = 1f;
        private float age;
        private bool landed, broken;
        private Transform rock;
        private Vector3 spinAxis;

        // built in start, but networking sets EffectData.scale after awake and before start, not really great but it works for visuals as long as it knows to wait until actual start (idk)

        private void Start()
        {
            EffectComponent e = GetComponent<EffectComponent>();
            to = transform.position;
            from = to + Vector3.up * MadaraStaticValues.meteorHeight;
            if (e && e.effectData != null)
            {
                to = e.effectData.origin;
                if (e.effectData.start != Vector3.zero) from = e.effectData.start;
                if (e.effectData.genericFloat > 0f) fallTime = e.effectData.genericFloat;
                if (e.effectData.scale > 0f) size = e.effectData.scale;
                // genericUInt carries the wait in milliseconds, so 1500 gives 1.5 s.
                rest = e.effectData.genericUInt / 1000f;
            }
            transform.localScale = Vector3.one * size;
            transform.position = from;

            rock = transform.Find("Rock");
            if (rock) rock.localScale = Vector3.one * 2f;

            Vector3 dir = (to - from).normalized;
            spinAxis = Vector3.Cross(Vector3.up, dir);
            // When the fall is nearly straight down, the cross product with up is close to zero,
            // so the spin falls back to the world right axis.
            if (spinAxis.sqrMagnitude < 0.01f) spinAxis = Vector3.right;
            spinAxis.Normalize();
        }

        private void Update()
        {
            // Once broken, nothing more runs, so the LightFade components are added only once.
            if (broken) return;
            age += Time.deltaTime;
            float t = Mathf.Clamp01(age / fallTime);
            if (!landed)
            {
                // The rock stops with its centre 0.55 of its scale above the landing point, for
                // example 1.1 m above it at size 2.
                Vector3 pos = to + Vector3.up * (size * 0.55f);
                // The eased fraction starts at 0.45 speed and ends at 1.55. At t = 0.5 it is
                // 0.3625, and it reaches exactly 1 at t = 1.
                transform.position = Vector3.LerpUnclamped(from, pos, t * (0.45f + 0.55f * t));
                if (rock) rock.Rotate(spinAxis, 50f * Time.deltaTime, Space.World);
                if (t < 1f) return;
                landed = true;
                // On landing only Trail and Heat stop. The other systems keep emitting until the
                // break.
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
                {
                    if (ps.name == "Trail" || ps.name == "Heat")
                    {
                        ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
                    }
                }
            }
            // The wait counts from landing, because t reaches 1 exactly when age equals fallTime.
            if (age < fallTime + rest) return;
            broken = true;
            if (rock) rock.gameObject.SetActive(false);
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
            foreach (Light l in GetComponentsInChildren<Light>())
            {
                l.gameObject.AddComponent<LightFade>().duration = 0.3f;
            }
        }
    }
}
