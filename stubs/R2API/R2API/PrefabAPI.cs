// Stand-in for R2API.PrefabAPI: clones a GameObject into a new prefab under a new name.
using UnityEngine;

namespace R2API
{
    public static partial class PrefabAPI
    {
        static GameObject parent;
        // As R2API: the copy is made under a prefab parent, so it never wakes and stays a prefab.
        public static GameObject InstantiateClone(this GameObject g, string nameToSet, bool networked = true)
        {
            if (!parent) GameObject.MarkAsPrefab(parent = new GameObject("PrefabAPIPrefabParent"));
            GameObject clone = Object.Instantiate(g, parent.transform);
            clone.name = nameToSet;
            return clone;
        }
    }
}
