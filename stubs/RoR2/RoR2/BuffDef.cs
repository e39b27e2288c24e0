// Stand-in for the game's BuffDef: a buff's data and its catalog index.
using UnityEngine;

namespace RoR2
{
    public partial class BuffDef : ScriptableObject
    {
        public BuffIndex buffIndex { get; set; } = BuffIndex.None;
        public Color buffColor = new Color(1f, 1f, 1f, 1f);
        public bool canStack, isDebuff, isHidden;
        public Sprite iconSprite;
    }
}
