// Stand-in for the game's SkillSlot, with the game's values.
namespace RoR2
{
    public enum SkillSlot
    {
        None = -1, Primary, Secondary, Utility, Special,
    }
}
