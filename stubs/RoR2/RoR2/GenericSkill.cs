// Stand-in for RoR2.GenericSkill: GEN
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
    public partial class GenericSkill : global::UnityEngine.MonoBehaviour
    {
        public virtual void AddOneStock() { }
        public CharacterBody characterBody { get; set; }
        public float cooldownRemaining { get; set; }
        public virtual bool ExecuteIfReady() => default;
        public float finalRechargeInterval { get; set; }
        public virtual bool IsReady() => default;
        public int maxStock { get; set; }
        public bool mustKeyPress { get; set; }
        public int rechargeStock { get; set; }
        public float rechargeStopwatch { get; set; }
        public virtual void RunRecharge(float dt) { }
        public virtual void SetSkillOverride(object source, SkillDef skillDef, SkillOverridePriority priority) { }
        public SkillFamily skillFamily { get; set; }
        public int stock { get; set; }
        public virtual void UnsetSkillOverride(object source, SkillDef skillDef, SkillOverridePriority priority) { }
        public enum SkillOverridePriority
        {
            Replacement,
        }
    }
}
