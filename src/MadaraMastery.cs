/*
 * Mastery achievement for the QuaneniaMadaraBody character at a difficulty coefficient of 3, with
 * the completion tracking left to BaseMasteryAchievement. Unlockable creates and caches the skin
 * unlock along with its English and Spanish strings.
 */
using MadaraMod.Modules.Achievements;
using MadaraMod.Modules;
using RoR2;
using RoR2.Achievements;
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    [RegisterAchievement("QuaneniaMadaraClearGameMonsoon", "Skins.Quanenia.Madara.Mastery", null, 10u, null)]
    public class MadaraMastery : BaseMasteryAchievement
    {
        public const string identifier = "QuaneniaMadaraClearGameMonsoon";

        public const string unlockableIdentifier = "Skins.Quanenia.Madara.Mastery";

        private static UnlockableDef unlockable;

        public override string RequiredCharacterBody => "QuaneniaMadaraBody";

        public override float RequiredDifficultyCoefficient => 3f;

        /// <summary>
        /// Returns the cached def after the first call, so the first skinNameToken and icon are
        /// kept and later arguments are ignored; the language keys derive from identifier, e.g.
        /// ACHIEVEMENT_QUANENIAMADARACLEARGAMEMONSOON_NAME.
        /// </summary>
        public static UnlockableDef Unlockable(string skinNameToken, Sprite icon)
        {
            if (unlockable)
            {
                return unlockable;
            }
            unlockable = Content.CreateAndAddUnlockbleDef(unlockableIdentifier, skinNameToken, icon);
            string key = "ACHIEVEMENT_" + identifier.ToUpperInvariant();
            Modules.Language.Add(key + "_NAME", "Madara: Mastery");
            Modules.Language.Add(key + "_DESCRIPTION", "As Madara, beat the game or obliterate on Monsoon.");
            foreach (string lang in new[] { "es-419", "es-ES" })
            {
                Modules.Language.Add(key + "_NAME", "Madara: Maestría", lang);
                Modules.Language.Add(key + "_DESCRIPTION", "Con Madara, completa el juego o destrúyete en Monzón.", lang);
            }
            return unlockable;
        }
    }
}
