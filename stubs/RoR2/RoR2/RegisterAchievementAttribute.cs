// Stand-in for the game's RegisterAchievementAttribute: marks a BaseAchievement class with its identifier, reward and server tracker.
using System;

namespace RoR2
{
    [AttributeUsage(AttributeTargets.Class)]
    public partial class RegisterAchievementAttribute : Attribute
    {
        public readonly string identifier, unlockableRewardIdentifier;
        public readonly Type serverTrackerType;

        public RegisterAchievementAttribute(string identifier, string unlockableRewardIdentifier, string prerequisiteAchievementIdentifier, uint lunarCoinReward, Type serverTrackerType = null)
        {
            this.identifier = identifier; this.unlockableRewardIdentifier = unlockableRewardIdentifier;
            this.serverTrackerType = serverTrackerType;
        }
    }
}
