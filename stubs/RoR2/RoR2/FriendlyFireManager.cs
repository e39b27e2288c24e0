// Stand-in for the game's FriendlyFireManager, friendly fire off: only other teams are hit.
namespace RoR2
{
    public static partial class FriendlyFireManager
    {
        public static bool ShouldDirectHitProceed(HealthComponent victim, TeamIndex attackerTeam)
            => !victim || attackerTeam == TeamIndex.None || TeamComponent.GetObjectTeam(victim.gameObject) != attackerTeam;

        public static bool ShouldSplashHitProceed(HealthComponent victim, TeamIndex attackerTeam) => ShouldDirectHitProceed(victim, attackerTeam);
    }
}
