// Stand-in for the game's Language: string tables by language name; GetString looks in the current language, then English, then gives the token.
using System.Collections.Generic;

namespace RoR2
{
    public partial class Language
    {
        static readonly Dictionary<string, Language> languagesByName = new Dictionary<string, Language>();
        static string current = "en";
        public readonly Dictionary<string, string> stringsByToken = new Dictionary<string, string>();

        /// <summary>
        /// The name argument is ignored in this stub, while the game's Language keeps it as the
        /// language's name.
        /// </summary>
        public Language(string name) { }

        public static Language english => GetOrCreateLanguage("en");
        public static Language currentLanguage => GetOrCreateLanguage(current);

        public static string currentLanguageName
        {
            get => current;
            set => current = string.IsNullOrEmpty(value) ? "en" : value;
        }

        public static Language FindLanguageByName(string languageName) => languageName != null && languagesByName.TryGetValue(languageName, out var l) ? l : null;

        public static Language GetOrCreateLanguage(string languageName)
        {
            var l = FindLanguageByName(languageName);
            if (l == null) languagesByName[languageName] = l = new Language(languageName);
            return l;
        }

        public void SetStringByToken(string token, string localizedString) { if (token != null) stringsByToken[token] = localizedString; }
        public bool TokenIsRegistered(string token) => token != null && stringsByToken.ContainsKey(token);

        public static void AddString(string language, string token, string value) => GetOrCreateLanguage(string.IsNullOrEmpty(language) ? "en" : language).SetStringByToken(token, value);

        public static string GetString(string token) => GetString(token, current);

        public static string GetString(string token, string language)
        {
            if (token == null) return null;
            var l = FindLanguageByName(language);
            if (l != null && l.TokenIsRegistered(token)) return l.stringsByToken[token];
            return english.TokenIsRegistered(token) ? english.stringsByToken[token] : token;
        }
    }
}
