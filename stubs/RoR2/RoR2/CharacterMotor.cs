// Stand-in for the game's CharacterMotor: a capsule moved each fixed step by velocity, gravity, root motion and forces,
// landing on world-layer colliders and stopping at walls.
using System;
using KinematicCharacterController;
using UnityEngine;

namespace RoR2
{
    // Moves after the states and components of the step have steered it.
    [DefaultExecutionOrder(500)]
    public partial class CharacterMotor : BaseCharacterController
    {
        public const float gravity = -30f;
        const float skin = 0.02f, lift = 0.05f, snap = 0.1f, walkable = 0.7f, step = 0.3f;

        public Vector3 velocity, moveDirection, rootMotion;
        public float airControl = 0.25f, mass = 100f, gravityScale = 1f, walkSpeedPenaltyCoefficient = 1f;
        public bool disableAirControlUntilCollision, isAirControlForced;
        public int jumpCount;
        public bool isGrounded { get; private set; }
        public CharacterGravityParameters gravityParameters { get; set; }
        public CharacterFlightParameters flightParameters { get; set; }

        public CharacterBody body => GetComponent<CharacterBody>();
        public float walkSpeed { get { var b = body; return (b ? b.moveSpeed : 7f) * walkSpeedPenaltyCoefficient; } }
        public float acceleration { get { var b = body; return b ? b.acceleration : 80f; } }
        public bool useGravity => gravityParameters.CheckShouldUseGravity();
        public bool isFlying => flightParameters.CheckShouldUseFlight();

        CapsuleCollider capsule => GetComponent<CapsuleCollider>();
        public float capsuleRadius { get { var c = capsule; return c ? c.radius * Mathf.Max(transform.lossyScale.x, transform.lossyScale.z) : 0.5f; } }
        public float capsuleHeight { get { var c = capsule; return Mathf.Max(2f * capsuleRadius, c ? c.height * transform.lossyScale.y : 1.8f); } }
        Vector3 Foot(Vector3 pos)
        {
            var c = capsule;
            return pos + (c ? transform.TransformPoint(c.center) - transform.position : Vector3.zero) - new Vector3(0f, capsuleHeight * 0.5f, 0f);
        }

        public void Awake() { var m = Motor; }

        public void Start() => isGrounded = ProbeGround(transform.position, snap, out _);

        public void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            PreMove(dt);
            Move(dt);
        }

        void PreMove(float dt)
        {
            float accel = acceleration;
            if (isAirControlForced || !isGrounded) accel *= disableAirControlUntilCollision ? 0f : airControl;
            Vector3 dir = moveDirection;
            if (!isFlying) dir.y = 0f;
            Vector3 target = dir * walkSpeed;
            if (!isFlying) target.y = velocity.y;
            velocity = Vector3.MoveTowards(velocity, target, accel * dt);
            if (useGravity)
            {
                velocity.y += gravity * gravityScale * dt;
                if (isGrounded) velocity.y = Mathf.Max(velocity.y, 0f);
            }
        }

        /// <summary>
        /// Moves the transform directly, using its own sphere casts against the world layer; in the
        /// game the Kinematic Character Controller motor solves movement and collisions through the
        /// controller's callbacks.
        /// </summary>
        void Move(float dt)
        {
            var kcm = Motor;
            bool unground = false;
            if (kcm)
            {
                unground = kcm.MustUnground();
                kcm.mustUnground = false;
                kcm.mustUngroundTimer -= dt;
            }
            Vector3 delta = velocity * dt + rootMotion;
            rootMotion = Vector3.zero;
            Vector3 pos = transform.position;

            Vector3 flat = new Vector3(delta.x, 0f, delta.z);
            for (int pass = 0; pass < 2 && flat.sqrMagnitude > 1e-10f; pass++)
            {
                float length = flat.magnitude;
                Vector3 dir = flat / length;
                if (!CastWall(pos, dir, length + skin, out RaycastHit hit)) { pos += flat; break; }
                float allowed = Mathf.Max(0f, hit.distance - skin);
                pos += dir * allowed;
                Vector3 n = hit.normal;
                n.y = 0f;
                n = n.normalized;
                flat = dir * (length - allowed);
                flat -= n * Vector3.Dot(flat, n);
                float into = Vector3.Dot(velocity, n);
                if (into < 0f) velocity -= n * into;
                disableAirControlUntilCollision = false;
            }

            bool wasGrounded = isGrounded;
            Vector3 impact = velocity;
            float dy = delta.y;
            if (dy > 0f)
            {
                if (CastUp(pos, dy + skin, out RaycastHit ceiling))
                {
                    dy = Mathf.Max(0f, ceiling.distance - lift - skin);
                    velocity.y = Mathf.Min(velocity.y, 0f);
                }
                pos.y += dy;
                isGrounded = false;
            }
            else if (ProbeGround(pos, -dy + (wasGrounded && !unground ? snap : skin), out float drop))
            {
                // While forced off the ground the feet still stop at it, but do not stand on it.
                pos.y -= unground ? Mathf.Min(drop, -dy) : drop;
                isGrounded = !unground;
                if (velocity.y < 0f) velocity.y = 0f;
            }
            else
            {
                pos.y += dy;
                isGrounded = false;
            }
            transform.position = pos;
            if (isGrounded && !wasGrounded) OnLanded(impact);
        }

