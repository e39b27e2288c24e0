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
    }
}
