// Stand-in for the game's BaseServerAchievement: the server half of an achievement; Grant completes its client achievement.
namespace RoR2.Achievements
{
    public partial class BaseServerAchievement
    {
        public BaseAchievement clientAchievement;

        public virtual void OnInstall() { }
        public virtual void OnUninstall() { }
        public virtual void Grant() => clientAchievement?.Grant();
    }
}
