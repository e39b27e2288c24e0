// Stand-in for the game's ChildLocator: named children, falling back to a search of the descendants by name.
using System;
using UnityEngine;

namespace RoR2
{
    public partial class ChildLocator : MonoBehaviour
    {
        [Serializable]
        public struct NameTransformPair
        {
            public string name;
            public Transform transform;
        }

        public NameTransformPair[] transformPairs = new NameTransformPair[0];

        public int FindChildIndex(string childName)
        {
            for (int i = 0; i < transformPairs.Length; i++)
                if (transformPairs[i].name == childName) return i;
            return -1;
        }

        public Transform FindChild(int childIndex)
            => childIndex >= 0 && childIndex < transformPairs.Length ? transformPairs[childIndex].transform : null;

        public Transform FindChild(string childName)
        {
            int i = FindChildIndex(childName);
            if (i >= 0) return FindChild(i);
            // The game's FindChild returns null once no pair matches; the descendant search below
            // exists only in this stub.
            if (string.IsNullOrEmpty(childName)) return null;
            foreach (var t in GetComponentsInChildren<Transform>(true))
                if (t.name == childName) return t;
            return null;
        }
    }
}
