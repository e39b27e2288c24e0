// Stand-in for the game's BodyIndex (an index into BodyCatalog).
namespace RoR2
{
    public enum BodyIndex
    {
        None = -1,
    }
}
