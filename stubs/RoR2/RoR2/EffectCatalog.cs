// Stand-in for the game's EffectCatalog and EffectDef: effect prefabs by index, filled from content packs.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public enum EffectIndex { Invalid = -1 }

    public partial class EffectDef
    {
        public GameObject prefab;
        public string prefabName;
        public EffectComponent prefabEffectComponent;
        public EffectDef(GameObject prefab)
        {
            this.prefab = prefab;
            prefabName = prefab ? prefab.name : null;
            prefabEffectComponent = prefab ? prefab.GetComponent<EffectComponent>() : null;
        }
    }

    public static partial class EffectCatalog
    {
        static readonly List<EffectDef> defs = new List<EffectDef>();

        public static void SetEffectDefs(EffectDef[] newEffectDefs)
        {
            defs.Clear();
            foreach (var d in newEffectDefs)
            {
                if (d == null) continue;
                if (!d.prefabEffectComponent && d.prefab) d.prefabEffectComponent = d.prefab.GetComponent<EffectComponent>();
                // A def's index is only its place in this list; the game's catalog also writes it
                // to the def's index field.
                defs.Add(d);
            }
        }

        public static EffectDef GetEffectDef(EffectIndex effectIndex) => (int)effectIndex >= 0 && (int)effectIndex < defs.Count ? defs[(int)effectIndex] : null;
    }
}
