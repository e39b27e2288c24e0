using EntityStates;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    // The default movement, plus wall climbing: holding jump in the air against a wall holds him on
    // it without gravity and moves him along it, and at the top of a low wall he is lifted over.
    public class MadaraMain : GenericCharacterMain
    {
        // Height above his feet at which the wall is probed.
        const float chestHeight = 1.2f;

        // Probe height for the step over the top when the climb ends.
        const float shinHeight = 0.35f;

        // How far off vertical a surface may lean and still be climbed.
        const float maxWallNormalUp = 0.6f;

        // How quickly his wall velocity chases the direction he wants.
        const float wallAcceleration = 90f;

        // How quickly the wall direction follows a changing surface.
        const float wallTurnRate = 12f;

        /// <summary>
        /// Speed added straight into the wall on every climbing step on top of the wall velocity,
        /// so he keeps touching the surface.
        /// </summary>
        internal const float stickSpeed = 1f;

        const float stillSpeed = 0.5f;

        // How far ahead he steps when the top of the wall lets him over, as a fraction of his speed.
        const float ledgeForwardCoefficient = 0.5f;

        // Degrees a second the wall pose turns.
        const float headingTurnRate = 720f;

        // How far along the wall the aim must point before he is posed toward it.
        const float aimAlongWall = 0.35f;

        // Below this cosine of the angle between his aim and his movement, attacking ends the sprint.
        static readonly float attackSprintMinDot = Mathf.Cos(60f * Mathf.Deg2Rad);

        /// <summary>
        /// Degrees between his flat aim and his flat movement above which he backpedals; with the
        /// hysteresis below, he stops again at 90 or less.
        /// </summary>
        const float backpedalAngle = 110f;
        const float backpedalHysteresis = 20f;

        /// <summary>
        /// Animator layer for the wall clips; HasState looks the run and hang states up on this
        /// layer.
        /// </summary>
        const string wallLayer = "Wall, Override";
        const string runState = "WallRun";
        const string hangState = "WallHang";
        const string wallRunRate = "WallRun.playbackRate";
        const string wallHeadingParameter = "WallHeading";

        const string aimWeightParameter = "aimWeight";
        const float aimWeightRate = 8f;

        /// <summary>
        /// Crossfaded to on the wall layer when no wall clip is wanted.
        /// </summary>
        const string releaseState = "BufferEmpty";

        bool climbing;
        bool gravityOff;
        Vector3 intoWall;
        Vector3 wallVelocity;
        float heading;
        float targetHeading;
        bool snapHeading;
        string wallAnimation;
        /// <summary>
        /// 0 means the animator has not been searched yet, -1 means the parameter is absent, 1
        /// means it is present.
        /// </summary>
        int headingParameterFound;

        // The wall he was climbing when the previous state ended, used for this state's first update.
        Vector3 resumeWall;
        bool backpedaling;
        float aimWeight;
        EntityStateMachine weaponMachine;
        /// <summary>
        /// Below zero means no turn speed is saved; FaceWall saves it once, and ReleaseFacing
        /// restores it and sets this back to -1.
        /// </summary>
        float normalTurnSpeed = -1f;

        public override void OnEnter()
        {
            base.OnEnter();
            MadaraCast cast = GetComponent<MadaraCast>();
            if (cast)
            {
                // Every copy clears the handed-on wall, but only the owner uses it, because only
                // the owner runs UpdateClimbing.
                if (base.isAuthority)
                {
                    resumeWall = cast.wallInto;
                }
                cast.wallInto = Vector3.zero;
            }
        }

        public override void GatherInputs()
        {
            base.GatherInputs();
            // Attacking while aiming away from his movement drops the sprint.
            if (sprintInputReceived && hasInputBank && characterBody && Attacking())
            {
                // A zero move vector normalizes to zero, so the dot is 0 and below cos 60° = 0.5:
                // attacking while standing still also drops the sprint.
                Vector3 aim = inputBank.aimDirection; aim.y = 0f;
                Vector3 move = inputBank.moveVector; move.y = 0f;
                if (Vector3.Dot(aim.normalized, move.normalized) < attackSprintMinDot)
                    sprintInputReceived = false;
            }
        }

        bool Attacking()
        {
            // The utility button is not counted as attacking.
            return characterBody.shouldAim || inputBank.skill1.down
                || inputBank.skill2.down || inputBank.skill4.down;
        }

        // Off the wall and aiming, but not mid-swing with the gunbai and not in the perfect form.
        bool AimsOnTheMove()
        {
            return !climbing && characterBody && characterBody.shouldAim
                && !SwingingGunbai() && !MadaraSusanoo.IsPerfect(characterBody);
        }

        bool SwingingGunbai()
        {
            if (!weaponMachine)
            {
                weaponMachine = EntityStateMachine.FindByCustomName(gameObject, "Weapon");
            }
            return weaponMachine && (weaponMachine.state is GunbaiSwing || weaponMachine.state is GunbaiAirSwing);
        }

        public override void HandleMovements()
        {
            base.HandleMovements();
            if (!hasCharacterDirection || !AimsOnTheMove())
            {
                backpedaling = false;
                return;
            }

            Vector3 move = moveVector;
            move.y = 0f;
            // Too little input to give a direction; the backpedal flag keeps its last value.
            if (move.sqrMagnitude < 0.01f)
            {
                return;
            }

            // A smaller angle to stop backpedaling than to start, so the direction cannot flicker at
            // the threshold.
            Vector3 ahead = aimDirection;
            ahead.y = 0f;
            float off = Vector3.Angle(ahead, move);
            // A heading 100° off his aim starts no backpedal; once he is backpedaling it keeps him
            // backpedaling until the angle falls to 90°.
            backpedaling = off > (backpedaling ? backpedalAngle - backpedalHysteresis : backpedalAngle);
            if (!backpedaling)
            {
                // While backpedaling, the facing is left as the base movement set it.
                characterDirection.moveVector = move;
            }
        }

        // The aim weight eases in and out rather than snapping.
        void UpdateAimWeight()
        {
            aimWeight = Mathf.MoveTowards(aimWeight, AimsOnTheMove() ? 1f : 0f,
                aimWeightRate * Time.deltaTime);
            if (modelAnimator)
            {
                modelAnimator.SetFloat(aimWeightParameter, aimWeight);
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (isAuthority)
            {
                // The owner climbs from his own input.
                UpdateClimbing();
            }
            else
            {
                // Other copies infer the climb from his movement, only for pose and animation.
                UpdateRemoteClimbing(false);
            }

            if (climbing)
            {
                // Facing is also set in Update, so it is held at frame rate as well as at the
                // physics rate.
                FaceWall();
            }
            UpdateWallAnimation();
        }

        public override void Update()
        {
            base.Update();
            UpdateAimWeight();
            if (climbing)
            {
                FaceWall();
            }
            TurnOnWall();
        }

        public override void OnExit()
        {
            // Checked before StopClimbing, which clears the climbing flag.
            if (climbing && isAuthority)
            {
                // Handed on so the next main state can pick the wall back up.
                MadaraCast.Get(gameObject).wallInto = intoWall;
            }
            // Returns the anti-gravity count and the turn speed before the state is gone; without
            // this both would stay changed.
            StopClimbing();
            // With climbing now off, this crossfades the wall layer back to its release state.
            UpdateWallAnimation();
            base.OnExit();

            if (modelAnimator)
            {
                // The aim parameters are put back to neutral, with 0.5 as the centre of each
                // cycle.
                modelAnimator.SetFloat(aimWeightParameter, 0f);
                modelAnimator.SetFloat("aimPitchCycle", 0.5f);
                modelAnimator.SetFloat("aimYawCycle", 0.5f);
            }
        }

        // In the air against a wall the jump input is kept for climbing rather than spent on a jump.
        public override void ProcessJump()
        {
            if (hasCharacterMotor && jumpInputReceived && !characterMotor.isGrounded
                && FindWall(chestHeight, WallDirection(), out RaycastHit wall))
            {
                // Cleared so the base does not spend it on a jump.
                jumpInputReceived = false;
                return;
            }
            base.ProcessJump();
        }

        void UpdateClimbing()
        {
            if (!hasCharacterMotor || !hasInputBank)
            {
                StopClimbing();
                return;
            }

            bool wants = inputBank.jump.down && !characterMotor.isGrounded;
            RaycastHit wall = default;
            bool running = wants && FindWall(chestHeight, WallDirection(), out wall);
            // The handed-on wall serves only this state's first update.
            resumeWall = Vector3.zero;
            if (running)
            {
                Climb(wall);
                return;
            }

            if (climbing)
            {
                // Still holding jump while rising past the top of a low wall lifts him over it.
                bool rising = wallVelocity.y > 0.5f;
                Vector3 against = intoWall;
                StopClimbing();
                // The chest probe has missed while the shin probe still hits, so the wall top lies
                // between 0.35 and 1.2 above his feet.
                if (wants && rising && FindWall(shinHeight, against, out wall))
                {
                    // An upward kick of at least 9, plus a push over the top: at a move speed of 8
                    // that is 8 × 0.5 = 4 forward.
                    float step = Mathf.Max(MadaraStaticValues.climbLedgeBoost, ClimbSpeed());
                    characterMotor.velocity = Vector3.up * step + against * characterBody.moveSpeed * ledgeForwardCoefficient;
                }
            }
        }

        void Climb(RaycastHit wall)
        {
            Vector3 into = WallInto(wall);

            // First contact takes the wall direction at once and snaps the pose.
            if (!climbing)
            {
                climbing = true;
                intoWall = into;
                wallVelocity = Vector3.zero;
                targetHeading = 0f;
                snapHeading = true;
            }
            else
            {
                // Eased toward the surface met now, so a corner turns him over a few frames.
                intoWall = Vector3.Slerp(intoWall, into, 1f - Mathf.Exp(-wallTurnRate * Time.fixedDeltaTime))
                    .normalized;
            }

            SetGravity(false);

            // Pushing toward the wall climbs up it; pushing sideways moves along it.
            Vector3 move = moveVector;
            move.y = 0f;
            // Only input above 0.1 in length is normalized, so a light push stays light.
            if (move.sqrMagnitude > 0.01f)
            {
                move.Normalize();
            }

            // Pushing straight in gives along = 1 and climbs straight up at the climb speed;
            // pulling away gives −1 and climbs down.
            float along = Vector3.Dot(move, intoWall);
            Vector3 sideways = move - intoWall * along;
            float rise = ClimbSpeed();
            Vector3 intended = (Vector3.up * along + sideways) * rise;

            // At 90 a second and a 0.02 step, the velocity changes by at most 1.8 per step.
            wallVelocity = Vector3.MoveTowards(wallVelocity, intended, wallAcceleration * Time.fixedDeltaTime);
            characterMotor.velocity = wallVelocity + intoWall * stickSpeed;
            // Zeroed so the motor's own steering does not fight the wall velocity.
            characterMotor.moveDirection = Vector3.zero;
        }

        // His sprinting speed, whether or not he is sprinting, times 1.25.
        float ClimbSpeed()
        {
            if (!characterBody)
            {
                return moveSpeedStat * MadaraStaticValues.climbSpeedCoefficient;
            }
            float speed = characterBody.moveSpeed;
            // The move speed already includes the sprint bonus only while sprinting: at 7 with a
            // multiplier of 1.5 he climbs at 7 × 1.5 × 1.25 = 13.125.
            if (!characterBody.isSprinting)
            {
                speed *= characterBody.sprintingSpeedMultiplier;
            }
            return speed * MadaraStaticValues.climbSpeedCoefficient;
        }

        void StopClimbing()
        {
            // Also runs when gravity is off without a climb, so the anti-gravity count is always
            // given back.
            if (!climbing && !gravityOff)
            {
                return;
            }

            climbing = false;
            wallVelocity = Vector3.zero;
            SetGravity(true);
            ReleaseFacing();
        }

        // Horizontal, pointing into the wall.
        static Vector3 WallInto(RaycastHit wall)
        {
            Vector3 against = wall.normal;
            against.y = 0f;
            // FindWall only accepts normals with |y| below 0.6, so the level part has a length of
            // at least 0.8 before it is normalized.
            return -against.normalized;
        }

        // Only this state's own anti-gravity request is added and removed again.
        void SetGravity(bool on)
        {
            // The flag records whether this state holds one count, so repeated calls move the
            // shared counter by one at most.
            if (!hasCharacterMotor || gravityOff == !on)
            {
                return;
            }

            gravityOff = !on;
            CharacterGravityParameters gravity = characterMotor.gravityParameters;
            gravity.channeledAntiGravityGranterCount += on ? -1 : 1;
            characterMotor.gravityParameters = gravity;
        }

        // While climbing he faces into the wall rather than where the camera is aimed.
        void FaceWall()
        {
            if (!hasCharacterDirection)
            {
                return;
            }

            if (normalTurnSpeed < 0f)
            {
                normalTurnSpeed = characterDirection.turnSpeed;
                // Turn speed 0 keeps the base turning from pulling the forward he is given away
                // from the wall.
                characterDirection.turnSpeed = 0f;
            }
            characterDirection.moveVector = intoWall;
            characterDirection.forward = intoWall;
        }

        void ReleaseFacing()
        {
            if (normalTurnSpeed >= 0f && hasCharacterDirection)
            {
                characterDirection.turnSpeed = normalTurnSpeed;
            }
            normalTurnSpeed = -1f;
        }

        // The wall he is on, else the one he was on, else where he is moving, else where he is aimed.
        Vector3 WallDirection()
        {
            if (climbing)
            {
                return intoWall;
            }
            if (resumeWall.sqrMagnitude > 0.01f)
            {
                return resumeWall;
            }
            Vector3 towards = moveVector;
            towards.y = 0f;
            // With no movement to speak of, the flat aim is probed instead.
            if (towards.sqrMagnitude < 0.01f && hasInputBank)
            {
                towards = inputBank.aimDirection;
                towards.y = 0f;
            }
            return towards;
        }

        // On remote clients the motor belongs to somebody else, so contact is found from where he
        // is and how he is moving.
        const float remoteStickSpeed = 2f;
        const float remoteFallMargin = 1.5f;

        void UpdateRemoteClimbing(bool winged)
        {
            bool wasClimbing = climbing;
            climbing = false;
            // Downward speed still taken as clinging: climb speed plus 1.5 once on the wall, since
            // he may be climbing down, but only 2 for a fresh contact.
            float maxSinkSpeed = wasClimbing ? ClimbSpeed() + remoteFallMargin : remoteStickSpeed;

            // Passing true skips wall contact entirely.
            if (!winged && hasCharacterMotor && !characterMotor.isGrounded
                && estimatedVelocity.y >= -maxSinkSpeed)
            {
                Vector3 direction = wasClimbing
                    ? intoWall
                    : hasCharacterDirection ? characterDirection.forward : transform.forward;
                if (FindWall(chestHeight, direction, out RaycastHit wall))
                {
                    climbing = true;
                    Vector3 into = WallInto(wall);
                    intoWall = wasClimbing
                        ? Vector3.Slerp(intoWall, into, 1f - Mathf.Exp(-wallTurnRate * Time.fixedDeltaTime))
                            .normalized
                        : into;
                    // Only the part of his movement along the wall counts, and it drives the run
                    // clip and its rate.
                    wallVelocity = estimatedVelocity - intoWall * Vector3.Dot(estimatedVelocity, intoWall);
                    if (!wasClimbing)
                    {
                        targetHeading = 0f;
                        snapHeading = true;
                    }
                }
            }

            if (!climbing)
            {
                wallVelocity = Vector3.zero;
                if (wasClimbing)
                {
                    // Only a copy that was climbing has a saved turn speed to give back.
                    ReleaseFacing();
                }
            }
        }

        bool FindWall(float height, Vector3 direction, out RaycastHit hit)
        {
            direction.y = 0f;
            if (direction.sqrMagnitude < 0.01f || !hasCharacterMotor)
            {
                hit = default;
                return false;
            }
            Vector3 probeOrigin = characterBody.footPosition + Vector3.up * height;
            // The probe reaches 0.6 beyond his capsule radius.
            float reach = characterMotor.capsuleRadius + MadaraStaticValues.climbWallDistance;
            return Physics.Raycast(probeOrigin, direction.normalized, out hit, reach,
                       LayerIndex.world.mask, QueryTriggerInteraction.Ignore)
                && Mathf.Abs(hit.normal.y) < maxWallNormalUp;
        }

        // The pose on the wall follows where he is moving along it, or, held still while aiming, where
        // he aims along it; otherwise it keeps its last heading.
        void UpdateHeading(bool moving)
        {
            Vector3 toward = Vector3.zero;
            if (moving)
            {
                toward = wallVelocity;
            }
            else if (characterBody && characterBody.shouldAim && hasInputBank)
            {
                Vector3 aim = inputBank.aimDirection;
                Vector3 along = aim - intoWall * Vector3.Dot(aim, intoWall);
                // For a unit aim, 0.35 along the wall means about 20° or more off the wall's
                // normal.
                if (along.magnitude >= aimAlongWall)
                {
                    toward = along;
                }
            }
            if (toward.sqrMagnitude >= 0.0001f)
            {
                Vector3 wallRight = Vector3.Cross(Vector3.up, intoWall);
                // 0 is straight up and 180 straight down; moving toward the wall's right gives
                // −90.
                targetHeading = Mathf.Atan2(-Vector3.Dot(toward, wallRight), toward.y) * Mathf.Rad2Deg;
            }
            if (snapHeading)
            {
                // First frame on the wall: no turn to show.
                heading = targetHeading;
                snapHeading = false;
            }
        }

        void TurnOnWall()
        {
            if (!climbing)
            {
                return;
            }
            // DeltaAngle keeps the heading within −180 to 180.
            heading = Mathf.DeltaAngle(0f, Mathf.MoveTowardsAngle(heading, targetHeading, headingTurnRate * Time.deltaTime));

            Animator animator = modelAnimator;
            if (HasHeadingParameter(animator))
            {
                animator.SetFloat(wallHeadingParameter, heading);
            }
        }

        void UpdateWallAnimation()
        {
            Animator animator = modelAnimator;
            bool moving = wallVelocity.magnitude > 0.5f;

            string wanted = null;
            if (climbing)
            {
                UpdateHeading(moving);
                string state = moving ? runState : hangState;
                // A missing clip leaves nothing wanted, so the release state plays instead.
                if (HasState(animator, state)) wanted = state;
            }

            if (wanted != wallAnimation)
            {
                // Both null means there is nothing to crossfade.
                if (wanted != null || wallAnimation != null)
                {
                    PlayCrossfade(wallLayer, wanted ?? releaseState, 0.15f);
                }
                wallAnimation = wanted;
            }

            if (wanted != null && moving && animator)
            {
                // At least 1 so the divide stays finite; moving at 6 with a climb speed of 12
                // plays at 0.5, and the rate is held within 0.3 to 2.
                float run = Mathf.Max(1f, ClimbSpeed());
                animator.SetFloat(wallRunRate, Mathf.Clamp(wallVelocity.magnitude / run, 0.3f, 2f));
            }
        }

        static bool HasState(Animator animator, string state)
        {
            if (!animator)
            {
                return false;
            }
            int layer = animator.GetLayerIndex(wallLayer);
            return layer >= 0 && animator.HasState(layer, Animator.StringToHash(state));
        }

        // The animator is searched once for the heading parameter and the answer kept.
        bool HasHeadingParameter(Animator animator)
        {
            if (!animator)
            {
                return false;
            }
            if (headingParameterFound == 0)
            {
                // Set before the search so an absent parameter is never searched for again.
                headingParameterFound = -1;
                foreach (var parameter in animator.parameters)
                {
                    if (parameter.name == wallHeadingParameter)
                    {
                        headingParameterFound = 1;
                    }
                }
            }
            return headingParameterFound > 0;
        }
    }
}
