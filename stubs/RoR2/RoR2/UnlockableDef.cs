// Stand-in for the game's UnlockableDef: an unlock (skin, character) by name, with its token and icon.
using System;
using UnityEngine;

namespace RoR2
{
    public enum UnlockableIndex { None = -1 }

    public partial class UnlockableDef : ScriptableObject
    {
        public string cachedName, nameToken = "???";
        public Sprite achievementIcon;
        public bool hidden;
        public int sortScore;
        public UnlockableIndex index = UnlockableIndex.None;
        public Func<string> getHowToUnlockString, getUnlockedString;
    }
}
