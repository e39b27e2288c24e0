// Stand-in for RoR2.CharacterBody: GEN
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
    public partial class CharacterBody : global::UnityEngine.Networking.NetworkBehaviour
    {
        public virtual void AddBuff(BuffDef b) { }
        public virtual void AddTimedBuff(BuffDef b, float d) { }
        public float bestFitRadius { get; set; }
        public BodyFlags bodyFlags;
        public BodyIndex bodyIndex { get; set; }
        public CharacterDirection characterDirection { get; set; }
        public virtual void ClearTimedBuffs(BuffDef b) { }
        public Vector3 corePosition { get; set; }
        public float damage { get; set; }
        public Vector3 footPosition { get; set; }
        public virtual int GetBuffCount(BuffDef b) => default;
        public virtual bool HasBuff(BuffDef b) => default;
        public bool hasEffectiveAuthority { get; set; }
        public HealthComponent healthComponent { get; set; }
        public InputBankTest inputBank { get; set; }
        public bool isBoss { get; set; }
        public bool isPlayerControlled { get; set; }
        public bool isSprinting { get; set; }
        public CharacterMaster master { get; set; }
        public ModelLocator modelLocator { get; set; }
        public float moveSpeed { get; set; }
        public bool outOfCombat { get; set; }
        public SerializableEntityStateType preferredInitialStateType;
        public float radius { get; set; }
        public static ReadOnlyCollection<CharacterBody> readOnlyInstancesList { get; set; }
        public virtual void RemoveBuff(BuffDef b) { }
        public virtual bool RollCrit() => default;
        public virtual void SetAimTimer(float d) { }
        public virtual void SetBuffCount(BuffIndex b, int c) { }
        public bool shouldAim { get; set; }
        public SkillLocator skillLocator { get; set; }
        public float sprintingSpeedMultiplier;
        public TeamComponent teamComponent { get; set; }
        public enum BodyFlags
        {
            IgnoreFallDamage,
        }
    }
}
