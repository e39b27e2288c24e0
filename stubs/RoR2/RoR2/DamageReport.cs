// Stand-in for the game's DamageReport: a hit after it landed, with both sides resolved.
using UnityEngine;

namespace RoR2
{
    public partial class DamageReport
    {
        public DamageInfo damageInfo;
        public HealthComponent victim;
        public CharacterBody victimBody, attackerBody;
        public CharacterMaster victimMaster, attackerMaster, attackerOwnerMaster;
        public TeamIndex victimTeamIndex, attackerTeamIndex;
        public BodyIndex victimBodyIndex = BodyIndex.None, attackerBodyIndex = BodyIndex.None;
        public GameObject attacker;
        public float damageDealt, combinedHealthBeforeDamage;
        public DotController.DotIndex dotType;
        public bool victimIsBoss => victimBody && victimBody.isBoss;
        public bool isFallDamage => (damageInfo.damageType.damageType & DamageType.FallDamage) != 0;

        public DamageReport(DamageInfo damageInfo, HealthComponent victim, float damageDealt, float combinedHealthBeforeDamage)
        {
            this.damageInfo = damageInfo; this.victim = victim; this.damageDealt = damageDealt;
            this.combinedHealthBeforeDamage = combinedHealthBeforeDamage;
            dotType = damageInfo.dotIndex;
            attacker = damageInfo.attacker;
            victimBody = victim ? victim.body : null;
            victimTeamIndex = TeamComponent.GetObjectTeam(victim ? victim.gameObject : null);
            if (victimBody) { victimMaster = victimBody.master; victimBodyIndex = victimBody.bodyIndex; }
            attackerTeamIndex = TeamComponent.GetObjectTeam(attacker);
            attackerBody = attacker ? attacker.GetComponent<CharacterBody>() : null;
            if (attackerBody)
            {
                attackerMaster = attackerBody.master; attackerBodyIndex = attackerBody.bodyIndex;
                if (attackerMaster && attackerMaster.minionOwnership) attackerOwnerMaster = attackerMaster.minionOwnership.ownerMaster;
            }
        }
    }
}
