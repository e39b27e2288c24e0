// Stand-in for the game's MasterCatalog: master prefabs by index and name, filled from content packs.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public static partial class MasterCatalog
    {
        public struct MasterIndex
        {
            readonly int i;
            public MasterIndex(int i) { this.i = i; }
            public static explicit operator int(MasterIndex m) => m.i;
            public override bool Equals(object o) => o is MasterIndex m && m.i == i;
            public override int GetHashCode() => i;
        }

        static readonly List<GameObject> prefabs = new List<GameObject>();
        public static IEnumerable<CharacterMaster> allMasters => prefabs.ConvertAll(p => p.GetComponent<CharacterMaster>()).FindAll(m => m);
        public static void SetMasterPrefabs(GameObject[] newMasterPrefabs) { prefabs.Clear(); foreach (var p in newMasterPrefabs) if (p && !prefabs.Contains(p)) prefabs.Add(p); }
        public static GameObject GetMasterPrefab(MasterIndex i) => (int)i >= 0 && (int)i < prefabs.Count ? prefabs[(int)i] : null;
        public static MasterIndex FindMasterIndex(string name) => new MasterIndex(prefabs.FindIndex(p => p && p.name == name));
        public static GameObject FindMasterPrefab(string name) => GetMasterPrefab(FindMasterIndex(name));
    }
}
