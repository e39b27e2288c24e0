// Stand-in for the game's ProcChainMask: which item procs a hit already carries.
namespace RoR2
{
    public partial struct ProcChainMask
    {
        public ulong mask;
        public void AddProc(ProcType t) => mask |= 1UL << (int)t;
        public void RemoveProc(ProcType t) => mask &= ~(1UL << (int)t);
        public bool HasProc(ProcType t) => (mask & (1UL << (int)t)) != 0;
    }

    public enum ProcType { Behemoth, BounceNearby, ChainLightning, Missile, HealOnHit, Thorns, BleedOnHit, ArmorShred, Count }
}
