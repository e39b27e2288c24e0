/*
 * Sets up each of the four ground swings from per-step tables before the GunbaiBlow base starts.
 * On the authority it also works out a short step toward a target and applies it as root motion
 * until the first window opens. The last swing also fires a gust part way through.
 */
using EntityStates;
using MadaraMod.Modules;
using MadaraMod.Modules.BaseStates;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using RoR2.Projectile;
using R2API;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;
namespace MadaraMod.Survivors.Madara.SkillStates
{
    // His grounded combo: four swings, stepping in on the target under his crosshair, the last a
    // heavy one that sends a gust forward.
    public class GunbaiSwing : GunbaiBlow
    {
        /// <summary>
        /// Fraction of duration at which the fourth swing fires its gust.
        /// </summary>
        private const float gustAt = 0.32f;
        private const float lungeRange = 8f;
        private const float lungeAngle = 30f;
        /// <summary>
        /// Distance from the target's edge at which the step in stops.
        /// </summary>
        private const float lungeStop = 1.6f;

        /// <summary>
        /// Rows are indexed by step; step 2 has two windows, so its second hit comes from an extra
        /// overlap attack.
        /// </summary>
        private static readonly float[][] starts = new float[][]
        {
            new float[] { 0.2f },
            new float[] { 0.08f },
            new float[] { 0.17f, 0.7f },
            new float[] { 0.28f },
        };
        private static readonly float[][] ends = new float[][]
        {
            new float[] { 0.57f },
            new float[] { 0.67f },
            new float[] { 0.4f, 0.9f },
            new float[] { 0.46f },
        };
        private static readonly float[] earlyExits = new float[] { 0.62f, 0.66f, 0.82f, 0.8f };
        /// <summary>
        /// Per-step cap on how far the step in may carry him.
        /// </summary>
        private static readonly float[] lungeMax = new float[] { 2f, 1f, 2f, 2.5f };

        private Vector3 lunge;
        private float lungeTime;
        /// <summary>
        /// Fraction of the lunge already applied, from 0 to 1.
        /// </summary>
        private float lunged;
        private bool gusted;
        /// <summary>
        /// Clamped so an out-of-range swingIndex still picks a valid row.
        /// </summary>
        private int step => Mathf.Clamp(swingIndex, 0, 3);

        public override void OnEnter()
        {
            // The lunge is worked out before base.OnEnter, and only for a grounded authority.
            if (isAuthority && isGrounded)
            {
                lunge = Lunge();
            }
            hitboxGroupName = step == 1 ? "SpinGroup" : "FanGroup";
            state = MadaraAnimator.SwingStates[step];
            blowSound = step == 3 ? MadaraSounds.swingHeavy : MadaraSounds.swing;
            windowStarts = starts[step];
            windowEnds = ends[step];
            windowDamage = MadaraStaticValues.swingDamage[step];
            procCoefficient = 1f;
            pushForce = 0f;
            bonusForce = Vector3.zero;
            baseDuration = MadaraStaticValues.swingDurations[step];
            earlyExitPercentTime = earlyExits[step];
            hitStopDuration = step == 3 ? 0.08f : 0.05f;
            attackRecoil = step == 3 ? 1f : 0.6f;
            hitHopVelocity = 0f;
            base.OnEnter();
            // The lunge finishes as the first window opens: a 0.8 s swing starting at 0.2 gives
            // 0.16 s, never less than 0.05 s.
            lungeTime = Mathf.Max(0.05f, duration * windowStarts[0]);
            if (step == 3)
            {
                Components.MadaraVoice.Call(gameObject, MadaraVoiceLines.Finisher, false);
            }
            else
            {
                StormVoice.Say(gameObject, step == 1 ? MadaraVoiceLines.Strike : MadaraVoiceLines.Attack, 0.25f, false);
            }
        }

        private Vector3 Lunge()
        {
            // Searches out to 11 units within 30° of the aim.
            HurtBox target = Targets.UnderCrosshair(gameObject, GetTeam(), GetAimRay(), 11f, lungeAngle, true);
            CharacterBody body = target ? target.healthComponent.body : null;
            if (!body)
            {
                return Vector3.zero;
            }
            Vector3 toTarget = body.footPosition - base.characterBody.footPosition;
            toTarget.y = 0f;
            // For example a target 6 units away with radius 1 gives a gap of 6 − 1 − 1.6 = 3.4,
            // which step 0 caps at 2.
            float gap = toTarget.magnitude - body.radius - lungeStop;
            // Targets farther than 8 units beyond their radius, or already within the stopping
            // distance, give no lunge.
            if (toTarget.magnitude > lungeRange + body.radius || !(gap > 0.05f))
            {
                return Vector3.zero;
            }
            return toTarget.normalized * Mathf.Min(gap, lungeMax[step]);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!isAuthority)
            {
                return;
            }
            // The gust fires once per swing, on the authority.
            if (step == 3 && !gusted && stopwatch >= duration * gustAt)
            {
                gusted = true;
                Gust(this, MadaraStaticValues.gustDamage, MadaraStaticValues.gustReach, MadaraStaticValues.gustForce, DamageSource.Primary);
            }
            // The lunge pauses during hit pause or while airborne, and ends once the full distance
            // is applied.
            if (lunge == Vector3.zero || inHitPause || !base.characterMotor || !base.characterMotor.isGrounded || lunged >= 1f)
            {
                return;
            }
            float lungeFraction = Mathf.Clamp01(stopwatch / lungeTime);
            // Only the fraction gained since the last tick is added, so the steps sum to the whole
            // lunge; 0.5 then 1.0 adds half each time.
            base.characterMotor.rootMotion += lunge * (lungeFraction - lunged);
            lunged = lungeFraction;
            if (base.characterDirection)
            {
                // He is also turned to face along the lunge while it runs.
                base.characterDirection.forward = lunge.normalized;
            }
        }
    }
}
