// Stand-in for the game's BaseSkillState and ISkillState: a state started by a skill slot.
using RoR2;

namespace EntityStates
{
    public interface ISkillState
    {
        GenericSkill activatorSkillSlot { get; set; }
    }

    public partial class BaseSkillState : BaseState, ISkillState
    {
        public GenericSkill activatorSkillSlot { get; set; }

        public bool IsKeyDownAuthority()
        {
            var locator = skillLocator;
            var bank = inputBank;
            if (!locator || !bank || !activatorSkillSlot) return false;
            switch (locator.FindSkillSlot(activatorSkillSlot))
            {
                case SkillSlot.Primary: return bank.skill1.down;
                case SkillSlot.Secondary: return bank.skill2.down;
                case SkillSlot.Utility: return bank.skill3.down;
                case SkillSlot.Special: return bank.skill4.down;
                default: return false;
            }
        }
    }
}
