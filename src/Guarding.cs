using System.Collections.Generic;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using UnityEngine.Networking;
using MadaraMod.Survivors.Madara.Components;

namespace MadaraMod.Survivors.Madara
{
    /// <summary>
    /// The guard: which way the body faces, whether a blow comes from the front,
    /// the block effect, projectiles sent back, and the charge all of it pays.
    /// </summary>
    public static class Guard
    {
        public static void Init()
        {
        }

        /// <summary>The way a body is turned, flattened to the x-z plane.</summary>
        public static Vector3 Facing(CharacterBody body)
        {
            // Aim is preferred, then the transform's forward, then world forward when there is no
            // body.
            var facing = body && body.inputBank
                ? body.inputBank.aimDirection
                : body ? body.transform.forward : Vector3.forward;

            facing.y = 0f;

            // An aim straight up or down flattens to nothing, so the character's facing is used
            // instead.
            if (facing.sqrMagnitude < 0.0001f && body && body.characterDirection)
            {
                facing = body.characterDirection.forward;
            }

            facing.y = 0f;

            return facing.sqrMagnitude > 0.0001f ? facing.normalized : Vector3.forward;
        }

        /// <summary>
        /// Within 75 degrees of straight ahead of the body, or close enough that
        /// there is no telling.
        /// </summary>
        public static bool FromFront(CharacterBody body, Vector3 from)
        {
            // The body must not be null here. Height is ignored.
            var toward = from - body.corePosition;
            toward.y = 0f;

            // Anything within 0.5 horizontally counts as in front.
            if (toward.sqrMagnitude < 0.25f)
            {
                return true;
            }

            // 75 degrees to either side, a 150 degree arc in all.
            return Vector3.Angle(Facing(body), toward) <= MadaraStaticValues.gaeshiArc;
        }

        /// <summary>A circle of chakra where the blow was taken.</summary>
        public static void Blocked(CharacterBody body, Vector3 at)
        {
            if (!MadaraAssets.blockEffect || !body)
            {
                return;
            }

            var origin = body.corePosition + Facing(body) * 0.9f + Vector3.up * 0.3f;

            // Midway to a blow within reach; a blow from beyond it, or from
            // nowhere, lands on the shield itself.
            var midway = at != Vector3.zero && (at - origin).sqrMagnitude <= 9f
                ? Vector3.Lerp(origin, at, 0.5f)
                : origin;

            // Turned with the body.
            EffectManager.SpawnEffect(MadaraAssets.blockEffect, new EffectData
            {
                origin = midway,
                rotation = Util.QuaternionSafeLookRotation(Facing(body))
            }, true);
        }

        /// <summary>
        /// Every moving projectile of another team inside the shield's reach,
        /// sent back toward whoever fired it at twice its own damage.
        ///
        /// <b>Server side</b>, because projectiles are.
        /// </summary>
        public static int ReflectShots(CharacterBody body)
        {
            if (!NetworkServer.active || !body || !body.teamComponent
                || !ProjectileManager.instance)
            {
                return 0;
            }

            var facing = Facing(body);
            var mouth = body.corePosition + facing * MadaraStaticValues.gaeshiReflectReach;
            // A squared distance: 4.5 around a point 2 ahead of the body.
            var reach = 20.25f;
            var team = body.teamComponent.teamIndex;

            // The shots are gathered first, so the tracker's list is not walked while shots are
            // destroyed and new ones fired.
            List<ProjectileController> shots = new List<ProjectileController>();

            foreach (var found in InstanceTracker.GetInstancesList<ProjectileController>())
            {
                if (!found || !found.teamFilter || found.teamFilter.teamIndex == team
                    || (found.transform.position - mouth).sqrMagnitude > reach)
                {
                    continue;
                }

                var rigidbody = found.GetComponent<Rigidbody>();

                // 4 is 2 squared. A shot with no rigidbody, or one slower than 2 per second, is
                // left alone.
                if (!rigidbody || rigidbody.velocity.sqrMagnitude < 4f)
                {
                    continue;
                }

                shots.Add(found);
            }

            foreach (var shot in shots)
            {
                var prefab = ProjectileCatalog.GetProjectilePrefab(shot.catalogIndex);
                var projectileDamage = shot.GetComponent<RoR2.Projectile.ProjectileDamage>();

                var at = shot.transform.position;
                var toward = facing;

                var firer = shot.owner ? shot.owner.GetComponent<CharacterBody>() : null;

                if (firer && firer.healthComponent && firer.healthComponent.alive)
                {
                    // A shot goes back at a live firer's core. Otherwise it flies straight along
                    // the guard's facing.
                    toward = (firer.corePosition - at).normalized;
                }

                Blocked(body, at);
                Dance.Blocked(body, null);
                // The shot is removed even when its prefab cannot be found, in which case nothing
                // is fired back.
                Object.Destroy(shot.gameObject);

                if (!prefab)
                {
                    continue;
                }

                ProjectileManager.instance.FireProjectile(new RoR2.Projectile.FireProjectileInfo
                {
                    projectilePrefab = prefab,
                    position = at + toward * 0.6f,
                    rotation = Util.QuaternionSafeLookRotation(toward),
                    owner = body.gameObject,
                    damage = Mathf.Min((projectileDamage ? projectileDamage.damage : body.damage) * MadaraStaticValues.gaeshiReflectMultiplier,
                        body.damage * MadaraStaticValues.gaeshiReflectMax),
                    force = projectileDamage ? projectileDamage.force : 0f,
                    crit = body.RollCrit()
                });
            }

            if (shots.Count > 0)
            {
                Util.PlaySound(MadaraSounds.reflect, body.gameObject);

                // Each reflected shot pays 3 stacks.
                Charge(body, shots.Count * MadaraStaticValues.gaeshiChargePerShot);
            }

            return shots.Count;
        }

