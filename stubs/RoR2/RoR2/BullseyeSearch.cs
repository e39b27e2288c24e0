// Stand-in for RoR2.BullseyeSearch: GEN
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
    public partial class BullseyeSearch
    {
        public BullseyeSearch() { }
        public bool filterByLoS;
        public virtual void FilterOutGameObject(GameObject go) { }
        public virtual IEnumerable<HurtBox> GetResults() => default;
        public float maxAngleFilter;
        public float maxDistanceFilter;
        public virtual void RefreshCandidates() { }
        public Vector3 searchDirection;
        public Vector3 searchOrigin;
        public SortMode sortMode;
        public TeamMask teamMaskFilter;
        public enum SortMode
        {
            Angle,
            Distance,
        }
    }
}
