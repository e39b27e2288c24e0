/*
 * Places, moves and fires the fire screen and the fire wall. The FireScreen helpers pick a start
 * point short of walls, a facing, how far the screen may travel and how far it has moved at a
 * given age. FireWallSweep.Launch and LaunchScreen each build a root object holding a HitBoxGroup
 * and an OverlapAttack. FixedUpdate then moves and fires that attack every physics step until its
 * lifetime ends. FireScreenLook moves the visible effect with the same FireScreen.Distance curve
 * and FireWallSweep.Spread scale, so effect and hitbox stay together when given the same start,
 * end and age.
 */
using R2API;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // placement and travel of the fire screen
    public static class FireScreen
    {
        // faces the way; when the way is nearly vertical the level vector serves as up
        public static Quaternion Facing(Vector3 way, Vector3 level)
        {
            // Near straight up or down, the world up vector would be almost parallel to the aim
            // and leave the roll undefined, so the caller's level vector takes its place.
            Vector3 up = Mathf.Abs(way.y) > 0.97f ? level : Vector3.up;
            return Util.QuaternionSafeLookRotation(way, up);
        }

        // from the chest, on the aim, stopping short of wall: the screen grows from the caster
        public static Vector3 Start(Vector3 chest, Vector3 way)
        {
            float room = MadaraStaticValues.fireScreenAhead;
            // The ray reaches one unit past the default spot so a wall just beyond it still pulls
            // the screen back. A hit at 3 gives room 2; a hit at 1 gives the 0.5 floor.
            if (Physics.Raycast(chest, way, out RaycastHit hit, room + 1f, LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
            {
                room = Mathf.Max(0.5f, hit.distance - 1f);
            }
            return chest + way * room;
        }

        // distance travelled at the given age
        public static float Distance(float age)
        {
            const float deadline = 0.15f * 2f;
            // Both branches work out to fireSpeed times age. For example, age 0.5 past the 0.3
            // deadline gives fireSpeed × (0.3 + 0.2).
            return age < deadline ? MadaraStaticValues.fireSpeed * age : MadaraStaticValues.fireSpeed * (1f * deadline + (age - deadline));
        }

        // how far the screen can travel before it meets the world, up to 32
        public static float Travel(Vector3 from, Vector3 way)
        {
            // A hit stops half a unit short of the wall, never below 0.5. With no hit, the full
            // fireRange is allowed.
            if (Physics.Raycast(from, way, out RaycastHit hit, MadaraStaticValues.fireRange, LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
            {
                return Mathf.Max(0.5f, hit.distance - 0.5f);
            }
            return MadaraStaticValues.fireRange;
        }
    }

    // moves and widens the screen effect toward its end point, then lets it burn out
    public class FireScreenLook : MonoBehaviour
    {
        /// <summary>
        /// Used when the effect data carries no positive genericFloat.
        /// </summary>
        private float lifetime = 1f;
        private Vector3 from;
        private Vector3 to;
        private float age;
        private bool ended;

        private void Start()
        {
            from = transform.position;
            // The default end is fireRange straight ahead. effectData.start replaces it only when
            // non-zero, so an exact zero vector can't serve as an end point.
            to = from + transform.forward * MadaraStaticValues.fireRange;
            EffectComponent effect = GetComponent<EffectComponent>();
            if (effect && effect.effectData != null)
            {
                if (effect.effectData.genericFloat > 0f) { lifetime = effect.effectData.genericFloat; }
                if (effect.effectData.start != Vector3.zero) { to = effect.effectData.start; }
            }
            // Starts at the Spread(0) size so the first drawn frame isn't at full scale.
            transform.localScale = Vector3.one * FireWallSweep.Spread(0f);
        }

        private void Update()
        {
            age += Time.deltaTime;
            transform.localScale = Vector3.one * FireWallSweep.Spread(age);
            float reach = Vector3.Distance(from, to);
            // Capped by the from-to distance so the effect parks at its end point instead of
            // overshooting it.
            transform.position = Vector3.MoveTowards(from, to, Mathf.Min(reach, FireScreen.Distance(age)));
            // ended makes the shutdown below run once, while movement and scaling continue every
            // frame after it.
            if (ended || age < lifetime) { return; }
            ended = true;
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                // StopEmitting leaves live particles to finish instead of clearing them.
                ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
            foreach (Light light in GetComponentsInChildren<Light>())
            {
                light.gameObject.AddComponent<LightFade>().duration = 0.5f;
            }
        }
    }
    public class FireWallSweep : MonoBehaviour   // sweeping hitbox that travels forward along the ground
    {
        private OverlapAttack attack;
        private GameObject owner;
        private CharacterBody ownerBody;
        private Vector3 direction;
        private float lifetime;
        private float age;
        private Transform box;
        /// <summary>
        /// When set, the wall moves in a straight line along its aim instead of following the
        /// ground through GroundPath.Step.
        /// </summary>
        private bool free;
        /// <summary>
        /// When set, position and scale are recomputed from start, travel and age each step instead
        /// of being advanced incrementally.
        /// </summary>
        private bool screen;
        private Vector3 start;
        private float travel;
        private bool lit;

        public static void Launch(GameObject owner, Vector3 start, Vector3 direction,
            float damage, bool crit, TeamIndex team, DamageSource source, bool free = false)
        {
            GameObject root = new GameObject("MadaraFireWallSweep");
            root.transform.SetPositionAndRotation(start, Util.QuaternionSafeLookRotation(direction));

            GameObject boxObj = new GameObject("Hitbox");
            boxObj.transform.SetParent(root.transform, false);
            // The box centre is lifted 2.5 units above the root's ground point.
            boxObj.transform.localPosition = new Vector3(0f, 2.5f, 0f);
            boxObj.transform.localScale = new Vector3(MadaraStaticValues.fireWidth, MadaraStaticValues.fireHeight, MadaraStaticValues.fireDepth);
            HitBox hitBox = boxObj.AddComponent<HitBox>();
            HitBoxGroup hitBoxGroup = root.AddComponent<HitBoxGroup>();
            hitBoxGroup.groupName = "MadaraFireWall";
            hitBoxGroup.hitBoxes = new[] { hitBox };

            FireWallSweep attackHost = root.AddComponent<FireWallSweep>();
            attackHost.owner = owner;
            attackHost.direction = direction;
            attackHost.free = free;
            // 2 / 1.5 gives about 1.33 seconds before FixedUpdate destroys the root.
            attackHost.lifetime = 2f / 1.5f;

            attackHost.attack = new OverlapAttack
            {
                attacker = owner,
                inflictor = owner,
                teamIndex = team,
                damage = damage,
                procCoefficient = 1f,
                hitEffectPrefab = MadaraAssets.fireHitEffect,
                forceVector = direction * 400f + Vector3.up * 200f,
                pushAwayForce = 0f,
                hitBoxGroup = hitBoxGroup,
                isCrit = crit,
                damageType = new DamageTypeCombo(DamageType.IgniteOnHit, DamageTypeExtended.Generic, source)
            };
            // The modded fire type and MarkWall act on the finished attack, so both must come
            // after it is built.
            DamageAPI.AddModdedDamageType(attackHost.attack, MadaraDamage.fire);
            Bonds.MadaraKizuna.MarkWall(owner, attackHost.attack);
        }

        // screen variant: three stacked hitboxes carried out from the caster, growing as they go
        public static void LaunchScreen(GameObject owner, Vector3 start, Quaternion facing, float travel,
            float damage, bool crit, TeamIndex team, DamageSource source)
        {
            GameObject root = new GameObject("MadaraFireScreenSweep");

            // Each piece is 4 deep and centred on the root, so the three boxes overlap as a stack
            // of widths and heights that the root's scale grows together.
            HitBox Box(string name, float width, float height)
            {
                GameObject piece = new GameObject(name);
                piece.transform.SetParent(root.transform, false);
                piece.transform.localScale = new Vector3(width, height, 4f);
                return piece.AddComponent<HitBox>();
            }
            root.transform.SetPositionAndRotation(start, facing);
            HitBoxGroup group = root.AddComponent<HitBoxGroup>();
            group.groupName = "MadaraFireScreen";
            group.hitBoxes = new[] { Box("Hitbox", MadaraStaticValues.fireScreenWidth, 6.6000004f), Box("HitboxMiddle", 16f, 9.6f), Box("HitboxTall", 10f, MadaraStaticValues.fireScreenHeight) };

            // fireScreenBorn is the same size Spread returns at age 0, so the first step doesn't
            // jump.
            root.transform.localScale = Vector3.one * MadaraStaticValues.fireScreenBorn;
            FireWallSweep sweep = root.AddComponent<FireWallSweep>();
            sweep.owner = owner;
            // Direction is the facing's forward, also used for the knockback force below.
            sweep.direction = facing * Vector3.forward;
            sweep.screen = true;
            sweep.start = start;
            sweep.travel = travel;
            sweep.lifetime = 2f / 1.5f;

            sweep.attack = new OverlapAttack
            {
                attacker = owner, inflictor = owner, teamIndex = team, damage = damage,
                procCoefficient = 1f, hitEffectPrefab = MadaraAssets.fireHitEffect,
                forceVector = sweep.direction * 400f + Vector3.up * 200f, pushAwayForce = 0f,
                hitBoxGroup = group, isCrit = crit,
                damageType = new DamageTypeCombo(DamageType.IgniteOnHit, DamageTypeExtended.Generic, source)
            };
            DamageAPI.AddModdedDamageType(sweep.attack, MadaraDamage.fire);
            Bonds.MadaraKizuna.MarkWall(owner, sweep.attack);
        }

        // the screen opens from 0.12 to full size, easing out over its first 0.3 seconds
        public static float Spread(float age)
        {
            float k = Mathf.Clamp01(age / MadaraStaticValues.fireScreenSpread);
            // Ease-out curve. With k at 0.5 of the spread time, 1 - 0.5 × 0.5 = 0.75, so the scale
            // is three quarters of the way from fireScreenBorn to 1; past the spread time k clamps
            // to 1.
            return Mathf.Lerp(MadaraStaticValues.fireScreenBorn, 1f, 1f - (1f - k) * (1f - k));
        }

        private void FixedUpdate()
        {
            // Losing the owner ends the sweep before the attack fires again with no attacker.
            if (!owner)
            {
                Destroy(gameObject);
                return;
            }

            age += Time.fixedDeltaTime;
            if (screen)
            {
                // Travel caps the distance, so the screen stops where Travel found the wall and
                // keeps burning there.
                transform.position = start + direction * Mathf.Min(travel, FireScreen.Distance(age));
                transform.localScale = Vector3.one * Spread(age);
            }
            else
            {
                transform.position = free
                    ? transform.position + direction * (MadaraStaticValues.fireSpeed * Time.fixedDeltaTime)
                    : GroundPath.Step(transform.position, direction, MadaraStaticValues.fireSpeed * Time.fixedDeltaTime);
            }
            // Found by name once. Launch's box and LaunchScreen's first piece are both called
            // Hitbox, so Touch has a band in both modes.
            if (!box) { box = transform.Find("Hitbox"); }
            // The wall widens by 5.28 units per second of age, so it is fireWidth + 5.28 wide at 1
            // second. The screen instead grows through the root scale.
            if (box && !screen) { box.localScale = new Vector3(MadaraStaticValues.fireWidth + 5.2799997f * age, MadaraStaticValues.fireHeight, MadaraStaticValues.fireDepth); }

            // An exception from Fire is logged and ends the sweep instead of repeating every step.
            try { attack.Fire(); }
            catch (System.Exception ex)
            {
                Log.Error("FireWallSweep: " + ex);
                Destroy(gameObject);
                return;
            }

            Touch();

            // The age check follows the firing, so the step that reaches the lifetime still hits.
            if (age >= lifetime) { Destroy(gameObject); }
        }

        // samples the middle and both ends of the band; the first point that triggers a reaction lights it once
        private void Touch()
        {
            // Once lit, the sweep stops sampling for the rest of its life.
            if (lit || !box) { return; }
            if (!ownerBody) { ownerBody = owner.GetComponent<CharacterBody>(); }
            // lossyScale includes the root scale, so the screen's band widens as Spread grows.
            float half = box.lossyScale.x * 0.5f;
            Vector3 mid = box.position;
            // The ends sit 1.5 units inside each edge and collapse onto the middle once the band
            // is 3 wide or less. A 10-wide band samples the middle and ±3.5.
            Vector3 side = box.right * Mathf.Max(0f, half - 1.5f);
            Vector3[] points = { mid, mid - side, mid + side };
            for (int i = 0; i < points.Length; i++)
            {
                // Each point is tested with radius 2. The first that returns true sets lit, and
                // the rest are skipped.
                if (!KizunaMod.KizunaReactions.Touch("Madara.Fire", ownerBody, points[i], 2f)) { continue; }
                lit = true;
                return;
            }
        }
    }
}
