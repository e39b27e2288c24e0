// Stand-in for the game's DamageSource flags (which skill slot a hit comes from).
using System;

namespace RoR2
{
    [Flags]
    public enum DamageSource : byte
    {
        NoneSpecified = 0, Primary = 1, Secondary = 2, Utility = 4, Special = 8, Equipment = 16, Hazard = 32, DOT = 64,
    }
}
