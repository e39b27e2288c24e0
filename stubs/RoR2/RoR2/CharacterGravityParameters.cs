// Stand-in for the game's CharacterGravityParameters: gravity is off while an anti-gravity granter holds it.
namespace RoR2
{
    public partial struct CharacterGravityParameters
    {
        public int environmentalAntiGravityGranterCount, antiGravityNeutralizerCount, channeledAntiGravityGranterCount;

        public bool CheckShouldUseGravity()
            => (environmentalAntiGravityGranterCount <= 0 || antiGravityNeutralizerCount > 0) && channeledAntiGravityGranterCount <= 0;
    }
}
