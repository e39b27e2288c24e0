// Stand-in for the game's InterruptPriority, in the game's order.
namespace EntityStates
{
    public enum InterruptPriority
    {
        Any, Skill, PrioritySkill, Pain, Stun, Frozen, Vehicle, Death,
    }
}
