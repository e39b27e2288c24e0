// Stand-in for the game's BuffIndex.
namespace RoR2
{
    public enum BuffIndex
    {
        None = -1,
    }
}
