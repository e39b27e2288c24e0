// Stand-in for On.RoR2.UI.HUD: GEN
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

namespace On.RoR2.UI
{
    public static partial class HUD
    {
        public static event hook_Awake Awake;
        public delegate void hook_Awake(orig_Awake orig, global::RoR2.UI.HUD self);
        public delegate void orig_Awake(global::RoR2.UI.HUD self);
    }
}
