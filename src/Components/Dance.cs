/*
 * Keeps a survivor's stacking buff on the server and moves three kinds of bodies around it. Init
 * must run once at load: it hooks damage dealt, a decay pass on every fixed update, a
 * movement-stat hook and a run-end reset of the three timing tables. Hits and blocks both reach
 * Add through one per-attacker, per-victim cooldown table. Decay reads the last-gain time that Add
 * writes and strips stacks one at a time. FlightTilt rotates a model about a raised pivot,
 * SusanooHold drags a seized body to a spot beside its holder, and LaunchFlight suspends fall
 * damage until the body lands.
 */
using System.Collections.Generic;
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.Components
{
    // The dance meter: buff stacks gained from hits (at most one per victim
    // every quarter second), capped at 60, losing one stack per second once
    // three seconds pass without a gain. Kept on the server; the buff count
    // carries it to the clients.
    public static class Dance
    {
        /// <summary>
        /// Keyed by attacker and victim health component, holding the fixed time of the last stack
        /// granted for that pair. A repeat hit on the same victim within danceEnemyInterval gives
        /// nothing, while a different victim still does. Prune trims it once it passes 400 entries.
        /// </summary>
        private static readonly Dictionary<(CharacterBody, HealthComponent), float> lastGiven =
            new Dictionary<(CharacterBody, HealthComponent), float>();
        /// <summary>
        /// Fixed time of each body's latest Add call, written even when the count was already
        /// capped. Decay waits danceHold past this before removing anything. A body stays in the
        /// table until it is destroyed, and then Decay drops it.
        /// </summary>
        private static readonly Dictionary<CharacterBody, float> lastGain = new Dictionary<CharacterBody, float>();
        /// <summary>
        /// Fixed time of the last stack Decay removed from each body, so removals are spaced
        /// danceDecay apart.
        /// </summary>
        private static readonly Dictionary<CharacterBody, float> lastLoss = new Dictionary<CharacterBody, float>();

        public static void Init()
        {
            GlobalEventManager.onServerDamageDealt += OnServerDamageDealt;
            // Clearing at run end keeps body references from one run out of the next.
            Run.onRunDestroyGlobal += run =>
            {
                lastGiven.Clear();
                lastGain.Clear();
                lastLoss.Clear();
            };
            // This stat hook handles two other buffs, a slow and a speed boost, not the stack
            // count.
            RecalculateStatsAPI.GetStatCoefficients += OnGetStatCoefficients;
            // Runs once per application fixed update for all bodies together, not once per body.
            RoR2Application.onFixedUpdate += Decay;
        }

        /// <summary>
        /// Raises the count by amount, clamped to danceMax. For example, 58 stacks with a cap of 60
        /// and amount 5 gives 60. The gain time is refreshed even when nothing was added, which
        /// postpones decay.
        /// </summary>
        public static void Add(CharacterBody body, int amount = 1)
        {
            // Negative amounts are ignored. Clients return here because only the server sets the
            // buff count.
            if (!NetworkServer.active || !body || !MadaraBuffs.danceBuff || amount < 0) return;

            int before = Count(body);
            int after = Mathf.Min(MadaraStaticValues.danceMax, before + amount);
            // The set is skipped when the clamp left the count unchanged.
            if (after > before)
                body.SetBuffCount(MadaraBuffs.danceBuff.buffIndex, after);
            lastGain[body] = Time.fixedTime;
        }

        /// <summary>
        /// For each tracked body whose last gain is at least danceHold old and which still has
        /// stacks, removes one stack if danceDecay has passed since the previous removal. With a
        /// hold of 3 and a decay of 1, a last gain at t=10 gives removals at t=13, 14, 15 and so
        /// on, until zero or a new gain.
        /// </summary>
        private static void Decay()
        {
            if (!NetworkServer.active || lastGain.Count == 0) return;

            float now = Time.fixedTime;
            // Destroyed bodies are removed after the loop, because the dictionary can't change
            // while it is being enumerated.
            List<CharacterBody> gone = null;
            foreach (KeyValuePair<CharacterBody, float> entry in lastGain)
            {
                CharacterBody body = entry.Key;
                if (!body)
                {
                    gone = gone ?? new List<CharacterBody>();
                    gone.Add(body);
                }
                else if (!(now - entry.Value < MadaraStaticValues.danceHold) && Count(body) > 0)
                {
                    // The negated test lets a removal happen this frame when there is no lastLoss
                    // entry or the entry is at least danceDecay old.
                    if (!lastLoss.TryGetValue(body, out float lost) || !(now - lost < MadaraStaticValues.danceDecay))
                    {
                        lastLoss[body] = now;
                        body.SetBuffCount(MadaraBuffs.danceBuff.buffIndex, Count(body) - 1);
                    }
                }
            }

            if (gone != null)
            {
                foreach (CharacterBody body in gone)
                {
                    lastGain.Remove(body);
                    lastLoss.Remove(body);
                }
            }
        }

        /// <summary>
        /// Grants one stack for each qualifying hit by the survivor: a live victim on another team,
        /// not itself, with a positive proc coefficient and without the damage-type bit tested
        /// below.
        /// </summary>
        private static void OnServerDamageDealt(DamageReport report)
        {
            if (!NetworkServer.active || report == null || report.damageInfo == null
                || !report.victim || !report.attackerBody) return;

            CharacterBody attacker = report.attackerBody;
            if (!MadaraSurvivor.IsMadara(attacker) || attacker == report.victimBody
                || report.attackerTeamIndex == report.victimTeamIndex) return;

            // Hits that carry this damage-type bit, or that have a zero or negative proc
            // coefficient, give no stacks.
            if ((report.damageInfo.damageType.damageType & (DamageType)67108864) != 0
                || report.damageInfo.procCoefficient <= 0f) return;

            float now = Time.fixedTime;
            (CharacterBody, HealthComponent) key = (attacker, report.victim);
            // With an interval of 0.25, a granting hit on a victim at t=5.0 blocks further grants
            // from that victim until t=5.25. The stored time is that of the granting hit, not of
            // later hits.
            if (lastGiven.TryGetValue(key, out float given) && now - given < MadaraStaticValues.danceEnemyInterval) return;
            lastGiven[key] = now;

            // OnDanceGained is called even when Add left the count at the cap.
            Add(attacker, 1);
            MadaraSusanoo.OnDanceGained(attacker);

            // The scan runs only past 400 entries, which keeps it off most hits.
            if (lastGiven.Count > 400)
                Prune(now);
        }

        /// <summary>
        /// Grants dancePerBlock stacks. When an enemy is given, the block shares the hit cooldown
        /// table, so a block and a hit on the same enemy within the interval give only one gain.
        /// With no enemy, the gain is always given. No survivor check is made here.
        /// </summary>
        public static void Blocked(CharacterBody body, HealthComponent enemy)
        {
            if (!NetworkServer.active || !body) return;

            if (enemy)
            {
                (CharacterBody, HealthComponent) key = (body, enemy);
                float now = Time.fixedTime;
                if (lastGiven.TryGetValue(key, out float given) && now - given < MadaraStaticValues.danceEnemyInterval) return;
                lastGiven[key] = now;
            }

            Add(body, MadaraStaticValues.dancePerBlock);
            MadaraSusanoo.OnDanceGained(body);
        }

        /// <summary>
        /// Drops pairs whose attacker or victim is destroyed, or whose last grant is at least one
        /// interval old, since those pairs can no longer block a gain.
        /// </summary>
        private static void Prune(float now)
        {
            List<(CharacterBody, HealthComponent)> stale = new List<(CharacterBody, HealthComponent)>();
            foreach (KeyValuePair<(CharacterBody, HealthComponent), float> entry in lastGiven)
            {
                if (!entry.Key.Item1 || !entry.Key.Item2 || now - entry.Value >= MadaraStaticValues.danceEnemyInterval)
                    stale.Add(entry.Key);
            }
            foreach ((CharacterBody, HealthComponent) key in stale)
            {
                lastGiven.Remove(key);
            }
        }

        /// <summary>
        /// Returns 0 when the body or the buff definition is missing, so callers need no null
        /// checks.
        /// </summary>
        public static int Count(CharacterBody body)
        {
            if (!body || !MadaraBuffs.danceBuff) return 0;
            return body.GetBuffCount(MadaraBuffs.danceBuff);
        }

        /// <summary>
        /// Empties the meter on the server. Timed copies are cleared before the count is set to
        /// zero, so none are left over. The gain and loss times are left as they are.
        /// </summary>
        public static void Spend(CharacterBody body)
        {
            if (NetworkServer.active && Count(body) > 0)
            {
                body.ClearTimedBuffs(MadaraBuffs.danceBuff);
                body.SetBuffCount(MadaraBuffs.danceBuff.buffIndex, 0);
            }
        }

        /// <summary>
        /// Both terms are additive, so a body holding both buffs gets both the slow and the speed
        /// boost.
        /// </summary>
        private static void OnGetStatCoefficients(CharacterBody sender, RecalculateStatsAPI.StatHookEventArgs args)
        {
            if (sender && MadaraBuffs.gaeshiBuff && sender.HasBuff(MadaraBuffs.gaeshiBuff))
                args.moveSpeedReductionMultAdd += MadaraStaticValues.gaeshiSlow;

            if (sender && MadaraBuffs.strideBuff && sender.HasBuff(MadaraBuffs.strideBuff))
                args.moveSpeedMultAdd += MadaraStaticValues.gaeshiStrideSpeed;
        }
    }

    // Tilts the model into its flight: pitch follows the climb or dive,
    // roll follows sideways drift and turning; eases back to level after.
    [DefaultExecutionOrder(10000)]
    public class FlightTilt : MonoBehaviour
    {
        /// <summary>
        /// Each frame closes 1 - e^(-5·dt) of the gap between the current and target tilt, which is
        /// about 8% at 60 fps, the same rate at any frame rate.
        /// </summary>
        private const float easeRate = 5f;
        /// <summary>
        /// Limit in degrees on nose-up tilt while climbing. Nose-down tilt while diving is capped
        /// at 18 where the target is built.
        /// </summary>
        private const float maxPitch = 38f;
        private const float maxRoll = 28f;

        /// <summary>
        /// Set from outside. While false, the target is level and the model eases back.
        /// </summary>
        public bool flying;

        /// <summary>
        /// The model base transform. Its pose is the untilted reference rebuilt from each frame, so
        /// the tilt never accumulates.
        /// </summary>
        private Transform restParent;
        private CharacterBody body;
        private Vector3 lastPosition;
        private Vector3 velocity;
        /// <summary>
        /// Stays true until the model has settled back to level, which lets LateUpdate skip all
        /// work while level.
        /// </summary>
        private bool tilted;
        private float yawRate;
        private float lastYaw;
        private Quaternion current = Quaternion.identity;

        /// <summary>
        /// Finds or adds the component on the model. It re-seeds the body, base, position and yaw
        /// so the first frame doesn't read a jump as a huge velocity. Returns null when the body
        /// has no model.
        /// </summary>
        public static FlightTilt On(CharacterBody body)
        {
            Transform model = body && body.modelLocator ? body.modelLocator.modelTransform : null;
            if (!model) return null;

            FlightTilt tilt = model.GetComponent<FlightTilt>();
            if (!tilt)
                tilt = model.gameObject.AddComponent<FlightTilt>();

            tilt.restParent = body.modelLocator.modelBaseTransform;
            tilt.body = body;
            tilt.lastPosition = body.transform.position;
            if (tilt.restParent) tilt.lastYaw = tilt.restParent.rotation.eulerAngles.y;
            tilt.enabled = true;
            return tilt;
        }

        /// <summary>
        /// The high execution order runs this after most other scripts' LateUpdate, so the model
        /// pose is overwritten last with the rest pose times the tilt.
        /// </summary>
        private void LateUpdate()
        {
            if (!restParent || !body)
            {
                enabled = false;
                return;
            }

            // The floor on dt prevents division by zero on a zero-length frame.
            float dt = Mathf.Max(0.0001f, Time.deltaTime);
            Vector3 position = body.transform.position;
            // Velocity comes from the change in position rather than from a motor, and is smoothed
            // exponentially by dt.
            velocity = Vector3.Lerp(velocity, (position - lastPosition) / dt, 1f - Mathf.Exp(-8f * dt));
            lastPosition = position;

            restParent.GetPositionAndRotation(out Vector3 restPosition, out Quaternion restRotation);
            float yaw = restRotation.eulerAngles.y;
            // DeltaAngle handles the wrap from 359 to 0, giving a signed yaw rate in degrees per
            // second.
            yawRate = Mathf.Lerp(yawRate, Mathf.DeltaAngle(lastYaw, yaw) / dt, 1f - Mathf.Exp(-6f * dt));
            lastYaw = yaw;

            Quaternion target = Quaternion.identity;
            if (flying)
            {
                Vector3 forward = restRotation * Vector3.forward;
                Vector3 right = restRotation * Vector3.right;
                float speed = velocity.magnitude;
                float ahead = Vector3.Dot(velocity, forward);
                // Pitch is the climb angle of the velocity, faded in by forward speed: half
                // strength at 3 units/s ahead, full from 6, and zero when total speed is 2 or
                // less. For example, 10 forward and 10 up gives asin(0.707) = 45°, negated to -45
                // and clamped to -38.
                float pitch = speed > 2f
                    ? -Mathf.Asin(Mathf.Clamp(velocity.y / speed, -1f, 1f)) * Mathf.Rad2Deg * Mathf.Clamp01(ahead / 6f)
                    : 0f;
                // Sideways speed counts 1.4° per unit/s and turn rate counts 0.12° per degree/s.
                // For example, 10 units/s sideways alone gives -14°, and a 300°/s turn alone gives
                // -36°, which is clamped to -28.
                float roll = -Vector3.Dot(velocity, right) * 1.4f - yawRate * 0.12f;
                target = Quaternion.Euler(Mathf.Clamp(pitch, -maxPitch, 18f), 0f, Mathf.Clamp(roll, -maxRoll, maxRoll));
            }

            bool level = Quaternion.Angle(target, Quaternion.identity) < 0.1f;
            // When not flying and already settled, this early return leaves the animated pose
            // untouched.
            if (!tilted && level) return;

            current = Quaternion.Slerp(current, target, 1f - Mathf.Exp(-easeRate * dt));
            // Snaps to identity within half a degree of level, so the eased rotation doesn't creep
            // toward zero forever.
            if (level && Quaternion.Angle(current, Quaternion.identity) < 0.5f)
            {
                current = Quaternion.identity;
                tilted = false;
                return;
            }

            tilted = true;
            Vector3 pivot = Vector3.up * MadaraStaticValues.flightPivot;
            // Rotates about a point flightPivot above the base instead of at the feet. Adding
            // pivot - current·pivot keeps that point fixed while the model turns around it.
            transform.SetPositionAndRotation(restPosition + restRotation * (pivot - current * pivot), restRotation * current);
        }
    }

    // Holds a seized body just in front of its holder for a while, pulling
    // it there at a capped speed.
    public class SusanooHold : MonoBehaviour
    {
        /// <summary>
        /// Cap on the pull speed, in units per second.
        /// </summary>
        private const float pullSpeed = 60f;

        private CharacterBody body;
        private CharacterBody holder;
        private CharacterMotor motor;
        private Rigidbody rigid;
        private float left;

        /// <summary>
        /// Keeps one hold per body. A new seize replaces the holder and keeps whichever remaining
        /// time is longer, so a shorter seize never cuts an existing one short.
        /// </summary>
        public static void Seize(CharacterBody body, CharacterBody holder, float seconds)
        {
            if (!body || !holder) return;

            SusanooHold hold = body.GetComponent<SusanooHold>();
            if (!hold)
                hold = body.gameObject.AddComponent<SusanooHold>();

            hold.holder = holder;
            hold.left = Mathf.Max(hold.left, seconds);
        }

        /// <summary>
        /// Runs inside AddComponent, before Seize assigns the holder and the time.
        /// </summary>
        private void Awake()
        {
            body = GetComponent<CharacterBody>();
            motor = GetComponent<CharacterMotor>();
            rigid = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Removes itself when time runs out, when either body is gone or when the held body dies.
        /// Otherwise it sets a velocity toward a point beside the holder.
        /// </summary>
        private void FixedUpdate()
        {
            left -= Time.fixedDeltaTime;
            if (left <= 0f || !body || !holder || !body.healthComponent || !body.healthComponent.alive)
            {
                Destroy(this);
                return;
            }

            Vector3 away = body.corePosition - holder.corePosition;
            away.y = 0f;
            // Flattened direction from the holder to the body. If the two overlap horizontally,
            // the holder's forward is used.
            away = away.sqrMagnitude > 0.0001f ? away.normalized : holder.transform.forward;

            // The target sits holder radius + body radius + grabHoldGap out from the holder's
            // core. Velocity is 12 times the offset, capped at 60: being 2 units off gives 24
            // units/s, and being 10 off gives 60.
            Vector3 pull = Vector3.ClampMagnitude(
                (holder.corePosition + away * (holder.radius + body.radius + MadaraStaticValues.grabHoldGap) - body.corePosition) * 12f,
                pullSpeed);

            if (motor)
            {
                // Forces the motor off the ground briefly, so the set velocity, including any
                // vertical part, is applied.
                motor.Motor.ForceUnground(0.1f);
                motor.velocity = pull;
                return;
            }

            // A body without a motor is moved through its rigidbody. With neither, nothing moves.
            if (rigid)
                rigid.velocity = pull;
        }
    }

    // While a launched body is in the air it takes no fall damage and has
    // reduced air control; both are restored once it lands or time runs out.
    public class LaunchFlight : MonoBehaviour
    {
        public const float airControl = 0.1f;
        private const float maxDuration = 6f;  // safety net
        /// <summary>
        /// Touching down within 0.2 s of Begin doesn't end the effect, even after the body has left
        /// the ground.
        /// </summary>
        private const float minAirTime = 0.2f;

        private CharacterBody body;
        private CharacterMotor motor;
        private float normalAirControl;
        private float age;
        /// <summary>
        /// Becomes true on the first frame off the ground. A landing counts only after that.
        /// </summary>
        private bool airborne;

        /// <summary>
        /// Each call restarts the timer and sets the fall-damage flag. Awake has already cached the
        /// motor and saved its original air control, so later calls never overwrite that saved
        /// value. keepControl leaves air control unchanged.
        /// </summary>
        public static void Begin(CharacterBody body, bool keepControl = false)
        {
            if (!body) return;

            LaunchFlight flight = body.GetComponent<LaunchFlight>();
            if (!flight)
                flight = body.gameObject.AddComponent<LaunchFlight>();

            flight.age = 0f;
            flight.airborne = false;
            body.bodyFlags |= CharacterBody.BodyFlags.IgnoreFallDamage;
            if (flight.motor && !keepControl)
                flight.motor.airControl = airControl;
        }

        private void Awake()
        {
            body = GetComponent<CharacterBody>();
            motor = GetComponent<CharacterMotor>();
            if (motor)
                normalAirControl = motor.airControl;
        }

        private void FixedUpdate()
        {
            age += Time.fixedDeltaTime;
            if (motor && !motor.isGrounded)
                airborne = true;

            // Ends on a landing after the body has been airborne and minAirTime has passed, or
            // after maxDuration in any case. A body without a motor ends only by the time limit.
            if ((airborne && motor && motor.isGrounded && age > minAirTime) || age > maxDuration)
                Destroy(this);
        }

        /// <summary>
        /// Restores both changes whenever the component is destroyed, including when the body
        /// itself is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (body)
                body.bodyFlags &= ~CharacterBody.BodyFlags.IgnoreFallDamage;
            if (motor)
                motor.airControl = normalAirControl;
        }
    }
}
