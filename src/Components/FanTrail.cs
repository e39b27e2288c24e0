/*
 * Draws a fading arc behind the fan on the character model while a deadline set by callers lies in
 * the future. Callers pass the body object to Emit or Stop. These methods reach the component
 * through the body's CharacterBody and model locator, so the component must sit on the model
 * transform. Start builds the trail once from two ChildLocator children. Update then turns
 * emission on or off by comparing Time.time to that deadline.
 */
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // a white-blue arc trailing the fan blade while it is set to emit
    public class FanTrail : MonoBehaviour
    {
        private const float trailTime = 0.18f;
        private TrailRenderer trail;
        /// <summary>
        /// Time.time deadline for emitting. Emit only ever raises it, and Stop sets it to 0, which
        /// any current time already exceeds.
        /// </summary>
        private float until;

        // keeps the trail emitting for at least the given seconds from now
        public static void Emit(GameObject body, float seconds)
        {
            FanTrail fan = Of(body);
            // Max keeps the longer pending request. For example, Emit for 0.5 s at time 10, then
            // for 0.2 s at 10.1, leaves the deadline at 10.5, not 10.3.
            if (fan) { fan.until = Mathf.Max(fan.until, Time.time + seconds); }
        }

        public static void Stop(GameObject body)
        {
            FanTrail fan = Of(body);
            if (fan) { fan.until = 0f; }
        }

        private static FanTrail Of(GameObject body)
        {
            // Every hop is null-checked, so a missing body, CharacterBody, locator, model or
            // FanTrail makes Emit and Stop do nothing.
            CharacterBody character = body ? body.GetComponent<CharacterBody>() : null;
            Transform model = character && character.modelLocator ? character.modelLocator.modelTransform : null;
            return model ? model.GetComponent<FanTrail>() : null;
        }

        private void Start()
        {
            ChildLocator locator = GetComponent<ChildLocator>();
            Transform tip = locator ? locator.FindChild("FanTip") : null;
            Transform middle = locator ? locator.FindChild("Fan") : null;
            if (!tip || !middle || !MadaraAssets.fanTrailMaterial) { return; }   // children or material missing: no trail rather than a broken one

            GameObject holder = new GameObject("MadaraFanTrail");
            // The holder is parented to the tip without keeping its world position, then moved to
            // the midpoint in world space, so it rides with the tip from there on.
            holder.transform.SetParent(tip, false);
            holder.transform.position = (tip.position + middle.position) * 0.5f;   // halfway between the tip and the fan
            trail = holder.AddComponent<TrailRenderer>();
            trail.sharedMaterial = MadaraAssets.fanTrailMaterial;
            trail.time = trailTime;
            trail.minVertexDistance = 0.05f;
            // Width follows the blade length with a 0.6 floor. Children 0.5 apart give 0.8;
            // children 0.2 apart give 0.6.
            trail.widthMultiplier = Mathf.Max(0.6f, Vector3.Distance(tip.position, middle.position) * 1.6f);
            trail.widthCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.25f));
            trail.alignment = LineAlignment.View;
            trail.textureMode = LineTextureMode.Stretch;
            trail.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            trail.receiveShadows = false;
            trail.startColor = new Color(0.85f, 0.92f, 1f, 0.8f);
            trail.endColor = new Color(0.6f, 0.72f, 0.9f, 0f);
            trail.emitting = false;
        }

        private void Update()
        {
            if (!trail) { return; }
            bool emitting = Time.time < until;
            // The renderer is written only when the state changes, not every frame.
            if (emitting != trail.emitting) { trail.emitting = emitting; }
        }
    }
}
