// Stand-in for the game's DamageReport: a hit after it landed, with both sides resolved.
using UnityEngine;

namespace RoR2
{
    public partial class DamageReport
    {
        public DamageInfo damageInfo;
        public HealthComponent victim;
        public CharacterBody victimBody, attackerBody;
        public TeamIndex victimTeamIndex, attackerTeamIndex;
        public GameObject attacker;
        public float damageDealt;
        public DotController.DotIndex dotType;

        /// <summary>
        /// combinedHealthBeforeDamage is ignored, though the game's report keeps it, and neither
        /// side's master is resolved.
        /// </summary>
        public DamageReport(DamageInfo damageInfo, HealthComponent victim, float damageDealt, float combinedHealthBeforeDamage)
        {
            this.damageInfo = damageInfo; this.victim = victim; this.damageDealt = damageDealt;
            dotType = damageInfo.dotIndex;
            attacker = damageInfo.attacker;
            victimBody = victim ? victim.body : null;
            victimTeamIndex = TeamComponent.GetObjectTeam(victim ? victim.gameObject : null);
            attackerTeamIndex = TeamComponent.GetObjectTeam(attacker);
            attackerBody = attacker ? attacker.GetComponent<CharacterBody>() : null;
        }
    }
}
