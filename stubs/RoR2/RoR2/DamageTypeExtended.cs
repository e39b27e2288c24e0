// Stand-in for the game's DamageTypeExtended flags.
using System;

namespace RoR2
{
    [Flags]
    public enum DamageTypeExtended : ulong
    {
        Generic = 0,
    }
}
