// Stand-in for the game's TeamIndex, with the game's values.
namespace RoR2
{
    public enum TeamIndex : sbyte
    {
        None = -1, Neutral, Player, Monster, Lunar, Void, Count,
    }
}
