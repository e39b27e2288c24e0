// Stand-in for the game's UnlockableDef: an unlock (skin, character) by name, with its token and icon.
using UnityEngine;

namespace RoR2
{
    public partial class UnlockableDef : ScriptableObject
    {
        public string cachedName, nameToken = "???";
        public Sprite achievementIcon;
    }
}
