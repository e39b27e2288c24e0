// Stand-in for the game's VisibilityLevel.
namespace RoR2
{
    public enum VisibilityLevel
    {
        Invisible, Cloaked, Revealed, Visible,
    }
}
