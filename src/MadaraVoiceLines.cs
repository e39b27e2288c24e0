/*
 * Holds the sound bank name and its resource file name, and groups the event names to play into
 * string arrays, one array per occasion, such as lobby, attacks, skills, hurt and death. Each
 * array lists one to three events; nothing in these members chooses among them.
 */
namespace MadaraMod.Survivors.Madara {
    public static class MadaraVoiceLines {
        /// <summary>
        /// A const value is compiled into the code that reads it, so callers built against bank or
        /// resource keep the old text until they are rebuilt.
        /// </summary>
        public const string bank = "Madara_Voices";
        public const string resource = "Madara_Voices.bnk";

        /// <summary>
        /// readonly fixes only which array each field refers to; any code can still replace the
        /// elements. Each array holds at least one name, so index 0 is always valid.
        /// </summary>
        public static readonly string[] Lobby = {
            "Play_Madara_Lobby_0", "Play_Madara_Lobby_1", "Play_Madara_Lobby_2"
        };
        public static readonly string[] Attack = {
            "Play_Madara_Attack_0", "Play_Madara_Attack_1", "Play_Madara_Attack_2"
        };
        public static readonly string[] Strike = { "Play_Madara_Strike_0", "Play_Madara_Strike_1" };
        public static readonly string[] Finisher = { "Play_Madara_Finisher_0" };
        public static readonly string[] Fire = { "Play_Madara_Fire_0" };
        public static readonly string[] Gaeshi = { "Play_Madara_Gaeshi_0" };
        public static readonly string[] Meteor = { "Play_Madara_Meteor_0" };
        public static readonly string[] Susanoo = { "Play_Madara_Susanoo_0" };
        public static readonly string[] Perfect = { "Play_Madara_Perfect_0" };
        public static readonly string[] Magatama = { "Play_Madara_Magatama_0" };
        public static readonly string[] Cut = { "Play_Madara_Cut_0" };
        public static readonly string[] PerfectStrike = { "Play_Madara_PerfectStrike_0", "Play_Madara_PerfectStrike_1" };
        public static readonly string[] Intro = { "Play_Madara_Intro_0" };
        public static readonly string[] WoodFinisher = { "Play_Madara_WoodFinisher_0" };
        public static readonly string[] Forest = { "Play_Madara_Forest_0" };
        public static readonly string[] Dragon = { "Play_Madara_Dragon_0" };

        public static readonly string[] Hurt = { "Play_Madara_Hurt_0", "Play_Madara_Hurt_1" };
        public static readonly string[] Death = { "Play_Madara_Death_0" };
    }
}
