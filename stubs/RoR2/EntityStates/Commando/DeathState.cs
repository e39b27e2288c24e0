// Stand-in for the game's Commando DeathState: the generic death.
namespace EntityStates.Commando
{
    public partial class DeathState : GenericCharacterDeath
    {
    }
}
