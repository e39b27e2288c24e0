/*
 * Names the sound bank and lists its event names as small pools of one or two variants each,
 * grouped by kind of action or impact. The arrays carry no logic of their own. MadaraSounds pairs
 * each pool with a stock fallback event and passes both to StormVoice.Sfx, which does the picking.
 */
namespace MadaraMod.Survivors.Madara
{
    // grouped pools, picked from by StormVoice.Sfx.
    public static class MadaraSfx
    {
        /// <summary>
        /// This is the bank name without an extension. The resource below is the same name with
        /// .bnk appended, so the two change together.
        /// </summary>
        public const string bank = "Madara_Sfx";
        public const string resource = "Madara_Sfx.bnk";

        /// <summary>
        /// Each event name is Play_MadaraSfx_ followed by the pool name and a zero-based index, so
        /// a third swing variant would be Swing_2. The static readonly modifier fixes only the
        /// array reference, not its elements.
        /// </summary>
        public static readonly string[] Swing = { "Play_MadaraSfx_Swing_0", "Play_MadaraSfx_Swing_1" };
        public static readonly string[] SwingHeavy = { "Play_MadaraSfx_SwingHeavy_0", "Play_MadaraSfx_SwingHeavy_1" };
        public static readonly string[] Spin = { "Play_MadaraSfx_Spin_0", "Play_MadaraSfx_Spin_1" };
        public static readonly string[] Fire = { "Play_MadaraSfx_Fire_0", "Play_MadaraSfx_Fire_1" };
        public static readonly string[] FireHit = { "Play_MadaraSfx_FireHit_0", "Play_MadaraSfx_FireHit_1" };
        /// <summary>
        /// This pool and most of the pools below hold a single entry, which leaves nothing to
        /// choose between.
        /// </summary>
        public static readonly string[] Wind = { "Play_MadaraSfx_Wind_0" };
        public static readonly string[] Rock = { "Play_MadaraSfx_Rock_0", "Play_MadaraSfx_Rock_1" };
        public static readonly string[] RockHeavy = { "Play_MadaraSfx_RockHeavy_0", "Play_MadaraSfx_RockHeavy_1" };
        public static readonly string[] Crumble = { "Play_MadaraSfx_Crumble_0", "Play_MadaraSfx_Crumble_1" };
        public static readonly string[] GroundHit = { "Play_MadaraSfx_GroundHit_0", "Play_MadaraSfx_GroundHit_1" };
        public static readonly string[] Explosion = { "Play_MadaraSfx_Explosion_0" };
        public static readonly string[] Hit = { "Play_MadaraSfx_Hit_0" };
        public static readonly string[] Grab = { "Play_MadaraSfx_Grab_0" };
        public static readonly string[] Sharingan = { "Play_MadaraSfx_Sharingan_0" };
        public static readonly string[] Susanoo = { "Play_MadaraSfx_Susanoo_0" };
        public static readonly string[] Beam = { "Play_MadaraSfx_Beam_0" };
        public static readonly string[] Jump = { "Play_MadaraSfx_Jump_0" };
        public static readonly string[] Block = { "Play_MadaraSfx_Block_0" };
        public static readonly string[] Reflect = { "Play_MadaraSfx_Reflect_0" };
        public static readonly string[] MeteorImpact = { "Play_MadaraSfx_MeteorImpact_0" };
        public static readonly string[] MeteorCrumble = { "Play_MadaraSfx_MeteorCrumble_0" };
        public static readonly string[] Wood = { "Play_MadaraSfx_Wood_0", "Play_MadaraSfx_Wood_1" };
        public static readonly string[] WoodHeavy = { "Play_MadaraSfx_WoodHeavy_0", "Play_MadaraSfx_WoodHeavy_1" };
        public static readonly string[] Dragon = { "Play_MadaraSfx_Dragon_0" };
    }
}
