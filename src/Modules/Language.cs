namespace MadaraMod.Modules
{
    // The mod's text, handed to the game's string tables: English, or one language by its name.
    public static class Language
    {
        public static void Add(string token, string text, string language = "en") => RoR2.Language.AddString(language, token, text);
    }
}
