// Stand-in for the game's BodyCatalog: body prefabs by index and name, filled from content packs.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public static partial class BodyCatalog
    {
        static readonly List<GameObject> prefabs = new List<GameObject>();
        public static IEnumerable<GameObject> allBodyPrefabs => prefabs;

        public static void SetBodyPrefabs(GameObject[] newBodyPrefabs)
        {
            prefabs.Clear();
            foreach (var p in newBodyPrefabs)
            {
                if (!p || prefabs.Contains(p)) continue;
                var body = p.GetComponent<CharacterBody>();
                if (body) body.bodyIndex = (BodyIndex)prefabs.Count;
                prefabs.Add(p);
            }
        }

        public static GameObject GetBodyPrefab(BodyIndex i) => (int)i >= 0 && (int)i < prefabs.Count ? prefabs[(int)i] : null;
        public static string GetBodyName(BodyIndex i) { var p = GetBodyPrefab(i); return p ? p.name : null; }
        public static BodyIndex FindBodyIndex(string name) => (BodyIndex)prefabs.FindIndex(p => p && p.name == name);
        public static GameObject FindBodyPrefab(string name) => GetBodyPrefab(FindBodyIndex(name));
    }
}
