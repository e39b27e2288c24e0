/*
 * Turns each of Madara's sound cues into a property that asks StormVoice.Sfx for an event name,
 * passing a MadaraSfx pool and a stock event name. The properties are expression-bodied, so the
 * call runs again on every read and the result is never stored. If Sfx chooses among entries, two
 * reads can differ.
 */
using MadaraMod.Modules;

namespace MadaraMod.Survivors.Madara
{
    // Madara's sounds: his own sfx pools, each with a stock sound as fallback,
    // and the stock banks he lists as soundbanks.
    public static class MadaraSounds
    {
        /// <summary>
        /// These are plain stock bank names, without the .bnk extension that MadaraSfx.resource
        /// carries.
        /// </summary>
        public static readonly string[] soundbanks =
        {
            "char_loader", "char_Merc", "Boss_Brother", "char_Huntress",
            "char_Mage", "char_bandit2", "char_Treebot",
        };

        public static string woodBurst => StormVoice.Sfx(MadaraSfx.Wood, "Play_treeBot_m2_launch");
        public static string woodHeavy => StormVoice.Sfx(MadaraSfx.WoodHeavy, "Play_grandParent_attack1_boulderLarge_impact");
        public static string dragon => StormVoice.Sfx(MadaraSfx.Dragon, "Play_treeBot_R_variant_shoot");
        public static string swing => StormVoice.Sfx(MadaraSfx.Swing, "Play_loader_m1_swing");
        public static string swingHeavy => StormVoice.Sfx(MadaraSfx.SwingHeavy, "Play_moonBrother_swing_vertical");
        /// <summary>
        /// Pools are shared between cues. Spin backs both spin and perfectSwing, each with a
        /// different fallback. SwingHeavy backs swingHeavy and susanooSwing, and GroundHit backs
        /// slam and land, with matching fallbacks in both pairs.
        /// </summary>
        public static string spin => StormVoice.Sfx(MadaraSfx.Spin, "Play_loader_m1_swing");
        public static string hit => StormVoice.Sfx(MadaraSfx.Hit, "Play_loader_m1_impact");
        public static string gust => StormVoice.Sfx(MadaraSfx.Wind, "Play_moonBrother_swing_horizontal");
        /// <summary>
        /// gustPuff and meteorFall pass null where the others pass a pool, so their result depends
        /// on how Sfx treats a null pool alongside this fallback.
        /// </summary>
        public static string gustPuff => StormVoice.Sfx(null, "Play_item_proc_feather");
        public static string fire => StormVoice.Sfx(MadaraSfx.Fire, "Play_lemurianBruiser_m1_shoot");
        public static string block => StormVoice.Sfx(MadaraSfx.Block, "Play_item_proc_bear");
        public static string reflect => StormVoice.Sfx(MadaraSfx.Reflect, "Play_bandit2_m2_impact");
        /// <summary>
        /// Uses the same stock fallback as meteorFall, but only this cue has a pool of its own.
        /// </summary>
        public static string meteorCast => StormVoice.Sfx(MadaraSfx.Sharingan, "Play_item_use_meteor_tell");
        public static string meteorFall => StormVoice.Sfx(null, "Play_item_use_meteor_tell");
        public static string meteorImpact => StormVoice.Sfx(MadaraSfx.MeteorImpact, "Play_grandParent_attack1_boulderLarge_impact");
        /// <summary>
        /// Kept apart from meteorImpact: it draws from MeteorCrumble and falls back to a different
        /// stock event.
        /// </summary>
        public static string meteorImpact2 => StormVoice.Sfx(MadaraSfx.MeteorCrumble, "Play_item_use_meteor_impact");
        public static string rockCrush => StormVoice.Sfx(MadaraSfx.RockHeavy, "Play_grandParent_attack1_boulderLarge_impact");
        public static string susanooRise => StormVoice.Sfx(MadaraSfx.Susanoo, "Play_item_proc_feather");
        public static string susanooFade => StormVoice.Sfx(MadaraSfx.Crumble, "Play_item_proc_feather");
        public static string susanooSwing => StormVoice.Sfx(MadaraSfx.SwingHeavy, "Play_moonBrother_swing_vertical");
        public static string perfectSwing => StormVoice.Sfx(MadaraSfx.Spin, "Play_moonBrother_swing_horizontal");
        public static string grab => StormVoice.Sfx(MadaraSfx.Grab, "Play_loader_R_shock");
        public static string magatama => StormVoice.Sfx(MadaraSfx.Beam, "Play_mage_m1_shoot");
        public static string leap => StormVoice.Sfx(MadaraSfx.Jump, "Play_loader_m2_launch");
        public static string slam => StormVoice.Sfx(MadaraSfx.GroundHit, "Play_loader_R_shock");
        public static string cut => StormVoice.Sfx(MadaraSfx.Explosion, "Play_moonBrother_swing_vertical");
        public static string pillar => StormVoice.Sfx(MadaraSfx.Rock, "Play_moonBrother_swing_vertical");
        /// <summary>
        /// Same pool and fallback as slam, so both cues give the same sound.
        /// </summary>
        public static string land => StormVoice.Sfx(MadaraSfx.GroundHit, "Play_loader_R_shock");
    }
}
