// Additions to the CharacterBody stand-in (GAME-B): the skin the model shows at start.
namespace RoR2
{
    public partial class CharacterBody
    {
        public uint skinIndex;
    }
}
