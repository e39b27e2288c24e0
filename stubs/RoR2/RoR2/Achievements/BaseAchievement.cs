// Stand-in for the game's BaseAchievement: a client achievement with a required body, server tracking and Grant.
using System;

namespace RoR2.Achievements
{
    public abstract partial class BaseAchievement
    {
        public AchievementDef achievementDef;
        public BaseServerAchievement serverAchievement;
        public BodyIndex requiredBodyIndex { get; private set; } = BodyIndex.None;
        public bool meetsBodyRequirement { get; private set; }

        public virtual void OnInstall() => requiredBodyIndex = LookUpRequiredBodyIndex();
        public virtual void OnUninstall() => SetServerTracked(false);
        public virtual BodyIndex LookUpRequiredBodyIndex() => BodyIndex.None;
        public virtual void OnBodyRequirementMet() { }
        public virtual void OnBodyRequirementBroken() { }
        public virtual void Grant() => AchievementManager.Grant(this);

        internal void UpdateBodyRequirement(CharacterBody body)
        {
            bool meets = requiredBodyIndex != BodyIndex.None && body && body.bodyIndex == requiredBodyIndex;
            if (meets == meetsBodyRequirement) return;
            meetsBodyRequirement = meets;
            if (meets) OnBodyRequirementMet(); else OnBodyRequirementBroken();
        }

        /// <summary>
        /// The server half is created locally here, while the game asks the host over the network
        /// to track it.
        /// </summary>
        public virtual void SetServerTracked(bool setTracked)
        {
            if (setTracked && serverAchievement == null && achievementDef?.serverTrackerType != null)
            {
                serverAchievement = (BaseServerAchievement)Activator.CreateInstance(achievementDef.serverTrackerType, true);
                serverAchievement.clientAchievement = this;
                serverAchievement.OnInstall();
            }
            else if (!setTracked && serverAchievement != null)
            {
                var s = serverAchievement;
                serverAchievement = null;
                s.OnUninstall();
            }
        }
    }
}
