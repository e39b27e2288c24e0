// Stand-in for the game's SurvivorCatalog and SurvivorDef: the playable characters, filled from content packs.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public enum SurvivorIndex { None = -1 }

    public partial class SurvivorDef : ScriptableObject
    {
        public string cachedName, displayNameToken, descriptionToken, outroFlavorToken, mainEndingEscapeFailureFlavorToken;
        public GameObject bodyPrefab, displayPrefab;
        public Color primaryColor;
        public float desiredSortPosition;
        public UnlockableDef unlockableDef;
        public bool hidden;
        public SurvivorIndex survivorIndex { get; set; } = SurvivorIndex.None;
    }

    public static partial class SurvivorCatalog
    {
        static readonly List<SurvivorDef> defs = new List<SurvivorDef>();
        public static int survivorCount => defs.Count;
        public static IEnumerable<SurvivorDef> allSurvivorDefs => defs;
        public static IEnumerable<SurvivorDef> orderedSurvivorDefs { get { var l = new List<SurvivorDef>(defs); l.Sort((a, b) => a.desiredSortPosition.CompareTo(b.desiredSortPosition)); return l; } }

        public static void SetSurvivorDefs(SurvivorDef[] newSurvivorDefs)
        {
            defs.Clear();
            foreach (var d in newSurvivorDefs) if (d && !defs.Contains(d)) { d.survivorIndex = (SurvivorIndex)defs.Count; defs.Add(d); }
        }

        public static SurvivorDef GetSurvivorDef(SurvivorIndex i) => (int)i >= 0 && (int)i < defs.Count ? defs[(int)i] : null;
        public static SurvivorIndex FindSurvivorIndex(string name) => (SurvivorIndex)defs.FindIndex(d => d.cachedName == name);
        public static SurvivorDef FindSurvivorDef(string name) => GetSurvivorDef(FindSurvivorIndex(name));
        public static SurvivorDef FindSurvivorDefFromBody(GameObject body) => defs.Find(d => d.bodyPrefab == body || (body && d.bodyPrefab && d.bodyPrefab.name == body.name));
        public static SurvivorIndex GetSurvivorIndexFromBodyIndex(BodyIndex bodyIndex) { var d = FindSurvivorDefFromBody(BodyCatalog.GetBodyPrefab(bodyIndex)); return d ? d.survivorIndex : SurvivorIndex.None; }
    }
}
