/*
 * Builds the Susanoo melee attacks. ArmPrimary and PerfectPrimary receive their combo step from a
 * stepped skill and serialize it. On the authority they hand straight over to ArmSwing or
 * PerfectSwing with the step modulo 4. Each swing fills in per-step values; SusanooBlow then sets
 * the contact window, runs the shared melee setup, and passes piece clip names and a speed to
 * SusanooPieces.Play. SusanooBlow also spawns one slash effect at the hit moment, and the Perfect
 * swing replaces it with a set of configured slashes.
 */
using System.Linq;
using EntityStates;
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    /// <summary>
    /// One of the spirit's blows: this state trains the pieces' clips, plays the
    /// swing, and strikes.
    /// </summary>
    public abstract class SusanooBlow : Modules.BaseStates.BaseMeleeAttack, Forms.IFormState
    {
        protected string state;
        protected string pieceTake;
        protected int clipFrames = 22;
        protected GameObject[] piecePrefabs = System.Array.Empty<GameObject>();
        protected float hitShare = 0.45f;
        protected float slashReach;
        bool slashed;

        public override void OnEnter()
        {
            // the contact band sits at the committed section of the clip and is
            // set before the shared melee state reads it
            attackStartPercentTime = hitShare;
            // Contact lasts 12% of the duration from hitShare, so hitShare 0.45 gives a window
            // from 45% to 57%.
            attackEndPercentTime = hitShare + 0.12f;
            damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Primary);
            swingSoundString = MadaraSounds.susanooSwing;
            hitSoundString = "";
            // Falls back to no impact sound when the asset is missing.
            impactSound = MadaraAssets.hitSound != null ? MadaraAssets.hitSound.index : NetworkSoundEventIndex.Invalid;
            hitEffectPrefab = MadaraAssets.hitEffect;
            playbackRateParam = "Roll.playbackRate";
            base.OnEnter();
            // the limbs train with the shared body — clips are sampled at 30 fps,
            // so the same frame count over the same duration lands every beat
            // on the body's bone
            float speed = clipFrames / 30f / Mathf.Max(0.05f, duration);
            // For 22 frames over 0.5 s, speed is 22/30/0.5 ≈ 1.47, and duration·speed ≈ 0.73 s,
            // the clip's full length. A null pieceTake passes a null clip name.
            foreach (GameObject prefab in piecePrefabs)
                Components.SusanooPieces.Play(prefab, characterBody, pieceTake == null ? null : PieceName(prefab) + "_" + pieceTake, speed, duration * speed);
        }

        static string PieceName(GameObject prefab)
        {
            // Any prefab other than the arms or the sword maps to Half.
            if (prefab == MadaraAssets.susanooArmsPrefab) return "Arms";
            if (prefab == MadaraAssets.susanooSwordPrefab) return "Sword";
            return "Half";
        }

        protected override void ModifyOverlapAttack(OverlapAttack overlap)
        {
            base.ModifyOverlapAttack(overlap);
            DamageAPI.AddModdedDamageType(overlap, MadaraDamage.susanoo);
        }

        protected override void PlayAttackAnimation()
        {
            PlayCrossfade("FullBody, Override", state, "Roll.playbackRate", duration, 0.05f);
        }

        protected override void PlaySwingEffect()
        {
            // the swing is the hand's; the slash is spawned separately
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Fires once, when the stopwatch passes hitShare of the duration, and only for swings
            // with a reach. Every instance marks it done, but only the authority spawns it.
            if (!slashed && slashReach > 0f && stopwatch >= duration * hitShare)
            {
                slashed = true;
                if (isAuthority && MadaraAssets.susanooSlash)
                    Slash();
            }
        }

        protected virtual void Slash()
        {
            Vector3 facing = characterDirection ? characterDirection.forward : transform.forward;
            // Even swings roll the slash +24° and odd ones −24°. The slash is pitched −38°, raised
            // 22% of reach, and scaled to 1.3× reach.
            float roll = (swingIndex % 2 == 0 ? 1f : -1f) * 24f;
            EffectManager.SpawnEffect(MadaraAssets.susanooSlash, new EffectData
            {
                origin = characterBody.footPosition + Vector3.up * (slashReach * 0.22f),
                rotation = Util.QuaternionSafeLookRotation(facing) * Quaternion.Euler(-38f, 0f, roll),
                scale = slashReach * 1.3f
            }, true);
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Locked to Skill priority until hitShare + 0.2 of the duration, capped at 0.9. So
            // hitShare 0.45 unlocks at 65%, and 0.8 unlocks at 90%.
            return stopwatch < duration * Mathf.Min(0.9f, hitShare + 0.2f) ? InterruptPriority.Skill : InterruptPriority.Any;
        }
    }

    public class ArmPrimary : BaseSkillState, RoR2.Skills.SteppedSkillDef.IStepSetter, Forms.IFormState
    {
        public int step;

        public void SetStep(int i)
        {
            step = i;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Does no work itself: the authority replaces it at once with the swing for step
            // modulo 4.
            if (isAuthority)
                outer.SetNextState(new ArmSwing { swingIndex = step % 4 });
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }

        /// <summary>
        /// Writes step so other instances receive the same combo position.
        /// </summary>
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

    public class ArmSwing : SusanooBlow
    {
        /// <summary>
        /// Parallel tables by swing give the clip take and its frame count; the fourth swing uses
        /// cmb05 with 26 frames.
        /// </summary>
        static readonly string[] takes = { "cmb01", "cmb02", "cmb03", "cmb05" };
        static readonly int[] frames = { 22, 22, 22, 26 };

        public override void OnEnter()
        {
            // Clamped so an out-of-range swingIndex cannot read past the tables.
            int s = Mathf.Clamp(swingIndex, 0, takes.Length - 1);
            hitboxGroupName = "SusanooArmGroup";
            state = "ArmSwing" + (s + 1);
            pieceTake = takes[s];
            clipFrames = frames[s];
            // Both the arm and sword pieces follow this swing.
            piecePrefabs = new[] { MadaraAssets.susanooArmsPrefab, MadaraAssets.susanooSwordPrefab };
            damageCoefficient = MadaraStaticValues.armDamage[s];
            baseDuration = MadaraStaticValues.armDurations[s];
            hitShare = MadaraStaticValues.armHitShare[s];
            slashReach = MadaraStaticValues.armReach;
            procCoefficient = 1f;
            // The fourth swing pushes harder and holds hit-stop longer.
            pushForce = s == 3 ? 1200f : 400f;
            hitStopDuration = s == 3 ? 0.08f : 0.05f;
            attackRecoil = 0.8f;
            hitHopVelocity = 4f;
            base.OnEnter();
            // Gives a 40% chance of a voice line on the fourth swing.
            if (s == 3)
                Modules.StormVoice.Say(gameObject, MadaraVoiceLines.Strike, chance: 0.4f);
        }
    }

    public class PerfectPrimary : BaseSkillState, RoR2.Skills.SteppedSkillDef.IStepSetter, Forms.IFormState
    {
        public int step;

        public void SetStep(int i)
        {
            step = i;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            if (isAuthority)
                outer.SetNextState(new PerfectSwing { swingIndex = step % 4 });
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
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

    public class PerfectSwing : SusanooBlow
    {
        static readonly int[] frames = { 26, 26, 36, 30 };

        public override void OnEnter()
        {
            int s = Mathf.Clamp(swingIndex, 0, 3);
            // Leaves piecePrefabs at its empty default, so no piece clips are played for these
            // swings.
            hitboxGroupName = "PerfectGroup";
            state = "SusSwing" + (s + 1);
            clipFrames = frames[s];
            damageCoefficient = MadaraStaticValues.perfectDamage[s];
            baseDuration = MadaraStaticValues.perfectDurations[s];
            hitShare = MadaraStaticValues.perfectHitShare[s];
            slashReach = MadaraStaticValues.perfectReach;
            procCoefficient = 1f;
            pushForce = s == 3 ? 2400f : 900f;
            hitStopDuration = s == 3 ? 0.10f : 0.06f;
            attackRecoil = 1.2f;
            hitHopVelocity = 0f;
            base.OnEnter();
            // Replaces the swing sound that SusanooBlow.OnEnter assigned.
            swingSoundString = MadaraSounds.perfectSwing;
            if (s == 3)
                Modules.StormVoice.Say(gameObject, MadaraVoiceLines.Strike, chance: 0.5f);
        }

        protected override void Slash()
        {
            Vector3 facing = characterDirection ? characterDirection.forward : transform.forward;
            // Facing is flattened to horizontal, with world forward as the fallback when nothing
            // is left, so the slashes stay level.
            facing.y = 0f;
            Quaternion flatFacing = Util.QuaternionSafeLookRotation(facing.sqrMagnitude > 0.0001f ? facing.normalized : Vector3.forward);
            int blow = Mathf.Clamp(swingIndex, 0, 3);
            // Spawns one slash per perfectSlashes entry for this blow. Each is placed at the feet
            // plus its centre rotated by the facing, oriented by its own forward and up, and
            // scaled to 1.5× its reach. A blow with no entries spawns none.
            foreach (MadaraStaticValues.SusanooSlash s in MadaraStaticValues.perfectSlashes)
            {
                if (s.blow != blow) continue;
                EffectManager.SpawnEffect(MadaraAssets.susanooSlash, new EffectData
                {
                    origin = characterBody.footPosition + flatFacing * s.centre,
                    rotation = flatFacing * Quaternion.LookRotation(s.forward, s.up),
                    scale = s.reach * 1.5f
                }, true);
            }
        }
    }
}
