// Stand-in for the game's DotController: damage over time (burn) ticking on the victim, each tick flagged DoT.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public partial class DotController : MonoBehaviour
    {
        public enum DotIndex { None = -1, Bleed, Burn, Helfire, PercentBurn, Poison, Blight, SuperBleed, StrongerBurn, Count }

        public class DotStack
        {
            public DotIndex dotIndex;
            public GameObject attackerObject;
            public float timer, damage, tickTimer;
        }

        public const float interval = 0.5f;
        public readonly List<DotStack> dotStackList = new List<DotStack>();

        public static DotController FindDotController(GameObject victimObject) => victimObject ? victimObject.GetComponent<DotController>() : null;

        /// <summary>
        /// maxStacksFromAttacker is ignored, so one attacker's stacks are never capped here,
        /// whereas the game limits them to that count.
        /// </summary>
        public static void InflictDot(GameObject victimObject, GameObject attackerObject, DotIndex dotIndex, float duration = 8f, float damageMultiplier = 1f, uint? maxStacksFromAttacker = null)
        {
            var hc = victimObject ? victimObject.GetComponent<HealthComponent>() : null;
            if (!hc || !hc.alive || dotIndex == DotIndex.None || duration <= 0f) return;
            var dc = FindDotController(victimObject);
            if (!dc) dc = victimObject.AddComponent<DotController>();
            var ab = attackerObject ? attackerObject.GetComponent<CharacterBody>() : null;
            // a quarter of the attacker's damage every half second
            dc.dotStackList.Add(new DotStack { dotIndex = dotIndex, attackerObject = attackerObject, timer = duration, damage = (ab ? ab.damage : 12f) * 0.25f * damageMultiplier });
            // Only the burn kinds get a buff here; in the game each DoT kind can name its own
            // associated buff, such as bleeding or poison.
            var buff = dotIndex == DotIndex.Burn || dotIndex == DotIndex.StrongerBurn ? RoR2Content.Buffs.OnFire : null;
            if (buff && hc.body) hc.body.AddTimedBuff(buff, duration);
        }

        void FixedUpdate()
        {
            var hc = GetComponent<HealthComponent>();
            for (int i = dotStackList.Count - 1; i >= 0 && i < dotStackList.Count; i--)
            {
                var s = dotStackList[i];
                s.timer -= Time.fixedDeltaTime;
                s.tickTimer += Time.fixedDeltaTime;
                if (s.tickTimer >= interval && hc && hc.alive)
                {
                    s.tickTimer -= interval;
                    hc.TakeDamage(new DamageInfo
                    {
                        attacker = s.attackerObject, inflictor = s.attackerObject, damage = s.damage, procCoefficient = 0f,
                        position = hc.body ? hc.body.corePosition : transform.position, dotIndex = s.dotIndex,
                        damageType = new DamageTypeCombo(DamageType.DoT, DamageTypeExtended.Generic, DamageSource.DOT),
                    });
                }
                if (s.timer <= 0f || !hc || !hc.alive) dotStackList.Remove(s);
            }
        }
    }
}
