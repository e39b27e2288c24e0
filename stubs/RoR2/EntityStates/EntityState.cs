// Stand-in for EntityStates.EntityState: GEN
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

namespace EntityStates
{
    public partial class EntityState
    {
        public float age { get; set; }
        public CharacterBody characterBody { get; set; }
        public CharacterDirection characterDirection { get; set; }
        public CharacterMotor characterMotor { get; set; }
        public virtual Transform FindModelChild(string childName) => default;
        public float fixedAge { get; set; }
        public GameObject gameObject { get; set; }
        public virtual AimAnimator GetAimAnimator() => default;
        public virtual T GetComponent<T>() => default;
        public virtual InterruptPriority GetMinimumInterruptPriority() => default;
        public virtual Animator GetModelAnimator() => default;
        public virtual TeamIndex GetTeam() => default;
        public InputBankTest inputBank { get; set; }
        public bool isAuthority { get; set; }
        public virtual void OnDeserialize(NetworkReader reader) { }
        public virtual void OnSerialize(NetworkWriter writer) { }
        public EntityStateMachine outer;
        public virtual void PlayCrossfade(string layerName, string animationStateName, float crossfadeDuration) { }
        public virtual void PlayCrossfade(string layerName, string animationStateName, string playbackRateParam, float duration, float crossfadeDuration) { }
        public SkillLocator skillLocator { get; set; }
        public Transform transform { get; set; }
        public virtual void Update() { }
    }
}
