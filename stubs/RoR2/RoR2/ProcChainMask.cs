// Stand-in for the game's ProcChainMask: which item procs a hit already carries.
namespace RoR2
{
    public partial struct ProcChainMask { }
}
