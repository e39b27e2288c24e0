// Stand-in for the game's ProjectileManager: fires a projectile prefab with its owner, team, damage and speed.
using UnityEngine;

namespace RoR2.Projectile
{
    public partial class ProjectileManager : MonoBehaviour
    {
        public static ProjectileManager instance { get; set; }
        void OnEnable() => instance = this;
        void OnDisable() { if (instance == this) instance = null; }

        public virtual void FireProjectile(FireProjectileInfo info)
        {
            if (!info.projectilePrefab) return;
            int index = ProjectileCatalog.GetProjectileIndex(info.projectilePrefab);
            if (index < 0) index = ProjectileCatalog.Register(info.projectilePrefab);
            var go = Instantiate(info.projectilePrefab, info.position, info.rotation);
            var pc = go.GetComponent<ProjectileController>();
            if (pc)
            {
                pc.catalogIndex = index;
                pc.owner = info.owner;
                pc.target = info.target;
                pc.procChainMask = info.procChainMask;
            }
            var tf = go.GetComponent<TeamFilter>();
            if (tf) tf.teamIndex = TeamComponent.GetObjectTeam(info.owner);
            var pd = go.GetComponent<ProjectileDamage>();
            if (pd)
            {
                pd.damage = info.damage; pd.force = info.force; pd.crit = info.crit; pd.damageColorIndex = info.damageColorIndex;
                if (info.damageTypeOverride.HasValue) pd.damageType = info.damageTypeOverride.Value;
            }
            var ps = go.GetComponent<ProjectileSimple>();
            if (ps) ps.SetForwardSpeed(info.useSpeedOverride ? info.speedOverride : ps.desiredForwardSpeed);
        }

        public void FireProjectile(GameObject prefab, Vector3 position, Quaternion rotation, GameObject owner, float damage, float force, bool crit,
            DamageColorIndex damageColorIndex = DamageColorIndex.Default, GameObject target = null, float speedOverride = -1f, DamageTypeCombo? damageType = null)
        {
            var info = new FireProjectileInfo { projectilePrefab = prefab, position = position, rotation = rotation, owner = owner, damage = damage, force = force, crit = crit, damageColorIndex = damageColorIndex, target = target, damageTypeOverride = damageType };
            if (speedOverride >= 0f) info.speedOverride = speedOverride;
            FireProjectile(info);
        }
    }
}
