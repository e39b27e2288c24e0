// Stand-in for the game's UnlockableCatalog: unlockable defs by index and name, filled from content packs.
using System.Collections.Generic;

namespace RoR2
{
    public static partial class UnlockableCatalog
    {
        static readonly List<UnlockableDef> defs = new List<UnlockableDef>();

        public static void SetUnlockableDefs(UnlockableDef[] newDefs)
        {
            defs.Clear();
            foreach (var d in newDefs) if (d && !defs.Contains(d)) defs.Add(d);
        }

        public static UnlockableDef GetUnlockableDef(string name) => string.IsNullOrEmpty(name) ? null : defs.Find(d => d.cachedName == name);
    }
}
