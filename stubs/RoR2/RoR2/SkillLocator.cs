// Stand-in for the game's SkillLocator: the body's four skill slots, its other skills and its passive.
using UnityEngine;

namespace RoR2
{
    public partial class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary, secondary, utility, special;
        public PassiveSkill passiveSkill;

        public GenericSkill[] allSkills => GetComponents<GenericSkill>();
        public int skillSlotCount => allSkills.Length;

        public GenericSkill GetSkill(SkillSlot skillSlot)
        {
            switch (skillSlot)
            {
                case SkillSlot.Primary: return primary;
                case SkillSlot.Secondary: return secondary;
                case SkillSlot.Utility: return utility;
                case SkillSlot.Special: return special;
                default: return null;
            }
        }

        public SkillSlot FindSkillSlot(GenericSkill skillComponent)
        {
            if (!skillComponent) return SkillSlot.None;
            if (skillComponent == primary) return SkillSlot.Primary;
            if (skillComponent == secondary) return SkillSlot.Secondary;
            if (skillComponent == utility) return SkillSlot.Utility;
            if (skillComponent == special) return SkillSlot.Special;
            return SkillSlot.None;
        }

        public GenericSkill FindSkill(string skillName)
        {
            foreach (var s in allSkills) if (s.skillName == skillName) return s;
            return null;
        }

        public GenericSkill FindSkillByFamilyName(string familyName)
        {
            foreach (var s in allSkills) if (s.skillFamily && s.skillFamily.name == familyName) return s;
            return null;
        }

        public GenericSkill FindSkillByDef(RoR2.Skills.SkillDef skillDef)
        {
            foreach (var s in allSkills) if (s.skillDef == skillDef) return s;
            return null;
        }

        public GenericSkill GetSkillAtIndex(int index) { var all = allSkills; return index >= 0 && index < all.Length ? all[index] : null; }
        public int GetSkillSlotIndex(GenericSkill skillSlot) => System.Array.IndexOf(allSkills, skillSlot);
        public void ResetSkills() { foreach (var s in allSkills) s.Reset(); }

        public partial struct PassiveSkill
        {
            public bool enabled;
            public string skillNameToken, skillDescriptionToken, keywordToken;
            public Sprite icon;
        }
    }
}
