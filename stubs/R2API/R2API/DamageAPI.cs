// Stand-in for R2API.DamageAPI: modded damage types reserved here and carried on attacks and DamageInfos.
using System.Collections.Generic;
using RoR2;

namespace R2API
{
    public static partial class DamageAPI
    {
        public enum ModdedDamageType { }
        public static int ModdedDamageTypeCount { get; private set; }
        public static ModdedDamageType ReserveDamageType() => (ModdedDamageType)ModdedDamageTypeCount++;

        static void Add(List<int> list, ModdedDamageType t) { if (!list.Contains((int)t)) list.Add((int)t); }
        public static void AddModdedDamageType(this DamageInfo d, ModdedDamageType t) => Add(d.moddedDamageTypes, t);
        public static void AddModdedDamageType(this BlastAttack d, ModdedDamageType t) => Add(d.moddedDamageTypes, t);
        public static void AddModdedDamageType(this OverlapAttack d, ModdedDamageType t) => Add(d.moddedDamageTypes, t);
        public static bool HasModdedDamageType(this DamageInfo d, ModdedDamageType t) => d.moddedDamageTypes.Contains((int)t);
    }
}
