// Stand-in for the game's CharacterFlightParameters: flight is on while any granter holds it.
namespace RoR2
{
    public partial struct CharacterFlightParameters
    {
        public int channeledFlightGranterCount;
        public bool CheckShouldUseFlight() => channeledFlightGranterCount > 0;
    }
}
