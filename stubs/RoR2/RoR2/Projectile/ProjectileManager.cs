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
            // The projectile is only instantiated locally in this stub; the game's FireProjectile
            // also spawns it on the network.
            var go = Instantiate(info.projectilePrefab, info.position, info.rotation);
            var pc = go.GetComponent<ProjectileController>();
            if (pc)
            {
                pc.catalogIndex = index;
                pc.owner = info.owner;
            }
            var tf = go.GetComponent<TeamFilter>();
            if (tf) tf.teamIndex = TeamComponent.GetObjectTeam(info.owner);
            var pd = go.GetComponent<ProjectileDamage>();
            if (pd)
            {
                pd.damage = info.damage; pd.force = info.force; pd.crit = info.crit;
                if (info.damageTypeOverride.HasValue) pd.damageType = info.damageTypeOverride.Value;
            }
            var ps = go.GetComponent<ProjectileSimple>();
            if (ps) ps.SetForwardSpeed(info.useSpeedOverride ? info.speedOverride : ps.desiredForwardSpeed);
        }
    }
}
