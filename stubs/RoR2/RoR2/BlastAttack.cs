// Stand-in for RoR2.BlastAttack: GEN
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EntityStates;
using EntityStates.Commando;
using EntityStates.FalseSonBoss;
using EntityStates.Huntress;
using HG.BlendableTypes;
using KinematicCharacterController;
using RoR2;
using RoR2.Achievements;
using RoR2.CharacterAI;
using RoR2.Projectile;
using RoR2.Skills;
using RoR2.SurvivorMannequins;
using RoR2.UI;
using RoR2.WwiseUtils;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

namespace RoR2
{
    public partial class BlastAttack
    {
        public BlastAttack() { }
        public GameObject attacker;
        public AttackerFiltering attackerFiltering;
        public float baseDamage;
        public float baseForce;
        public Vector3 bonusForce;
        public bool crit;
        public DamageTypeCombo damageType;
        public FalloffModel falloffModel;
        public virtual Result Fire() => default;
        public GameObject inflictor;
        public Vector3 position;
        public float procCoefficient;
        public float radius;
        public TeamIndex teamIndex;
        public enum FalloffModel
        {
            None,
        }
        public partial struct Result
        {
        }
    }
}
