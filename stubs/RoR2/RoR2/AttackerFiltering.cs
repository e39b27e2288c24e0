// Stand-in for the game's AttackerFiltering (whether a blast may hit its own attacker).
namespace RoR2
{
    public enum AttackerFiltering
    {
        Default, AlwaysHit, NeverHitSelf, AlwaysHitSelf,
    }
}
