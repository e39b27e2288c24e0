// Stand-in for the game's SkillFamily: the variants a skill slot can hold and the default one.
using System;
using UnityEngine;

namespace RoR2.Skills
{
    public partial class SkillFamily : ScriptableObject
    {
        [Serializable]
        public struct Variant
        {
            public SkillDef skillDef;
            public UnlockableDef unlockableDef;
            public string unlockableName;
        }

        public Variant[] variants = new Variant[0];
        public uint defaultVariantIndex;
        public int catalogIndex { get; set; } = -1;

        public SkillDef defaultSkillDef
            => variants != null && defaultVariantIndex < variants.Length ? variants[defaultVariantIndex].skillDef : null;

        public int GetVariantIndex(string skillName)
        {
            for (int i = 0; i < variants.Length; i++)
                if (variants[i].skillDef && variants[i].skillDef.skillName == skillName) return i;
            return -1;
        }
    }
}
