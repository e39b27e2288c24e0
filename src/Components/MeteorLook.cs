/*
 * Moves the effect from a point above down to its origin over the fall time, tumbling its Rock
 * child, and on landing hides the rock, stops particle emission and gives every light a LightFade,
 * after which Update does nothing.
 */
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    //the meteor made visible - a stone that falls from above onto the effect's origin
    public class MeteorLook : MonoBehaviour
    {
        private float fallTime = 1f;
        private Vector3 from, to;
        private float age;
        private bool landed;
        private Transform rock;
        private Vector3 spinAxis;

        private void Start()
        {
            var effect = GetComponent<EffectComponent>();
            to = transform.position;
            // defaults are straight above by meteorHeight, a one second fall and scale 1, each
            // replaced when the effect data carries a start, a duration or a scale
            from = to + Vector3.up * MadaraStaticValues.meteorHeight;
            var scale = 1f;
            if (effect && effect.effectData != null)
            {
                to = effect.effectData.origin;
                if (effect.effectData.start != Vector3.zero) from = effect.effectData.start;
                if (effect.effectData.genericFloat > 0) fallTime = effect.effectData.genericFloat;
                if (effect.effectData.scale > 0) scale = effect.effectData.scale;
            }

            transform.localScale = Vector3.one * scale;
            transform.position = from;
            transform.rotation = Util.QuaternionSafeLookRotation(to - from);
            rock = transform.Find("Rock");
            //the stone turns as it falls, around a sideways axis so it tumbles rather than spins in place
            spinAxis = Vector3.Cross(Vector3.up, (to - from).normalized);
            // a straight-down fall leaves the cross product near zero, so the world right axis is
            // used instead
            if (spinAxis.sqrMagnitude < 0.01f) spinAxis = Vector3.right;
            spinAxis.Normalize();
        }

        private void Update()
        {
            if (landed) return;
            age += Time.deltaTime;
            var t = Mathf.Clamp01(age / fallTime);
            //accelerating
            transform.position = Vector3.LerpUnclamped(from, to, t * (0.45f + 0.55f * t));
            //the stone turns as it comes
            if (rock) rock.Rotate(spinAxis, 40f * Time.deltaTime, Space.World);
            if (t < 1) return;
            landed = true;
            if (rock) rock.gameObject.SetActive(false);
            // particles stop emitting while those already out play to their end
            foreach (var ps in GetComponentsInChildren<ParticleSystem>())
                ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            foreach (var light in GetComponentsInChildren<Light>())
                light.gameObject.AddComponent<LightFade>().duration = 0.3f;
        }
    }
}
