/*
 * Fills in the inherited GunbaiBlow swing for an air attack, picking the animation state and hit
 * window by swing index, with no push and a hop on a hit.
 */
using EntityStates;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    // The air leg of the blade combo: no push on the target, and a small hop
    // for the user on a hit.
    public class GunbaiAirSwing : GunbaiBlow
    {
        /// <summary>
        /// Index 0 picks the first row and every later swing picks the second.
        /// </summary>
        private int step { get { return Mathf.Clamp(swingIndex, 0, 1); } }

        private static readonly float[][] starts = {
            new[] { 0.35f },
            new[] { 0.22f },
        };
        private static readonly float[][] ends = {
            new[] { 0.70f },
            new[] { 0.62f },
        };

        /// <summary>
        /// Every field is set before base.OnEnter, so the values are in place when the base swing
        /// starts.
        /// </summary>
        public override void OnEnter()
        {
            hitboxGroupName = "AirGroup";
            state = MadaraAnimator.AirSwingStates[step];
            windowStarts = starts[step];
            windowEnds = ends[step];
            windowDamage = new float[] { MadaraStaticValues.airSwingDamage };
            procCoefficient = 1f;
            pushForce = 0f;
            bonusForce = Vector3.zero;
            baseDuration = MadaraStaticValues.airSwingDuration;
            earlyExitPercentTime = 0.65f;
            hitStopDuration = 0.05f;
            attackRecoil = 0.5f;
            hitHopVelocity = 6f;
            base.OnEnter();
        }
    }
}
