// Stand-in for the game's DamageType flags (the game's bit values).
using System;

namespace RoR2
{
    /// <summary>
    /// Only some of the game's flags are declared here.
    /// </summary>
    [Flags]
    public enum DamageType : uint
    {
        Generic = 0, NonLethal = 1u, BypassArmor = 2u, ResetCooldownsOnKill = 4u, SlowOnHit = 8u, WeakPointHit = 16u,
        Stun1s = 32u, BypassBlock = 64u, IgniteOnHit = 128u, Freeze2s = 256u, ClayGoo = 512u, BleedOnHit = 1024u,
        Silent = 2048u, PoisonOnHit = 4096u, PercentIgniteOnHit = 8192u, Nullify = 32768u, Shock5s = 65536u,
        BypassOneShotProtection = 131072u, AOE = 524288u, DoT = 67108864u, OutOfBounds = 134217728u,
        VoidDeath = 268435456u, FallDamage = 536870912u,
    }
}
