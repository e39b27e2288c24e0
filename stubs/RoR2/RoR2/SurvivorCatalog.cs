// Stand-in for the game's SurvivorCatalog and SurvivorDef: the playable characters, filled from content packs.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public partial class SurvivorDef : ScriptableObject
    {
        public string cachedName, displayNameToken, descriptionToken, outroFlavorToken, mainEndingEscapeFailureFlavorToken;
        public GameObject bodyPrefab, displayPrefab;
        public Color primaryColor;
        public float desiredSortPosition;
        public UnlockableDef unlockableDef;
    }

    public static partial class SurvivorCatalog
    {
        static readonly List<SurvivorDef> defs = new List<SurvivorDef>();
        public static IEnumerable<SurvivorDef> allSurvivorDefs => defs;

        public static void SetSurvivorDefs(SurvivorDef[] newSurvivorDefs)
        {
            defs.Clear();
            foreach (var d in newSurvivorDefs) if (d && !defs.Contains(d)) defs.Add(d);
        }

        /// <summary>
        /// Besides the game's match on the body prefab itself, this stub also accepts any object
        /// named like a survivor's body prefab.
        /// </summary>
        public static SurvivorDef FindSurvivorDefFromBody(GameObject body) => defs.Find(d => d.bodyPrefab == body || (body && d.bodyPrefab && d.bodyPrefab.name == body.name));
    }
}
