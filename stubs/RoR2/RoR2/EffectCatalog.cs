// Stand-in for the game's EffectCatalog and EffectDef: effect prefabs by index, filled from content packs.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public enum EffectIndex { Invalid = -1 }

    public partial class EffectDef
    {
        public GameObject prefab;
        public string prefabName, spawnSoundEventName;
        public EffectComponent prefabEffectComponent;
        public VFXAttributes prefabVfxAttributes;
        public EffectIndex index = EffectIndex.Invalid;
        public EffectDef() { }
        public EffectDef(GameObject prefab)
        {
            this.prefab = prefab;
            prefabName = prefab ? prefab.name : null;
            prefabEffectComponent = prefab ? prefab.GetComponent<EffectComponent>() : null;
            prefabVfxAttributes = prefab ? prefab.GetComponent<VFXAttributes>() : null;
            spawnSoundEventName = prefabEffectComponent ? prefabEffectComponent.soundName : null;
        }
    }

    public static partial class EffectCatalog
    {
        static readonly List<EffectDef> defs = new List<EffectDef>();
        public static int effectCount => defs.Count;

        public static void SetEffectDefs(EffectDef[] newEffectDefs)
        {
            defs.Clear();
            foreach (var d in newEffectDefs)
            {
                if (d == null) continue;
                d.index = (EffectIndex)defs.Count;
                if (!d.prefabEffectComponent && d.prefab) d.prefabEffectComponent = d.prefab.GetComponent<EffectComponent>();
                if (d.prefabEffectComponent) d.prefabEffectComponent.effectIndex = d.index;
                defs.Add(d);
            }
        }

        public static EffectDef GetEffectDef(EffectIndex effectIndex) => (int)effectIndex >= 0 && (int)effectIndex < defs.Count ? defs[(int)effectIndex] : null;
        public static EffectIndex FindEffectIndexFromPrefab(GameObject effectPrefab)
        {
            var i = defs.FindIndex(d => d.prefab == effectPrefab);
            return effectPrefab && i >= 0 ? (EffectIndex)i : EffectIndex.Invalid;
        }
    }
}
