// Stand-in for the game's SkillCatalog: skill defs and families by index, filled from content packs.
using System.Collections.Generic;
using RoR2.Skills;

namespace RoR2
{
    public static partial class SkillCatalog
    {
        static readonly List<SkillDef> skills = new List<SkillDef>();
        static readonly List<SkillFamily> families = new List<SkillFamily>();
        public static IEnumerable<SkillDef> allSkillDefs => skills;
        public static IEnumerable<SkillFamily> allSkillFamilies => families;
        public static int skillCount => skills.Count;

        public static void SetSkillDefs(SkillDef[] newSkillDefs) { skills.Clear(); foreach (var s in newSkillDefs) if (s && !skills.Contains(s)) skills.Add(s); }
        public static void SetSkillFamilies(SkillFamily[] newSkillFamilies) { families.Clear(); foreach (var f in newSkillFamilies) if (f && !families.Contains(f)) families.Add(f); }
        public static SkillDef GetSkillDef(int skillDefIndex) => skillDefIndex >= 0 && skillDefIndex < skills.Count ? skills[skillDefIndex] : null;
        public static int FindSkillIndexByName(string skillName) => skills.FindIndex(s => s.skillName == skillName);
        public static string GetSkillName(int skillDefIndex) { var s = GetSkillDef(skillDefIndex); return s ? s.skillName : null; }
        public static SkillFamily GetSkillFamily(int skillFamilyIndex) => skillFamilyIndex >= 0 && skillFamilyIndex < families.Count ? families[skillFamilyIndex] : null;
        public static int FindSkillFamilyIndex(SkillFamily family) => families.IndexOf(family);
    }
}