        // True when walkable ground is within distance below the feet; drop is how far the feet move down to it.
        bool ProbeGround(Vector3 pos, float distance, out float drop)
        {
            drop = 0f;
            float r = capsuleRadius * 0.9f;
            Vector3 start = Foot(pos) + new Vector3(0f, r + lift, 0f);
            if (!Physics.SphereCast(start, r, Vector3.down, out RaycastHit hit, distance + lift, LayerIndex.world.mask, QueryTriggerInteraction.Ignore)
                || hit.normal.y < walkable) return false;
            drop = hit.distance - lift;
            return true;
        }

        bool CastUp(Vector3 pos, float distance, out RaycastHit hit)
        {
            float r = capsuleRadius * 0.9f;
            Vector3 start = Foot(pos) + new Vector3(0f, capsuleHeight - r - lift, 0f);
            return Physics.SphereCast(start, r, Vector3.up, out hit, distance + lift, LayerIndex.world.mask, QueryTriggerInteraction.Ignore);
        }

        bool CastWall(Vector3 pos, Vector3 dir, float distance, out RaycastHit best)
        {
            best = default;
            bool found = false;
            float r = capsuleRadius * 0.95f, h = capsuleHeight;
            Vector3 foot = Foot(pos);
            float low = Mathf.Min(r + step, h * 0.5f), high = Mathf.Max(low, h - r);
            for (int i = 0; i < 2; i++)
            {
                Vector3 start = foot + new Vector3(0f, i == 0 ? low : high, 0f);
                if (Physics.SphereCast(start, r, dir, out RaycastHit hit, distance, LayerIndex.world.mask, QueryTriggerInteraction.Ignore)
                    && Mathf.Abs(hit.normal.y) < walkable && (!found || hit.distance < best.distance))
                {
                    best = hit;
                    found = true;
                }
            }
            return found;
        }

        void OnLanded(Vector3 impact)
        {
            jumpCount = 0;
            disableAirControlUntilCollision = false;
            FallDamage(impact);
        }

        // As the game's fall damage: past jump power + 20, up to the full health at 60 more; non-lethal.
        void FallDamage(Vector3 impact)
        {
            var b = body;
            if (!b || (b.bodyFlags & CharacterBody.BodyFlags.IgnoreFallDamage) != 0) return;
            float over = Mathf.Max(-impact.y - (b.jumpPower + 20f), 0f);
            var health = b.healthComponent;
            if (over <= 0f || !health) return;
            health.TakeDamage(new DamageInfo
            {
                damage = Mathf.Clamp01(over / 60f) * b.maxHealth,
                damageType = DamageType.NonLethal | DamageType.FallDamage,
                position = b.footPosition,
                procCoefficient = 0f,
            });
        }

        public void ApplyForce(Vector3 force, bool alwaysApply = false, bool disableAirControlUntilCollision = false)
        {
            if (mass == 0f) return;
            Vector3 change = force / mass;
            if (isGrounded && !alwaysApply && change.y < 6f) change.y = 0f;
            if (change.y > 0f) Motor.ForceUnground();
            velocity += change;
            if (disableAirControlUntilCollision) this.disableAirControlUntilCollision = true;
        }
    }
}
