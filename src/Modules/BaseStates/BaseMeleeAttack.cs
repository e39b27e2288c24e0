/*
 * OnEnter builds one OverlapAttack from the protected tuning fields, scales the duration by attack
 * speed, and lets subclasses adjust the attack and play their animation. FixedUpdate advances a
 * stopwatch, fires inside the window between the start and end fractions of the duration, and
 * returns to the main state once the stopwatch reaches the duration. A hit runs
 * OnHitEnemyAuthority, which may start a hit pause that freezes the stopwatch. swingIndex is the
 * only field this class sends over the network.
 */
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Modules.BaseStates
{
    // A melee swing: one OverlapAttack on a hit box group, fired each fixed step of its window. A hit
    // pauses the swing (its stopwatch, motion and animation) for hitStopDuration.
    public abstract class BaseMeleeAttack : BaseSkillState
    {
        public int swingIndex;

        protected string hitboxGroupName = "SwordGroup";
        protected DamageTypeCombo damageType;
        protected float damageCoefficient = 3.5f;
        protected float procCoefficient = 1f;
        protected float pushForce = 300f;
        protected Vector3 bonusForce = Vector3.zero;
        protected float baseDuration = 1f;
        protected float attackStartPercentTime = 0.2f;
        protected float attackEndPercentTime = 0.4f;
        protected float earlyExitPercentTime = 0.4f;
        protected float hitStopDuration = 0.012f;
        protected float attackRecoil = 0.75f;
        protected float hitHopVelocity = 4f;
        protected string swingSoundString = "";
        protected string hitSoundString = "";
        protected string playbackRateParam = "Slash.playbackRate";
        protected GameObject hitEffectPrefab;
        protected NetworkSoundEventIndex impactSound = NetworkSoundEventIndex.Invalid;

        public float duration;
        protected float stopwatch;
        protected bool inHitPause;
        private bool hasFired;
        private float hitPauseTimer;
        private float pausedRate;
        private Vector3 storedVelocity;
        private Animator animator;
        private OverlapAttack attack;

        public override void OnEnter()
        {
            base.OnEnter();
            // A baseDuration of 1 at attack speed 2 gives 0.5 s, so the default 0.2 to 0.4 window
            // runs from 0.1 s to 0.2 s.
            duration = baseDuration / attackSpeedStat;
            animator = GetModelAnimator();
            // Aim mode lasts the swing plus half a second.
            StartAimMode(0.5f + duration, false);
            PlayAttackAnimation();
            attack = new OverlapAttack
            {
                damageType = damageType,
                attacker = gameObject,
                inflictor = gameObject,
                teamIndex = GetTeam(),
                damage = damageCoefficient * damageStat,
                procCoefficient = procCoefficient,
                hitEffectPrefab = hitEffectPrefab,
                forceVector = bonusForce,
                pushAwayForce = pushForce,
                hitBoxGroup = FindHitBoxGroup(hitboxGroupName),
                isCrit = RollCrit(),
                impactSound = impactSound,
            };
            // Runs after every default is set, so subclass changes here win.
            ModifyOverlapAttack(attack);
        }

        protected virtual void ModifyOverlapAttack(OverlapAttack attack) { }

        protected abstract void PlayAttackAnimation();

        protected virtual void PlaySwingEffect() { }

        // The hit sound, a small hop in the air, and the hit pause.
        protected virtual void OnHitEnemyAuthority()
        {
            if (!string.IsNullOrEmpty(hitSoundString)) Util.PlaySound(hitSoundString, gameObject);
            if (characterMotor && !isGrounded && hitHopVelocity > 0f)
                characterMotor.velocity = new Vector3(characterMotor.velocity.x, Mathf.Max(characterMotor.velocity.y, hitHopVelocity), characterMotor.velocity.z);
            // No new pause starts during one. Otherwise the stored velocity and playback rate
            // would be overwritten with the paused zeros.
            if (inHitPause || hitStopDuration <= 0f) return;
            storedVelocity = characterMotor ? characterMotor.velocity : Vector3.zero;
            if (animator)
            {
                pausedRate = animator.GetFloat(playbackRateParam);
                animator.SetFloat(playbackRateParam, 0f);
            }
            // The pause shrinks with attack speed: 0.012 s at speed 2 lasts 0.006 s.
            hitPauseTimer = hitStopDuration / attackSpeedStat;
            inHitPause = true;
        }

        private void ExitHitPause()
        {
            inHitPause = false;
            if (characterMotor) characterMotor.velocity = storedVelocity;
            if (animator) animator.SetFloat(playbackRateParam, pausedRate);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (inHitPause)
            {
                hitPauseTimer -= Time.fixedDeltaTime;
                // Velocity and playback rate are forced to zero on every paused step, so nothing
                // else resumes them mid-pause.
                if (characterMotor) characterMotor.velocity = Vector3.zero;
                if (animator) animator.SetFloat(playbackRateParam, 0f);
                if (hitPauseTimer <= 0f) ExitHitPause();
            }
            else stopwatch += Time.fixedDeltaTime;

            // Every step inside the window fires; a window a long step skipped still fires once.
            if (stopwatch >= duration * attackStartPercentTime && (stopwatch <= duration * attackEndPercentTime || !hasFired))
            {
                if (!hasFired)
                {
                    hasFired = true;
                    Util.PlayAttackSpeedSound(swingSoundString, gameObject, attackSpeedStat);
                    PlaySwingEffect();
                    if (isAuthority) AddRecoil(-1f * attackRecoil, -2f * attackRecoil, -0.5f * attackRecoil, 0.5f * attackRecoil);
                }
                if (isAuthority && attack.Fire()) OnHitEnemyAuthority();
            }
            // Only the authority moves on to the main state. Paused time does not advance the
            // stopwatch, so each pause lengthens the swing.
            if (isAuthority && stopwatch >= duration) outer.SetNextStateToMain();
        }

        public override void OnExit()
        {
            // Leaving during a pause restores the stored velocity and playback rate.
            if (inHitPause) ExitHitPause();
            base.OnExit();
        }

        /// <summary>
        /// Uses the same paused-time stopwatch, so a hit pause also delays when the swing can be
        /// cut short by any state.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority() =>
            stopwatch >= duration * earlyExitPercentTime ? InterruptPriority.Any : InterruptPriority.Skill;

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // OnDeserialize reads swingIndex back in the same order, after the base data.
            writer.Write(swingIndex);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            swingIndex = reader.ReadInt32();
        }
    }
}
