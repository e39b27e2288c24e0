/*
 * An achievement granted when the False Son death event fires while the player is on the
 * QuaneniaMadaraBody character. The client side switches server tracking on or off as the body
 * requirement is met or broken, and the nested server achievement is subscribed to
 * SkyJumpDeathState.falseSonDeathEvent only between install and uninstall.
 */
using R2API;
using RoR2;
using RoR2.Achievements;
using UnityEngine;
using EntityStates.FalseSonBoss;
using MadaraMod.Modules.Achievements;
using MadaraMod.Modules;

namespace MadaraMod.Survivors.Madara
{
    [RegisterAchievement("QuaneniaMadaraClearMeridianEvent", "Skins.Quanenia.Madara.FalseSon", null, 5u, typeof(MadaraFalseSonServerAchievement))]
    public class MadaraFalseSon : BaseAchievement
    {
        private class MadaraFalseSonServerAchievement : BaseServerAchievement
        {
            public override void OnInstall()
            {
                base.OnInstall();
                // The event is static, so the handler is removed again in OnUninstall to stop
                // granting once tracking ends.
                SkyJumpDeathState.falseSonDeathEvent += OnFalseSonDefeated;
            }

            public override void OnUninstall()
            {
                base.OnUninstall();
                SkyJumpDeathState.falseSonDeathEvent -= OnFalseSonDefeated;
            }

            void OnFalseSonDefeated()
            {
                // Grants on any firing of the event while installed; no check is made on who
                // landed the kill.
                base.Grant();
            }
        }

        public const string identifier = "QuaneniaMadaraClearMeridianEvent";

        public const string unlockableIdentifier = "Skins.Quanenia.Madara.FalseSon";

        private static UnlockableDef unlockable;

        public override BodyIndex LookUpRequiredBodyIndex()
        {
            // Resolved by body name, so a body registered under another name would not meet the
            // requirement.
            return BodyCatalog.FindBodyIndex("QuaneniaMadaraBody");
        }

        public override void OnBodyRequirementMet()
        {
            base.OnBodyRequirementMet();
            // Base call first, then tracking turned on; OnBodyRequirementBroken undoes this in the
            // reverse order.
            base.SetServerTracked(setTracked: true);
        }

        public override void OnBodyRequirementBroken()
        {
            base.SetServerTracked(setTracked: false);
            base.OnBodyRequirementBroken();
        }

        /// <summary>
        /// The result is cached, so the first caller's token and icon win and later arguments are
        /// ignored. This also registers English and both Spanish locale strings under
        /// ACHIEVEMENT_QUANENIAMADARACLEARMERIDIANEVENT_NAME and _DESCRIPTION.
        /// </summary>
        public static UnlockableDef Unlockable(string skinNameToken, Sprite icon)
        {
            if (unlockable)
            {
                return unlockable;
            }
            unlockable = Content.CreateAndAddUnlockbleDef(unlockableIdentifier, skinNameToken, icon);
            string key = "ACHIEVEMENT_" + identifier.ToUpperInvariant();
            Modules.Language.Add(key + "_NAME", "Madara: Hashirama's Cells");
            Modules.Language.Add(key + "_DESCRIPTION", "As Madara, defeat the False Son.");
            // Latin American and European Spanish receive the same strings.
            foreach (string lang in new[] { "es-419", "es-ES" })
            {
                Modules.Language.Add(key + "_NAME", "Madara: Células de Hashirama", lang);
                Modules.Language.Add(key + "_DESCRIPTION", "Con Madara, derrota al Falso Hijo.", lang);
            }
            return unlockable;
        }
    }
}
