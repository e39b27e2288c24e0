// Stand-in for the game's Idle state: does nothing and can always be interrupted.
namespace EntityStates
{
    public partial class Idle : EntityState
    {
    }
}
