// Stand-in for R2API.DamageAPI: GEN
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EntityStates;
using EntityStates.Commando;
using EntityStates.FalseSonBoss;
using EntityStates.Huntress;
using HG.BlendableTypes;
using KinematicCharacterController;
using R2API;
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

namespace R2API
{
    public static partial class DamageAPI
    {
        public static void AddModdedDamageType(this BlastAttack d, ModdedDamageType t) { }
        public static void AddModdedDamageType(this OverlapAttack d, ModdedDamageType t) { }
        public static bool HasModdedDamageType(this DamageInfo d, ModdedDamageType t) => default;
        public static ModdedDamageType ReserveDamageType() => default;
        public enum ModdedDamageType
        {
        }
    }
}
