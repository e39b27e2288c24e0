// Stand-in for the game's BuffCatalog: buff defs by index, the game's own first, then content packs'.
using System.Collections.Generic;

namespace RoR2
{
    public static partial class BuffCatalog
    {
        public static BuffDef[] buffDefs = new BuffDef[0];

        public static void SetBuffDefs(BuffDef[] newBuffDefs)
        {
            var list = new List<BuffDef>();
            foreach (var b in newBuffDefs) if (b && !list.Contains(b)) { b.buffIndex = (BuffIndex)list.Count; list.Add(b); }
            buffDefs = list.ToArray();
        }

        public static BuffDef GetBuffDef(BuffIndex buffIndex) => (int)buffIndex >= 0 && (int)buffIndex < buffDefs.Length ? buffDefs[(int)buffIndex] : null;
        public static BuffIndex FindBuffIndex(string buffName) => (BuffIndex)System.Array.FindIndex(buffDefs, b => b.name == buffName);
    }
}
