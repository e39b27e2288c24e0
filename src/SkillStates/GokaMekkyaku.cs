/*
 * Runs a fire skill in two phases: a seal, shortened by attack speed, then blowing, which fires
 * one wave at once and more at a fixed interval while the secondary button stays down. FixedUpdate
 * moves between the phases, and FireWave chooses a ground sweep or, when aimed up or airborne, a
 * screen, then calls the static ShowWall or ShowScreen for visuals. Animation, sound and the mouth
 * flame play on every copy, while waves, input and the exit run on the authority only.
 */
using EntityStates;
using MadaraMod.Survivors.Madara.Components;
using MadaraMod.Modules;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    // Goka Mekkyaku: exhales a wall of fire across the ground. Hold the button
    // and it comes again, back to back, until you let go.
    public class GokaMekkyaku : BaseSkillState
    {
        /// <summary>
        /// Dividing the seal time by 13/16 stretches the FireSeal clip so that the seal ends 13/16
        /// of the way through it. With a 0.65 s seal, the clip runs 0.8 s.
        /// </summary>
        private const float blowShare = 13f / 16f;   // the breath clip, minus its lead-in
        private float sealTime;
        private bool blowing;
        private int waves;
        private float nextWave;
        /// <summary>
        /// This is set the first time the button is found up and is never reset, so pressing again
        /// after letting go does not restart the waves.
        /// </summary>
        private bool released;
        private GameObject breath;

        public override void OnEnter()
        {
            base.OnEnter();
            sealTime = MadaraStaticValues.fireSealTime / attackSpeedStat;   // the hands come together before the fire leaves them

            PlayCrossfade("Gesture, Override", "FireSeal", "ThrowBomb.playbackRate", sealTime / blowShare, 0.08f);
            StartAimMode(sealTime + 1f);
            MadaraVoice.Call(gameObject, MadaraVoiceLines.Fire, false);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (characterBody) characterBody.SetAimTimer(0.5f);

            if (!blowing && fixedAge >= sealTime)
            {
                blowing = true;
                PlayCrossfade("Gesture, Override", "FireHold", 0.12f);
                Util.PlaySound(MadaraSounds.fire, gameObject);
                ShowBreath();
                if (isAuthority) FireWave(true);
                nextWave = fixedAge + MadaraStaticValues.fireWaveInterval / attackSpeedStat;   // waves run straight on from the first
            }

            // Only the authority decides input, extra waves and the exit, so on other copies
            // released stays false.
            if (!blowing || !isAuthority) return;

            if (!released && (!inputBank || !inputBank.skill2.down)) released = true;

            // Keeps going for as long as the button is held, up to six more waves.
            if (!released && waves < MadaraStaticValues.fireExtraWaves && fixedAge >= nextWave)
            {
                FireWave(false);
                nextWave = fixedAge + MadaraStaticValues.fireWaveInterval / attackSpeedStat;
            }

            // nextWave minus one interval is when the latest wave fired, so the state ends 0.2 s
            // after that wave once the button is up or the cap is reached. For example, with a 0.5
            // s interval and a wave at 1.3 s, nextWave is 1.8 and the exit comes at 1.5 s.
            if ((released || waves >= MadaraStaticValues.fireExtraWaves) && fixedAge >= (nextWave - MadaraStaticValues.fireWaveInterval / attackSpeedStat) + 0.2f)
                outer.SetNextStateToMain();
        }

        /// <summary>
        /// The aim is flattened onto the ground plane and the character is turned to it. Aimed
        /// straight up or down, the flat vector is near zero, so the current facing is kept.
        /// </summary>
        private void FireWave(bool first)
        {
            if (!first) waves++;
            Vector3 aim = GetAimRay().direction;
            Vector3 bearing = aim;
            bearing.y = 0f;
            bearing = bearing.sqrMagnitude > 0.0001f ? bearing.normalized :
                      (characterDirection ? characterDirection.forward : transform.forward);
            if (characterDirection) characterDirection.forward = bearing;

            float hit = first ? MadaraStaticValues.fireDamage : MadaraStaticValues.fireExtraDamage;
            bool airborne = characterMotor && !characterMotor.isGrounded;

            // Aimed up, or fired in the air, the breath goes out along the aim
            // as a screen of fire instead.
            if (aim.y > MadaraStaticValues.fireAloftPitch || airborne)
            {
                Vector3 dir = aim.normalized;
                Quaternion facing = FireScreen.Facing(dir, bearing);
                Vector3 from = FireScreen.Start(characterBody.corePosition, dir);
                float travel = FireScreen.Travel(from, dir);
                FireWallSweep.LaunchScreen(gameObject, from, facing, travel, hit * damageStat,
                    RollCrit(), GetTeam(), DamageSource.Secondary);
                ShowScreen(from, facing, travel);
                return;
            }

            // Ground waves start two units ahead of the feet, set to the ground height at that
            // spot.
            Vector3 start = characterBody.footPosition + bearing * 2f;
            start.y = GroundPath.GroundY(start);
            FireWallSweep.Launch(gameObject, start, bearing, hit * damageStat,
                RollCrit(), GetTeam(), DamageSource.Secondary, false);

            // Passing waves switches the tongue stagger between odd and even waves; the first wave
            // always passes 0.
            ShowWall(start, bearing, waves);
        }

        public static void ShowScreen(Vector3 from, Quaternion facing, float travel)
        {
            if (!MadaraAssets.fireScreenEffect) return;
            EffectManager.SpawnEffect(MadaraAssets.fireScreenEffect, new EffectData
            {
                origin = from,
                rotation = facing,
                genericFloat = 4f / 3f,
                start = from + facing * Vector3.forward * travel
            }, true);
        }

        /// <summary>
        /// This spawns a row of tongue effects across the direction, or one wall effect if only
        /// that asset exists. When free is true each point keeps its height; otherwise each point
        /// is dropped to the ground.
        /// </summary>
        public static void ShowWall(Vector3 start, Vector3 direction, int waves, bool free = false)
        {
            if (MadaraAssets.fireTongueEffect)
            {
                Vector3 across = Vector3.Cross(Vector3.up, direction).normalized;
                for (int i = 0; i < MadaraStaticValues.fireTongues; i++)
                {
                    // Tongues are spaced 7/3 apart around index 2.5, so index 0 sits at about
                    // -5.83 and index 5 at about +5.83.
                    float lateral = (i - 2.5f) * (7f / 3f);
                    // Even tongues sit fireStagger ahead and odd ones behind, and on odd waves
                    // every tongue shifts back half a stagger. With stagger s on wave 1, index 0
                    // lands at 0.5s and index 1 at -1.5s.
                    float along = (i % 2 == 0 ? 1f : -1f) * MadaraStaticValues.fireStagger + (waves % 2 == 1 ? -MadaraStaticValues.fireStagger : 0f) * 0.5f;
                    Vector3 point = start + across * lateral + direction * along;
                    // In the air the points keep their own height instead of
                    // being set down on the ground.
                    if (!free) point.y = GroundPath.GroundY(point);
                    Quaternion spread = Quaternion.AngleAxis((i - 2.5f) * MadaraStaticValues.fireFan, Vector3.up);
                    EffectManager.SpawnEffect(MadaraAssets.fireTongueEffect, new EffectData
                    {
                        origin = point,
                        rotation = Util.QuaternionSafeLookRotation(spread * direction),
                        genericFloat = 4f / 3f,
                        // A different value for every point and every wave.
                        genericUInt = (uint)(i + 1 + waves * 7),
                        genericBool = free
                    }, true);
                }
                return;
            }

            // Without the tongue effect, the single wall effect stands in for it.
            if (MadaraAssets.fireWallEffect)
                EffectManager.SpawnEffect(MadaraAssets.fireWallEffect, new EffectData
                {
                    origin = start,
                    rotation = Util.QuaternionSafeLookRotation(direction),
                    genericFloat = 4f / 3f
                }, true);
        }

        private void ShowBreath()
        {
            if (!MadaraAssets.fireBreathPrefab) return;
            Transform mouth = FindModelChild("MouthPoint");
            if (!mouth) return;
            breath = Object.Instantiate(MadaraAssets.fireBreathPrefab, mouth);
            breath.transform.localPosition = Vector3.zero;
            breath.transform.localRotation = Quaternion.identity;
        }

        public override void OnExit()
        {
            if (breath)
            {
                // Cut the flame, leave the embers to finish, then clear it up.
                foreach (ParticleSystem ps in breath.GetComponentsInChildren<ParticleSystem>())
                    ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
                // Once detached, the flame keeps its world place and is destroyed one second
                // later, which gives the stopped particles time to die out.
                breath.transform.SetParent(null, true);
                Object.Destroy(breath, 1f);
            }
            PlayCrossfade("Gesture, Override", "BufferEmpty", 0.2f);
            base.OnExit();
        }

        /// <summary>
        /// Before the first wave, and while the button is held, only priority skills can interrupt;
        /// after release anything can.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return (blowing && released) ? InterruptPriority.Any : InterruptPriority.PrioritySkill;
        }
    }
}
