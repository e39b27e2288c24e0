// Stand-in for the game's DamageInfo: one hit as the damage pipeline receives it.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public partial class DamageInfo
    {
        public float damage;
        public bool crit;
        public GameObject inflictor;
        public GameObject attacker;
        public Vector3 position;
        public Vector3 force;
        public bool rejected;
        public float procCoefficient = 1f;
        public DamageTypeCombo damageType;
        public DotController.DotIndex dotIndex = DotController.DotIndex.None;
        public List<int> moddedDamageTypes = new List<int>();
    }
}
