using MadaraMod.Survivors.Madara.Components;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace MadaraMod.Survivors.Madara {
    /// <summary>
    /// Swaps the special's icon for the two-meteor one whenever next cast will drop both.
    /// </summary>
    public class TengaiShinseiSkillDef : SkillDef {
        public Sprite doubleIcon;

        public override Sprite GetCurrentIcon(GenericSkill skillSlot) {
            // Unity's bool check rejects a missing icon or slot before characterBody is read. The
            // texts show the same meteorSecondAt.
            if (doubleIcon && skillSlot && Dance.Count(skillSlot.characterBody) >= MadaraStaticValues.meteorSecondAt)
                return doubleIcon;
            return base.GetCurrentIcon(skillSlot);
        }
    }
}
