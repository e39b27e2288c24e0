// Stand-in for the game's achievement registry (AchievementDef, AchievementManager): defs from [RegisterAchievement], installed for the local user, granted ones kept (host side: granted, onAchievementGranted).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RoR2
{
    public partial class AchievementDef
    {
        public string identifier, unlockableRewardIdentifier;
        public Type type, serverTrackerType;
    }

    public static partial class AchievementManager
    {
        public static readonly List<AchievementDef> allAchievementDefs = new List<AchievementDef>();
        public static readonly List<string> granted = new List<string>();
        public static readonly List<Achievements.BaseAchievement> installed = new List<Achievements.BaseAchievement>();
        /// <summary>
        /// One profile is shared by every user here, while the game tracks achievements for each
        /// local user.
        /// </summary>
        public static UserProfile userProfile = new UserProfile();
        public static event Action<AchievementDef> onAchievementGranted;
        static bool ticking;

        public static AchievementDef GetAchievementDef(string identifier) => allAchievementDefs.Find(d => d.identifier == identifier);

        public static void CollectAchievementDefs()
        {
            foreach (var a in installed.ToArray()) Uninstall(a);
            allAchievementDefs.Clear();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || (asm != typeof(AchievementManager).Assembly && !asm.GetReferencedAssemblies().Any(n => n.Name == "RoR2"))) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                {
                    var attr = t.GetCustomAttribute<RegisterAchievementAttribute>(false);
                    if (attr == null || t.IsAbstract || !typeof(Achievements.BaseAchievement).IsAssignableFrom(t)) continue;
                    allAchievementDefs.Add(new AchievementDef
                    {
                        identifier = attr.identifier, unlockableRewardIdentifier = attr.unlockableRewardIdentifier, type = t, serverTrackerType = attr.serverTrackerType,
                    });
                }
            }
            foreach (var def in allAchievementDefs)
            {
                if (granted.Contains(def.identifier)) continue;
                var a = (Achievements.BaseAchievement)Activator.CreateInstance(def.type, true);
                a.achievementDef = def;
                installed.Add(a);
                a.OnInstall();
            }
            if (!ticking) { ticking = true; RoR2Application.onFixedUpdate += UpdateBodyRequirements; }
        }

        // The local player's current body, checked against each installed achievement's required body.
        public static void UpdateBodyRequirements()
        {
            var users = LocalUserManager.readOnlyLocalUsersList;
            var body = users != null && users.Count > 0 && users[0] != null ? users[0].cachedBody : null;
            // When the local user has no body, this falls back to any player-controlled body; the
            // game checks only the local user's own body.
            if (!body && CharacterBody.readOnlyInstancesList != null) body = CharacterBody.readOnlyInstancesList.FirstOrDefault(b => b && b.isPlayerControlled);
            foreach (var a in installed.ToArray()) a.UpdateBodyRequirement(body);
        }

        internal static void Grant(Achievements.BaseAchievement a)
        {
            var def = a.achievementDef;
            if (def == null || granted.Contains(def.identifier)) return;
            granted.Add(def.identifier);
            userProfile.AddAchievement(def.identifier, false);
            userProfile.GrantUnlockable(UnlockableCatalog.GetUnlockableDef(def.unlockableRewardIdentifier));
            Uninstall(a);
            onAchievementGranted?.Invoke(def);
        }

        static void Uninstall(Achievements.BaseAchievement a)
        {
            if (!installed.Remove(a)) return;
            a.UpdateBodyRequirement(null);
            a.OnUninstall();
        }
    }
}
