// Stand-in for the game's ProjectileCatalog: projectile prefabs by index, filled from content packs.
using System.Collections.Generic;
using RoR2.Projectile;
using UnityEngine;

namespace RoR2
{
    public static partial class ProjectileCatalog
    {
        static readonly List<GameObject> prefabs = new List<GameObject>();

        public static void SetProjectilePrefabs(GameObject[] newProjectilePrefabs)
        {
            prefabs.Clear();
            foreach (var p in newProjectilePrefabs) if (p) Register(p);
        }

        // Stand-in: a prefab fired without being in a content pack is appended.
        public static int Register(GameObject prefab)
        {
            prefabs.Add(prefab);
            var pc = prefab.GetComponent<ProjectileController>();
            if (pc) pc.catalogIndex = prefabs.Count - 1;
            return prefabs.Count - 1;
        }

        public static GameObject GetProjectilePrefab(int index) => index >= 0 && index < prefabs.Count ? prefabs[index] : null;
        public static int GetProjectileIndex(GameObject projectileObject) => projectileObject ? prefabs.IndexOf(projectileObject) : -1;
        public static int FindProjectileIndex(string projectileName) => prefabs.FindIndex(p => p && p.name == projectileName);
    }
}
