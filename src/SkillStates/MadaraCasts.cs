/*
 * Holds the wood skill states and a helper that checks skill input for cancelling. WoodPrimary
 * takes its combo index from the stepped skill definition and, on the owner, hands it straight to
 * WoodLash. WoodLash picks ground or air timings from static tables, plays the swing and spawns
 * the growth effects. On its hit frame it deals damage through straight CutSweep lines, a
 * BlastAttack at a ground point, or one long sweep, then returns to the main state. JukaiKotan
 * waits for a share of its duration, then rings the aimed ground point with thickets and fires one
 * rooting blast. Damage and state changes happen only on the authority, sounds on every copy, and
 * the step is serialized so remote copies play the same swing.
 */
using System.Collections.Generic;
using EntityStates;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara.Components;
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    // Whether any skill's input asks for a cast: a press already claimed counts only when held
    // presses count and the skill does not need a fresh key press.
    internal static class SkillCancel
    {
        /// <summary>
        /// Returns false when either component is missing, otherwise true as soon as any of the
        /// four slots wants a cast, checked from primary to special.
        /// </summary>
        public static bool Requested(SkillLocator skills, InputBankTest inputs, bool heldCounts)
        {
            if (!skills || !inputs)
            {
                return false;
            }
            return Wants(skills.primary, inputs.skill1, heldCounts)
                || Wants(skills.secondary, inputs.skill2, heldCounts)
                || Wants(skills.utility, inputs.skill3, heldCounts)
                || Wants(skills.special, inputs.skill4, heldCounts);
        }

        static bool Wants(GenericSkill skill, InputBankTest.ButtonState button, bool heldCounts)
        {
            if (!skill || !button.down)
            {
                return false;
            }
            // Example: a button held since an earlier, already claimed press on a skill without
            // mustKeyPress passes only when heldCounts is true; with heldCounts false any claimed
            // press is refused.
            if (button.hasPressBeenClaimed && (skill.mustKeyPress || !heldCounts))
            {
                return false;
            }
            // Readiness is checked last, so a skill with no stock or still cooling down never
            // counts, however the button is pressed.
            return skill.IsReady();
        }

        // Sends the weapon state machine back to idle if it is not in its main state.
        public static void CancelCombo(GameObject body)
        {
            EntityStateMachine combo = EntityStateMachine.FindByCustomName(body, "Weapon");
            // When no machine named "Weapon" is found, nothing changes; a machine already in its
            // main state is left alone.
            if (combo && !combo.IsInMainState())
            {
                combo.SetState(new EntityStates.Idle());
            }
        }
    }

    // The primary: hands the combo step on to the swing.
    public class WoodPrimary : BaseSkillState, RoR2.Skills.SteppedSkillDef.IStepSetter, IFormState
    {
        // The combo's step, set by the skill definition.
        public int step;

        /// <summary>
        /// Called through the IStepSetter interface with the combo index before the state runs.
        /// </summary>
        public void SetStep(int i)
        {
            step = i;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            if (isAuthority)
            {
                // The modulo keeps the step in 0 to 3 even if the definition counts further; only
                // the owner switches states, and WoodLash clamps the value again.
                outer.SetNextState(new WoodLash { step = step % 4 });
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // The write here and the read in OnDeserialize must stay in the same order for the
            // step to arrive intact.
            writer.Write(step);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            step = reader.ReadInt32();
        }
    }

    // One step of the wood combo: four steps on the ground, two alternating ones in the air.
    public class WoodLash : BaseSkillState, IFormState
    {
        public int step;
        bool air;
        float duration;
        float hitAt;
        float endAt;
        bool fired;
        // Level on the ground; in the air it carries the aim's downward pitch.
        Vector3 facing;
        // The ground point the spike lands on, found once by the owner.
        Vector3 spikePoint;

        public override void OnEnter()
        {
            base.OnEnter();
            // Keeps step a valid index for the four-entry ground tables of durations, clip frames,
            // hit frames and end frames.
            step = Mathf.Clamp(step, 0, 3);
            // Air or ground is decided once on entry, so landing mid-swing keeps the air timings;
            // with no motor the swing counts as grounded.
            air = base.characterMotor && !base.characterMotor.isGrounded;
            // Hit and end frames are counted in clip frames and scaled to the swing's duration.
            int airStep = step % 2;
            float length = air ? MadaraStaticValues.woodAirDurations[airStep] : MadaraStaticValues.woodDurations[step];
            int clipFrames = air ? MadaraStaticValues.woodAirClipFrames[airStep] : MadaraStaticValues.woodClipFrames[step];
            // Example: a length of 0.6 at attack speed 1.5 gives a duration of 0.4; with 20 clip
            // frames each frame lasts 0.02, so hit frame 4 falls at 0.08.
            duration = length / attackSpeedStat;
            float frameTime = duration / clipFrames;
            // In the air the hit frame is fixed at 4 and the end frame at 10, whatever the step.
            hitAt = (air ? 4 : MadaraStaticValues.woodHitFrames[step]) * frameTime;
            endAt = (air ? 10 : MadaraStaticValues.woodEndFrames[step]) * frameTime;
            PlayCrossfade("FullBody, Override",
                air ? "WoodAir" + (airStep + 1) : "WoodLash" + (step + 1),
                "Roll.playbackRate", duration, 0.05f);
            StartAimMode(duration + 0.3f);
            RoR2.Util.PlaySound(step == 3 && !air ? MadaraSounds.swingHeavy : MadaraSounds.swing, gameObject);

            Ray aim = GetAimRay();
            Vector3 flat = new Vector3(aim.direction.x, 0f, aim.direction.z);
            // When aiming almost straight up or down, the level part of the aim is near zero, so
            // the body's forward is used instead.
            flat = flat.sqrMagnitude > 0.0001f ? flat.normalized : transform.forward;
            // In the air a downward pitch is carried into the direction.
            facing = flat;
            if (air)
            {
                // Asin of the aim's height gives the pitch in degrees, negative when aiming down;
                // the clamp drops any upward aim and limits the dive to woodAirMaxDive. Rotating
                // by minus that pitch about the level right axis tilts facing down by the same
                // angle, so aiming 30 degrees down gives a facing 30 degrees below level.
                float pitch = Mathf.Clamp(Mathf.Asin(Mathf.Clamp(aim.direction.normalized.y, -1f, 1f)) * Mathf.Rad2Deg, -MadaraStaticValues.woodAirMaxDive, 0f);
                facing = Quaternion.AngleAxis(-pitch, Vector3.Cross(Vector3.up, flat)) * flat;
            }
            if (characterDirection)
            {
                // The body is turned to the level direction even when the attack itself is tilted
                // downward.
                characterDirection.forward = flat;
            }

            if (step == 3 && !air)
            {
                MadaraVoice.Call(gameObject, MadaraVoiceLines.WoodFinisher, false);
            }

            // Only the owner spawns the wood effects.
            if (!isAuthority)
            {
                // The voice line and swing sound above have already played on every copy; only the
                // effect spawns are left to the owner.
                return;
            }

            // Playback speed from the clip length at 30 frames a second.
            float speed = clipFrames / 30f / Mathf.Max(0.05f, duration);
            Quaternion turn = RoR2.Util.QuaternionSafeLookRotation(facing);
            Vector3 origin = characterBody.footPosition + flat * MadaraStaticValues.woodAhead;
            // Air swings and step 0 use take 0, step 1 uses take 1 plus leaves, and step 2 places
            // the spike; step 3 spawns nothing here because its thicket comes with the strike.
            if (air || step == 0)
            {
                Wood(MadaraAssets.woodRoot, origin, turn, 0u, speed);
                Wood(MadaraAssets.woodBranch, origin, turn, 0u, speed);
            }
            else if (step == 1)
            {
                Wood(MadaraAssets.woodRoot, origin, turn, 1u, speed);
                Wood(MadaraAssets.woodBranch, origin, turn, 1u, speed);
                Wood(MadaraAssets.woodLeaves, origin, turn, 0u, speed);
            }
            else if (step == 2)
            {
                Wood(MadaraAssets.woodSpike, SpikeOrigin(aim, turn), turn, 0u, speed);
            }
        }

        // The spike lands under the target in the crosshair, else ahead of him; the effect is placed
        // so that its hand ends up over that point.
        Vector3 SpikeOrigin(Ray aim, Quaternion turn)
        {
            HurtBox target = Targets.UnderCrosshair(gameObject, GetTeam(), aim,
                MadaraStaticValues.spikeRange, MadaraStaticValues.spikeAngle, true);
            Vector3 toHit = target && target.healthComponent
                ? target.healthComponent.body.footPosition
                : base.characterBody.footPosition + facing * MadaraStaticValues.spikeAhead;
            spikePoint = Targets.Ground(toHit, 30f);

            // The ground search can stop on a ledge above a target standing lower, so the target's
            // feet are taken instead.
            if (target && target.healthComponent && spikePoint.y < target.healthComponent.body.footPosition.y - 4f)
            {
                spikePoint = target.healthComponent.body.footPosition;
            }

            Vector3 hand = new Vector3(-0.6f, 0f, 2.4f) * MadaraStaticValues.modelScale;
            // The local hand offset is turned with the swing and subtracted, so the offset point
            // of the spawned effect lands on spikePoint; facing along world forward with
            // modelScale 1, the origin sits 0.6 to the right of and 2.4 behind that point.
            return spikePoint - turn * hand;
        }

        // One growth effect; take and speed are passed on in the effect data.
        void Wood(GameObject effect, Vector3 origin, Quaternion turn, uint take, float speed)
        {
            if (!effect)
            {
                // A missing asset is skipped without any error.
                return;
            }
            // The final true asks EffectManager to transmit the effect, so copies other than the
            // owner also see it.
            EffectManager.SpawnEffect(effect, new EffectData
            {
                origin = origin,
                rotation = turn,
                genericUInt = take,
                genericFloat = speed,
                scale = 1f,
                rootObject = gameObject,
            }, true);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (base.characterMotor && base.isAuthority)
            {
                base.characterMotor.moveDirection *= 0.35f;
                // In the air his fall is slowed while he swings.
                if (air && base.characterMotor.velocity.y < 0f)
                {
                    // Done every tick while falling, so the descent keeps being damped rather than
                    // halved once; upward velocity is left untouched.
                    base.characterMotor.velocity = new Vector3(
                        base.characterMotor.velocity.x,
                        base.characterMotor.velocity.y * 0.5f,
                        base.characterMotor.velocity.z);
                }
            }

            if (!fired && base.fixedAge >= hitAt)
            {
                // The flag makes the hit happen once; the sound plays on every copy while the
                // damage is dealt only by the owner.
                fired = true;
                // Chooses by step alone, so the heavy sound also plays on air swings whose step is
                // 2 or 3.
                RoR2.Util.PlaySound(step == 3 || step == 2 ? MadaraSounds.woodHeavy : MadaraSounds.woodBurst, gameObject);
                if (base.isAuthority)
                {
                    Strike();
                }
            }

            if (base.isAuthority && base.fixedAge >= duration)
            {
                outer.SetNextStateToMain();
            }
        }

        // Steps 0 and 1 and the air swings cut along lines, step 2 blasts at the spike point and step 3
        // sweeps a long line that also binds.
        void Strike()
        {
            // One crit roll is shared by every hit of this strike.
            bool crit = RollCrit();
            // In the air step % 2 is used, so steps 2 and 3 reuse the two air entries.
            float damage = (air ? MadaraStaticValues.woodAirDamage[step % 2]
                : MadaraStaticValues.woodDamage[step]) * damageStat;
            Vector3 origin = characterBody.footPosition;
            // The sweep runs from the hit frame to the end frame.
            float time = Mathf.Max(0.05f, endAt - hitAt);

            if (air)
            {
                Line(origin + Vector3.up * 0.5f, facing, length: MadaraStaticValues.woodAirLength
                , damage: damage, crit: crit,time: time);
                return;
            }
            switch (step)
            {
                case 0:
                    Line(origin + Vector3.up * 1f, facing, length: MadaraStaticValues.rootLength, damage: damage,
                        crit: crit, time: time);
                    break;

                case 1:
                    Line(origin + Vector3.up * 1f, facing, length: MadaraStaticValues.rootLength2, damage: damage,
                        crit: crit, time: time);
                    // A second, shorter branch to the side.
                    Vector3 fork = Quaternion.AngleAxis(-16f, Vector3.up) * facing;
                    Line(origin + Vector3.up * 1f, fork, length: MadaraStaticValues.branchLength, damage: damage, crit: crit,
                        time: time * 0.5f);
                    break;

                case 2:
                    // No falloff, so every target inside spikeRadius takes full damage and is
                    // pushed straight up by spikeLift, while the caster is never hit.
                    BlastAttack blast = new BlastAttack
                    {
                        attacker = gameObject,
                        inflictor = gameObject,
                        teamIndex = GetTeam(),
                        attackerFiltering = AttackerFiltering.NeverHitSelf,
                        position = spikePoint + Vector3.up * 1.5f,
                        radius = MadaraStaticValues.spikeRadius,
                        falloffModel = BlastAttack.FalloffModel.None,
                        baseDamage = damage,
                        baseForce = 0f,
                        bonusForce = Vector3.up * MadaraStaticValues.spikeLift,
                        crit = crit,
                        damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic,
                            DamageSource.Primary),
                        procCoefficient = 1f
                    };
                    DamageAPI.AddModdedDamageType(blast, MadaraDamage.wood);
                    blast.Fire();

                    if (MadaraAssets.landDust)
                    {
                        EffectManager.SpawnEffect(MadaraAssets.landDust, new EffectData
                        {
                            origin = spikePoint,
                            scale = 2.2f,
                        }, true);
                    }
                    break;

                case 3:
                    if (MadaraAssets.woodThicket)
                    {
                        EffectManager.SpawnEffect(MadaraAssets.woodThicket, new EffectData
                        {
                            origin = origin + facing * MadaraStaticValues.woodAhead,
                            rotation = RoR2.Util.QuaternionSafeLookRotation(facing),
                            genericFloat = MadaraStaticValues.thicketStand,
                            scale = 1f,
                            rootObject = gameObject,
                        }, true);
                    }
                    // This sweep uses a fixed speed of 158.33334 and height 7 rather than the
                    // swing's timing, and tags hits with both the wood and bind damage types.
                    CutSweep.Along(gameObject, new List<Vector3>
                    {
                        origin + Vector3.up * 1.5f,
                        origin + Vector3.up * 1.5f + facing * MadaraStaticValues.thicketLength,
                    }, damage, crit, GetTeam(), 158.33334f, MadaraStaticValues.thicketWidth, 7f,
                        DamageSource.Primary, new[] { MadaraDamage.wood, MadaraDamage.woodBind });
                    if (MadaraAssets.landDust)
                    {
                        EffectManager.SpawnEffect(MadaraAssets.landDust, new EffectData
                        {
                            origin = origin + facing * 8f,
                            scale = 4f,
                        }, true);
                    }
                    break;
            }
        }

        // One straight cut along the line, with the wood damage type added.
        void Line(Vector3 from, Vector3 way, float length, float damage, bool crit, float time)
        {
            // A two-point path from the start to the end of the line; its speed is length over
            // time, so a 12-unit line over 0.12 seconds gives 100.
            CutSweep.Along(gameObject, new List<Vector3>
            {
                from,
                from + way * length,
            }, damage, crit, GetTeam(), length / time, MadaraStaticValues.rootWidth, MadaraStaticValues.rootHeight,
                DamageSource.Primary, new[] { MadaraDamage.wood });
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Any state may take over once the swing is nearly done.
            return base.fixedAge >= Mathf.Min(duration * 0.85f, endAt + 0.05f)
                ? InterruptPriority.Any
                : InterruptPriority.Skill;
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(step);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            step = reader.ReadInt32();
        }
    }

    // A cast at the aimed ground point: a ring of thickets and one blast that roots.
    public class JukaiKotan : BaseSkillState, IFormState
    {
        float duration;
        bool fired;

        public override void OnEnter()
        {
            base.OnEnter();
            // Only half of attack speed counts, and the divisor never drops below 1: at attack
            // speed 3 it is 2, so a base of 1.0 lasts 0.5, while low attack speed never makes the
            // cast longer.
            duration = MadaraStaticValues.forestDuration / Mathf.Max(1f, attackSpeedStat * 0.5f + 0.5f);
            PlayCrossfade("FullBody, Override", "WoodCast", "Roll.playbackRate", duration, 0.05f);
            StartAimMode(duration + 0.3f);
            RoR2.Util.PlaySound(MadaraSounds.swing, gameObject);
            MadaraVoice.Call(gameObject, MadaraVoiceLines.Forest, false);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (base.characterMotor && base.isAuthority)
            {
                base.characterMotor.moveDirection *= 0.4f;
            }

            // forestShare sets the fraction of the cast after which the blast fires.
            if (!fired && base.fixedAge >= duration * MadaraStaticValues.forestShare)
            {
                fired = true;
                RoR2.Util.PlaySound(MadaraSounds.woodHeavy, gameObject);
                if (base.isAuthority)
                {
                    Burst();
                }
            }

            if (base.isAuthority && base.fixedAge >= duration)
            {
                outer.SetNextStateToMain();
            }
        }

        void Burst()
        {
            // The blast lands where the crosshair is aimed, on the ground.
            Ray aim = GetAimRay();
            Vector3 toward = Targets.AimPoint(gameObject, aim, MadaraStaticValues.forestRange);
            Vector3 point = Targets.Ground(toward, 30f);

            // Three thickets around the point, each facing inward.
            Vector3 horizontal = new Vector3(aim.direction.x, 0f, aim.direction.z);
            Vector3 ahead = horizontal.sqrMagnitude > 0.0001f ? horizontal.normalized : transform.forward;
            if (MadaraAssets.woodThicket)
            {
                for (int i = 0; i < 3; i++)
                {
                    // The angles are 60, 180 and 300 degrees from the aim; each thicket sits
                    // 7.45875 out from the point against its inward direction, so at 180 it stands
                    // beyond the point and faces back toward the caster.
                    Vector3 inward = Quaternion.AngleAxis(i * 360f / 3f + 360f / (2f * 3f), Vector3.up) * ahead;
                    EffectManager.SpawnEffect(MadaraAssets.woodThicket, new EffectData
                    {
                        origin = point - inward * 7.45875f,
                        rotation = RoR2.Util.QuaternionSafeLookRotation(inward),
                        genericFloat = MadaraStaticValues.forestStand,
                        scale = 0.75f,
                        rootObject = gameObject,
                    }, true);
                }
            }
            if (MadaraAssets.landDust)
            {
                EffectManager.SpawnEffect(MadaraAssets.landDust, new EffectData
                {
                    origin = point,
                    scale = 4.5f,
                }, true);
            }
            // Centred two units above the ground point, with no falloff and a fixed upward bonus
            // force of 900; it is tagged as a secondary-skill hit.
            BlastAttack thicket = new BlastAttack
            {
                attacker = gameObject, inflictor = gameObject,
                teamIndex = GetTeam(), attackerFiltering = AttackerFiltering.NeverHitSelf,
                position = point + Vector3.up * 2f,
                radius = MadaraStaticValues.forestRadius,
                falloffModel = BlastAttack.FalloffModel.None,
                baseDamage = MadaraStaticValues.forestDamage * damageStat, baseForce = 0f,
                bonusForce = Vector3.up * 900f,
                crit = base.RollCrit(),
                damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic,
                    DamageSource.Secondary),
                procCoefficient = 1f
            };
            DamageAPI.AddModdedDamageType(thicket, MadaraDamage.wood);
            DamageAPI.AddModdedDamageType(thicket, MadaraDamage.woodBind);
            thicket.Fire();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Once the blast has fired, any state may interrupt, even while the cast animation is
            // still running.
            return fired ? InterruptPriority.Any : InterruptPriority.Skill;
        }
    }
}
