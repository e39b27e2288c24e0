// Stand-in for EntityStates.BaseState: GEN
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
    public partial class BaseState : global::EntityStates.EntityState
    {
        public float attackSpeedStat;
        public float damageStat;
        public virtual HitBoxGroup FindHitBoxGroup(string groupName) => default;
        public virtual void FixedUpdate() { }
        public virtual Ray GetAimRay() => default;
        public bool isGrounded { get; set; }
        public float moveSpeedStat;
        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        public virtual bool RollCrit() => default;
        public virtual void StartAimMode(float duration = 2, bool snap = false) { }
    }
}
