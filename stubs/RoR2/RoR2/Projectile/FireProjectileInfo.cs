// Stand-in for the game's FireProjectileInfo: what ProjectileManager.FireProjectile spawns and with which numbers.
using UnityEngine;

namespace RoR2.Projectile
{
    public partial struct FireProjectileInfo
    {
        public GameObject projectilePrefab, owner;
        public Vector3 position;
        public Quaternion rotation;
        public float damage, force;
        public bool crit;
        public DamageTypeCombo? damageTypeOverride;
        public bool useSpeedOverride;
        float _speedOverride;
        public float speedOverride { get => _speedOverride; set { useSpeedOverride = true; _speedOverride = value; } }
    }
}
