// Stand-in for the game's SkillCatalog: skill defs and families by index, filled from content packs.
using System.Collections.Generic;
using RoR2.Skills;

namespace RoR2
{
    public static partial class SkillCatalog
    {
        static readonly List<SkillDef> skills = new List<SkillDef>();
        static readonly List<SkillFamily> families = new List<SkillFamily>();
        public static IEnumerable<SkillFamily> allSkillFamilies => families;

        public static void SetSkillDefs(SkillDef[] newSkillDefs) { skills.Clear(); foreach (var s in newSkillDefs) if (s && !skills.Contains(s)) skills.Add(s); }
        public static void SetSkillFamilies(SkillFamily[] newSkillFamilies) { families.Clear(); foreach (var f in newSkillFamilies) if (f && !families.Contains(f)) families.Add(f); }
    }
}
