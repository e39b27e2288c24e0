/*
 * Two short states switch the Susanoo form on and off. SusanooEnter plays a stage-dependent rise
 * and, on the authority, holds the body nearly still while the server grants invincibility. At 30%
 * of its duration it shows the form on every instance, while only the server calls ServerEnter.
 * SusanooExit hides the form at once, calls ServerExit on the server, and returns to main after
 * exitDuration.
 */
using EntityStates;
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    /// <summary>
    /// The rising and the falling. Entering is a clipped, readable burst — the
    /// spirit blooms out, its eyes open, and the form is on. Leaving is quiet.
    /// </summary>
    public class SusanooEnter : BaseState
    {
        const float burstShare = 0.30f;

        bool burst;
        int stage;
        float duration;

        public override void OnEnter()
        {
            base.OnEnter();
            stage = Madara.MadaraSusanoo.Stage(characterBody);
            duration = MadaraStaticValues.enterDuration;
            // Stage 1 plays its own clip and rise sound; every other stage shares the SusanooRise
            // clip and its two sounds.
            PlayCrossfade("FullBody, Override", stage == 1 ? "SusEnter" : "SusanooRise", "Roll.playbackRate", duration, 0.05f);
            if (stage == 1)
                Util.PlaySound(MadaraSounds.susanooRise, gameObject);
            else
            {
                Util.PlaySound(MadaraSounds.meteorCast, gameObject);
                Util.PlaySound(MadaraSounds.woodBurst, gameObject);
            }
            Modules.StormVoice.Say(gameObject, stage == 1 ? MadaraVoiceLines.Perfect : MadaraVoiceLines.Susanoo, settle: true);
            // The Rinnegan flash is used only for stage 0, and only when that asset exists. The
            // flash is spawned without transmitting, on each instance separately.
            GameObject flash = stage == 0 && MadaraAssets.rinneganEyeFlash ? MadaraAssets.rinneganEyeFlash : MadaraAssets.eyeFlash;
            if (flash)
            {
                Transform eyes = FindModelChild("EyePoint");
                if (eyes) EffectManager.SpawnEffect(flash, new EffectData { origin = eyes.position, rotation = eyes.rotation }, false);
            }
            // Lasts 0.2 s past the state's duration.
            if (NetworkServer.active)
                characterBody.AddTimedBuff(RoR2Content.Buffs.HiddenInvincibility, duration + 0.2f);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (isAuthority && characterMotor)
            {
                characterMotor.moveDirection = Vector3.zero;
                Vector3 v = characterMotor.velocity;
                // Horizontal speed halves every tick, and falling is capped at 3 units per second.
                characterMotor.velocity = new Vector3(v.x * 0.5f, Mathf.Max(v.y, -3f), v.z * 0.5f);
            }
            if (!burst && fixedAge >= duration * burstShare)
            {
                burst = true;
                Forms.FormController.ShowNow(gameObject, true);
                if (NetworkServer.active)
                    Forms.FormController.ServerEnter(characterBody);
            }
            if (isAuthority && fixedAge >= duration)
                outer.SetNextStateToMain();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Before the burst, only Death-priority interrupts can end the state.
            return burst ? InterruptPriority.Any : InterruptPriority.Death;
        }
    }

    public class SusanooExit : BaseState
    {
        const float minimumAge = 0.15f;

        public override void OnEnter()
        {
            base.OnEnter();
            Forms.FormController.ShowNow(gameObject, false);
            if (NetworkServer.active)
                Forms.FormController.ServerExit(characterBody);
            PlayCrossfade("FullBody, Override", "BufferEmpty", 0.1f);
            Util.PlaySound(MadaraSounds.susanooFade, gameObject);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (isAuthority && fixedAge >= MadaraStaticValues.exitDuration)
                outer.SetNextStateToMain();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // For the first 0.15 s, only PrioritySkill or higher can cut the exit.
            return fixedAge < minimumAge ? InterruptPriority.PrioritySkill : InterruptPriority.Any;
        }
    }
}
