// Stand-in for the game's own content (RoR2Content): the buffs and game endings the mod and the host use.
using RoR2.ContentManagement;
using UnityEngine;

namespace RoR2
{
    public static partial class RoR2Content
    {
        public static partial class Buffs
        {
            public static BuffDef HiddenInvincibility, Immune, Entangle, OnFire, Cloak, CloakSpeed, Slow50, ArmorBoost;
        }

        public static partial class GameEndings
        {
            public static GameEndingDef MainEnding, ObliterationEnding, LimboEnding, StandardLoss, EscapeSequenceFailed;
        }

        static BuffDef Buff(ref BuffDef field, string name, bool debuff = false, bool stack = false)
        {
            if (!field) { field = ScriptableObject.CreateInstance<BuffDef>(); field.name = name; field.isDebuff = debuff; field.canStack = stack; field.isHidden = name.StartsWith("bdHidden"); }
            return field;
        }

        static GameEndingDef Ending(ref GameEndingDef field, string name, bool win)
        {
            if (!field) { field = ScriptableObject.CreateInstance<GameEndingDef>(); field.name = field.cachedName = name; field.isWin = win; }
            return field;
        }

        internal static ContentPack CreateContentPack()
        {
            var pack = new ContentPack { identifier = "RoR2.BaseContent" };
            pack.buffDefs.Add(new[]
            {
                Buff(ref Buffs.HiddenInvincibility, "bdHiddenInvincibility"), Buff(ref Buffs.Immune, "bdImmune"), Buff(ref Buffs.Entangle, "bdEntangle", true),
                Buff(ref Buffs.OnFire, "bdOnFire", true), Buff(ref Buffs.Cloak, "bdCloak"), Buff(ref Buffs.CloakSpeed, "bdCloakSpeed"),
                Buff(ref Buffs.Slow50, "bdSlow50", true), Buff(ref Buffs.ArmorBoost, "bdArmorBoost"),
            });
            pack.gameEndingDefs.Add(new[]
            {
                Ending(ref GameEndings.MainEnding, "MainEnding", true), Ending(ref GameEndings.ObliterationEnding, "ObliterationEnding", true),
                Ending(ref GameEndings.LimboEnding, "LimboEnding", true), Ending(ref GameEndings.StandardLoss, "StandardLoss", false),
                Ending(ref GameEndings.EscapeSequenceFailed, "EscapeSequenceFailed", false),
            });
            return pack;
        }
    }
}
