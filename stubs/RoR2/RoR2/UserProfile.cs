// Stand-in for the game's UserProfile: the local player's achievements and unlocks.
using System.Collections.Generic;

namespace RoR2
{
    public partial class UserProfile
    {
        public readonly List<string> achievementsList = new List<string>();
        public readonly List<UnlockableDef> unlockables = new List<UnlockableDef>();

        public bool HasAchievement(string achievementName) => achievementsList.Contains(achievementName);
        public void AddAchievement(string achievementName, bool isExternal) { if (!HasAchievement(achievementName)) achievementsList.Add(achievementName); }
        public bool HasUnlockable(UnlockableDef unlockableDef) => !unlockableDef || unlockables.Contains(unlockableDef);
        public bool HasUnlockable(string unlockableName) => HasUnlockable(UnlockableCatalog.GetUnlockableDef(unlockableName));
        public void GrantUnlockable(UnlockableDef unlockableDef) { if (unlockableDef && !unlockables.Contains(unlockableDef)) unlockables.Add(unlockableDef); }
    }
}
