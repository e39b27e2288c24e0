// Stand-in for the game's own content (RoR2Content): the buffs and game endings the mod and the host use, a stock enemy shot, and the game effects whose materials the mod borrows.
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
            if (!field) { field = ScriptableObject.CreateInstance<GameEndingDef>(); field.name = name; field.isWin = win; }
            return field;
        }

        // A stock enemy shot (the Lemurian's fireball): flies straight and hits the first enemy it meets.
        static GameObject fireball;
        static GameObject Fireball()
        {
            if (fireball) return fireball;
            GameObject.MarkAsPrefab(fireball = new GameObject("Fireball") { layer = LayerIndex.projectile.intVal });
            foreach (var t in new[] { typeof(Rigidbody), typeof(Projectile.TeamFilter), typeof(Projectile.ProjectileController), typeof(Projectile.ProjectileDamage), typeof(Projectile.ProjectileSimple) })
                fireball.AddComponent(t);
            return fireball;
        }

        // The game's own prefabs (effects whose particle materials mods borrow, UI), as blank objects at their addresses.
        static void VanillaEffect(string address, params string[] systems)
        {
            var prefab = new GameObject(address.Substring(address.LastIndexOf('/') + 1).Replace(".prefab", ""));
            GameObject.MarkAsPrefab(prefab);
            foreach (string system in systems)
            {
                var child = new GameObject(system);
                child.transform.SetParent(prefab.transform, false);
                child.AddComponent<ParticleSystem>();
                child.AddComponent<ParticleSystemRenderer>().sharedMaterial = new Material(Shader.Find("Hopoo Games/FX/Cloud Remap")) { name = "mat" + system.Replace(" ", "") };
            }
            UnityEngine.AddressableAssets.Addressables.Register(address, prefab);
        }

        // The game's UI prefabs, at their addresses from the game's start: a plug-in's Awake loads them.
        public static void RegisterUi() => VanillaEffect("RoR2/Base/UI/StandardCrosshair.prefab");

        internal static ContentPack CreateContentPack()
        {
            VanillaEffect("RoR2/Base/Meteor/MeteorStrikeImpact.prefab", "Dust");
            VanillaEffect("RoR2/Base/Common/VFX/OmniExplosionVFX.prefab", "Unscaled Flames", "Physics Sparks");
            VanillaEffect("ElephantDefense");
            var pack = new ContentPack { identifier = "RoR2.BaseContent" };
            pack.projectilePrefabs.Add(new[] { Fireball() });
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