        /// <summary>
        /// Adds charge stacks, up to 100 in all. Server side only, since buffs
        /// replicate from there.
        /// </summary>
        public static void Charge(CharacterBody body, int amount)
        {
            if (!NetworkServer.active || !body || !MadaraBuffs.gaeshiCharge || amount <= 0)
            {
                return;
            }

            // 100 stacks is the ceiling.
            var room = MadaraStaticValues.gaeshiChargeMax - body.GetBuffCount(MadaraBuffs.gaeshiCharge);
            for (var i = 0; i < Mathf.Min(room, amount); i++) body.AddBuff(MadaraBuffs.gaeshiCharge);
        }
    }

    /// <summary>
    /// Stands on a body and, while the guard buff is up, rejects incoming blows
    /// from the front and turns them into charge.
    ///
    /// <see cref="IOnIncomingDamageServerReceiver"/> is server-side, which is
    /// where this all lives: the buff replicates and the block effect is pure
    /// effect, so a blocked hit shows to everyone.
    /// </summary>
    public class GaeshiReceiver : MonoBehaviour, IOnIncomingDamageServerReceiver
    {
        private CharacterBody body;

        private void Awake() => body = GetComponent<CharacterBody>();

        public void OnIncomingDamageServer(DamageInfo damageInfo)
        {
            if (!body || damageInfo == null || damageInfo.rejected
                || !MadaraBuffs.gaeshiBuff || !body.HasBuff(MadaraBuffs.gaeshiBuff))
            {
                return;
            }

            // Only blows that come at her.
            if ((damageInfo.damageType.damageType
                 & (DamageType.FallDamage | DamageType.OutOfBounds
                    | DamageType.VoidDeath)) != 0)
            {
                return;
            }

            var attacker = damageInfo.attacker
                ? damageInfo.attacker.GetComponent<CharacterBody>()
                : null;

            // Her own damage is never blocked.
            if (attacker == body)
            {
                return;
            }

            var attackerCore = attacker ? attacker.corePosition : damageInfo.position;

            // A separate inflictor, such as a projectile, is judged by where it is, not by where
            // the attacker stands.
            if (damageInfo.inflictor && damageInfo.inflictor != damageInfo.attacker)
            {
                attackerCore = damageInfo.inflictor.transform.position;
            }

            // A blow from behind lands.
            if (!Guard.FromFront(body, attackerCore)
                && !MadaraMod.Survivors.Madara.Bonds.MadaraKizuna.AllRound(body))
            {
                return;
            }

            // Floored at 1 to keep the division below finite. A body without health counts as 100.
            var fullHealth = body.healthComponent
                ? Mathf.Max(1f, body.healthComponent.fullCombinedHealth)
                : 100f;

            damageInfo.rejected = true;

            Guard.Blocked(body, damageInfo.position);
            Dance.Blocked(body, attacker ? attacker.healthComponent : null);

            // Charge is the blow's percentage of full health, at least 4. A blow of 30 against 200
            // gives 15, and a blow of 2 gives 4.
            Guard.Charge(body, Mathf.Max(
                MadaraStaticValues.gaeshiChargePerBlow,
                Mathf.RoundToInt(damageInfo.damage / fullHealth
                                 * 100f)));
        }
    }
}
