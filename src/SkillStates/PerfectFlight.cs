/*
 * Timed flight for the perfect form. OnEnter adds one channeled anti-gravity granter and one
 * flight granter and sets air control to 1. On the authority it also launches a dash along the
 * clamped aim and fires a takeoff blast. Each tick blends the dash into player steering and lets
 * the primary, secondary and special skills fire mid-flight. The state returns to main on a fresh
 * utility press after 0.65 seconds, or at 5.35 seconds. OnExit removes the granters and restores
 * the saved air control, guarded by grantedFlight so the counts stay balanced.
 */
using EntityStates;
using R2API;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    public class PerfectFlight : BaseState, IFormState
    {
        /// <summary>
        /// The Weapon state machine. While it runs anything other than Idle, this state leaves the
        /// full-body animation alone.
        /// </summary>
        private EntityStateMachine weapon;
        private FlightTilt tilt;
        /// <summary>
        /// Holds the name of the clip last started, so Animate does not restart a clip that is
        /// already playing.
        /// </summary>
        private string playing;
        /// <summary>
        /// Set once utility is let go, so the press that began the flight cannot also end it.
        /// </summary>
        private bool released;
        private bool flying;
        private float airControl;
        private bool grantedFlight;
        private Vector3 dash;

        public override void OnEnter()
        {
            base.OnEnter();
            weapon = EntityStateMachine.FindByCustomName(gameObject, "Weapon");

            tilt = FlightTilt.On(characterBody);
            if (tilt) tilt.flying = true;

            PlayCrossfade("FullBody, Override", "SusFly", 0.15f);
            playing = "SusFly";
            flying = true;
            Util.PlaySound(MadaraSounds.leap, gameObject);
            MadaraMod.Modules.StormVoice.Say(gameObject, MadaraVoiceLines.PerfectStrike, 0.4f, false);

            if (characterMotor)
            {
                CharacterGravityParameters gravity = characterMotor.gravityParameters;
                // The parameters are read, changed and written back; OnExit undoes each increment.
                gravity.channeledAntiGravityGranterCount++;
                characterMotor.gravityParameters = gravity;
                CharacterFlightParameters flight = characterMotor.flightParameters;
                flight.channeledFlightGranterCount++;
                characterMotor.flightParameters = flight;
                grantedFlight = true;

                // Saved so OnExit can restore the body's own air control.
                airControl = characterMotor.airControl;
                characterMotor.airControl = 1f;
            }

            if (isAuthority && characterMotor)
            {
                bool grounded = characterMotor.isGrounded;
                // Releases ground contact for 0.1 seconds so the upward dash can leave the floor.
                characterMotor.Motor.ForceUnground(0.1f);

                Vector3 aim = inputBank ? inputBank.aimDirection : transform.forward;
                Vector3 horizontal = new Vector3(aim.x, 0f, aim.z);
                horizontal = horizontal.sqrMagnitude > 0.0001f ? horizontal.normalized : transform.forward;
                float pitch = Mathf.Asin(Mathf.Clamp(aim.normalized.y, -1f, 1f)) * Mathf.Rad2Deg;
                // From the ground the dash rises at least 12 degrees; in the air it may dip 15
                // degrees; both top out at 35. Aiming level from the ground gives 12.
                pitch = Mathf.Clamp(pitch, grounded ? 12f : -15f, 35f);
                // Negated because a positive angle about the right axis tilts the vector down.
                dash = Quaternion.AngleAxis(-pitch, Vector3.Cross(Vector3.up, horizontal)) * horizontal;

                characterMotor.velocity = dash * MadaraStaticValues.flightDashSpeed;
                TakeOff();
            }
        }

        private void TakeOff()
        {
            Vector3 launch = characterBody.footPosition;
            BlastAttack burst = new BlastAttack
            {
                attacker = gameObject,
                inflictor = gameObject,
                teamIndex = GetTeam(),
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                position = launch,
                radius = MadaraStaticValues.takeoffRadius,
                falloffModel = BlastAttack.FalloffModel.None,
                baseDamage = MadaraStaticValues.takeoffDamage * damageStat,
                baseForce = 2200f,
                bonusForce = Vector3.up * 600f,
                crit = RollCrit(),
                damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Utility),
                procCoefficient = 1f
            };
            DamageAPI.AddModdedDamageType(burst, MadaraDamage.susanoo);
            burst.Fire();

            if (MadaraAssets.landDust)
                EffectManager.SpawnEffect(MadaraAssets.landDust, new EffectData { origin = launch, scale = 4.0499997f }, true);
            if (MadaraAssets.susanooBurst)
                EffectManager.SpawnEffect(MadaraAssets.susanooBurst, new EffectData { origin = launch, scale = 2.6f }, true);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            Animator animator = GetModelAnimator();
            if (animator) animator.SetFloat("aimWeight", 0f);

            // Animation runs on every instance; steering and skill input run only on the
            // authority.
            Animate();
            if (!isAuthority || !characterMotor) return;

            Steer();

            // Les premiers instants portent l'élan donné à la sortie; au-delà, le joueur dirige.
            if (fixedAge < MadaraStaticValues.flightDashTime)
            {
                // The blend weight is the squared share of the dash time. Halfway through, the
                // result is 75% dash velocity and 25% current velocity, so steering takes over
                // gradually.
                float carried = fixedAge / MadaraStaticValues.flightDashTime;
                characterMotor.velocity = Vector3.Lerp(dash * MadaraStaticValues.flightDashSpeed, characterMotor.velocity, carried * carried);
            }

            if (inputBank)
            {
                if (skillLocator)
                {
                    Use(skillLocator.primary, inputBank.skill1);
                    Use(skillLocator.secondary, inputBank.skill2);
                    Use(skillLocator.special, inputBank.skill4);
                }

                // Exiting needs utility to be released and then pressed again after 0.65 seconds.
                if (!inputBank.skill3.down) released = true;
                if (released && inputBank.skill3.justPressed && fixedAge > 0.65f)
                {
                    outer.SetNextStateToMain();
                    return;
                }
            }

            // Hard limit on the flight time.
            if (fixedAge >= 5.35f) outer.SetNextStateToMain();
        }

        /// <summary>
        /// Skills that need a key press fire only on the tick the button goes down. Others fire on
        /// every tick it is held, whenever they are ready.
        /// </summary>
        private static void Use(GenericSkill skill, InputBankTest.ButtonState button)
        {
            if (!skill) return;
            if (skill.mustKeyPress ? button.justPressed : button.down) skill.ExecuteIfReady();
        }

        private void Steer()
        {
            Vector3 move = inputBank ? inputBank.moveVector : Vector3.zero;
            Vector3 aim = inputBank ? inputBank.aimDirection : transform.forward;
            Vector3 horizontal = new Vector3(aim.x, 0f, aim.z);
            horizontal = horizontal.sqrMagnitude > 0.0001f ? horizontal.normalized : transform.forward;

            float speed = characterBody.moveSpeed * MadaraStaticValues.flightSpeedFactor;
            // Only input along the facing lets the aim pitch add height. Moving straight ahead
            // with an aim y of 0.5 adds half the speed upward; strafing adds none.
            float climb = Mathf.Max(0f, Vector3.Dot(move, horizontal));
            Vector3 flight = move * speed + Vector3.up * (aim.y * climb * speed);

            // Holding jump keeps the climb rate at least at flightClimb.
            if (inputBank && inputBank.jump.down)
                flight.y = Mathf.Max(flight.y, MadaraStaticValues.flightClimb);

            // Expresses the wanted velocity in units of walk speed, floored at 0.1 to avoid
            // dividing by zero.
            float reference = Mathf.Max(0.1f, characterMotor.walkSpeed);
            characterMotor.moveDirection = flight / reference;

            // The body faces the flat aim direction, not the direction of movement.
            if (characterDirection) characterDirection.moveVector = horizontal;
        }

        private void Animate()
        {
            // Clearing playing makes the flight clip start again once the weapon returns to Idle.
            if (weapon && !(weapon.state is Idle)) { playing = null; return; }
            if (!flying) return;

            Vector3 flatVelocity = characterMotor ? characterMotor.velocity : Vector3.zero;
            flatVelocity.y = 0f;
            Vector3 forward = characterDirection ? characterDirection.forward : transform.forward;
            // More than 4 units per second of flat speed along the facing picks the flying clip;
            // otherwise the hover clip plays.
            string wanted = Vector3.Dot(flatVelocity, forward) > 4f ? "SusFly" : "SusHover";
            if (wanted == playing) return;

            playing = wanted;
            PlayCrossfade("FullBody, Override", wanted, 0.25f);
        }

        public override void OnExit()
        {
            if (tilt) tilt.flying = false;
            if (characterMotor && grantedFlight)
            {
                CharacterGravityParameters gravity = characterMotor.gravityParameters;
                gravity.channeledAntiGravityGranterCount--;
                characterMotor.gravityParameters = gravity;
                CharacterFlightParameters flight = characterMotor.flightParameters;
                flight.channeledFlightGranterCount--;
                characterMotor.flightParameters = flight;
                characterMotor.airControl = airControl;
            }

            // Leaves a running weapon animation alone.
            if (!weapon || weapon.state is Idle)
                PlayCrossfade("FullBody, Override", "BufferEmpty", 0.3f);
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority() => flying ? InterruptPriority.Skill : InterruptPriority.PrioritySkill;
    }
}
