// Stand-in for the game's ProjectileDamage: the damage a shot carries.
using UnityEngine;

namespace RoR2.Projectile
{
    public partial class ProjectileDamage : MonoBehaviour
    {
        public float damage, force;
        public bool crit;
        public DamageTypeCombo damageType;
    }
}
