// Stand-in for RoR2.CharacterAI.AISkillDriver: GEN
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

namespace RoR2.CharacterAI
{
    public partial class AISkillDriver : global::UnityEngine.MonoBehaviour
    {
        public bool activationRequiresAimConfirmation;
        public bool activationRequiresAimTargetLoS;
        public bool activationRequiresTargetLoS;
        public AimType aimType;
        public ButtonPressType buttonPressType;
        public string customName;
        public float maxDistance;
        public int maxTimesSelected;
        public float minDistance;
        public float moveInputScale;
        public MovementType movementType;
        public TargetType moveTargetType;
        public bool requireSkillReady;
        public bool selectionRequiresAimTarget;
        public bool selectionRequiresOnGround;
        public bool selectionRequiresTargetLoS;
        public SkillSlot skillSlot;
        public enum AimType
        {
            AtMoveTarget,
        }
        public enum ButtonPressType
        {
            Hold,
            TapContinuous,
        }
        public enum MovementType
        {
            ChaseMoveTarget,
        }
        public enum TargetType
        {
            CurrentEnemy,
        }
    }
}
