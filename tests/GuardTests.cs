// Uchiha Gaeshi and the guard: blocks from the front, charge, the gust, reflected shots.
using System.Collections.Generic;
using MadaraExample;
using MadaraMod.Survivors.Madara;
using RoR2;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    public class GuardTests
    {
        // Madara at the origin, past his intro, facing +z with the guard up.
        static CharacterBody Guarding(Host host)
        {
            // The aim at z 10 faces him along +z, which the frontal-angle cases below rely on.
            var madara = Game.Madara(host, new Vector3(0f, 1f, 10f));
            host.Hold("utility");
            host.Wait(0.2f);
            // Precondition for every caller: the guard buff is up after holding the utility for
            // 0.2 s.
            Assert.True(madara.HasBuff(MadaraBuffs.gaeshiBuff));
            return madara;
        }

        /// <summary>
        /// Charge is the stack count of the gaeshiCharge buff.
        /// </summary>
        static int Charge(CharacterBody body) => body.GetBuffCount(MadaraBuffs.gaeshiCharge);

        [Fact]
        public void FrontalBlowIsRejectedAndTurnedIntoChargeForTheGust()
        {
            var host = Game.Fresh();
            var dummy = host.Spawn("dummy", null, new Vector3(0f, 0f, 5f), 1000f);
            var madara = Guarding(host);
            // Guarding slows him to 5.6, that is 0.8 × his base 7.
            Assert.Equal(5.6f, madara.moveSpeed, 2);
            var reports = new List<DamageReport>();
            // Held in a local so the same delegate instance can be removed in the finally block.
            System.Action<DamageReport> listen = reports.Add;
            GlobalEventManager.onServerDamageDealt += listen;
            try
            {
                host.Hit(madara, 42f, dummy.corePosition);
                // A blocked blow raises no damage report and leaves health at the full 140. The
                // charge of 30 is 42 / 140 = 30 %.
                Assert.Empty(reports);
                Assert.Equal(140f, madara.healthComponent.health);
                Assert.Equal(30, Charge(madara));
                Assert.Equal(1, madara.GetBuffCount(MadaraBuffs.danceBuff));

                host.Release("utility");
                host.Wait(0.5f);
                var gust = Assert.Single(reports);
                // Worked number: 4 × (1 + 0.05 × 30) × 12 = 4 × 2.5 × 12 = 120.
                Assert.Equal(4f * (1f + 0.05f * 30) * 12f, gust.damageDealt, 2);
                Assert.NotEqual(0u, (uint)(gust.damageInfo.damageType.damageType & DamageType.Stun1s));
                Assert.Equal(0, Charge(madara));
                Assert.False(madara.HasBuff(MadaraBuffs.gaeshiBuff));
                Assert.True(madara.HasBuff(MadaraBuffs.strideBuff));
                // After the gust the stride buff raises speed to 7 × 1.3 = 9.1.
                Assert.Equal(7f * 1.3f, madara.moveSpeed, 2);
            }
            finally { GlobalEventManager.onServerDamageDealt -= listen; }
        }

        // Within 75 degrees of his facing is the front; fall damage is never blocked.
        [Theory]
        [InlineData(0f, 5f, false, true)]
        [InlineData(5f, 1.5f, false, true)]
        [InlineData(5f, -0.5f, false, false)]
        [InlineData(0f, -5f, false, false)]
        [InlineData(0f, 5f, true, false)]
        public void OnlyBlowsFromTheFrontAreBlocked(float x, float z, bool fall, bool blocked)
        {
            var host = Game.Fresh();
            var madara = Guarding(host);
            // 30 of 140 health is 21.4 %, which gives the 21 charge asserted for blocked cases.
            // (5, 1.5) is about 73° off +z and falls inside 75°. (5, −0.5) is about 96° off, and
            // (0, −5) is directly behind.
            madara.healthComponent.TakeDamage(new DamageInfo
            {
                damage = 30f, position = new Vector3(x, 1f, z), procCoefficient = 1f,
                damageType = fall ? DamageType.FallDamage : DamageType.Generic,
            });
            // Health stays at exactly 140 only when the blow was blocked.
            Assert.Equal(blocked, madara.healthComponent.health == 140f);
            Assert.Equal(blocked ? 21 : 0, Charge(madara));
        }

        [Fact]
        public void ChargeIsTheBlowsShareOfHealthAtLeastFourAndAtMostAHundred()
        {
            var host = Game.Fresh();
            var madara = Guarding(host);
            // 2 / 140 is 1.4 %, raised to the minimum of 4. 35 / 140 adds 25. A full 140 adds 100
            // %, and the total is capped at 100.
            host.Hit(madara, 2f, new Vector3(0f, 1f, 5f));
            Assert.Equal(4, Charge(madara));
            host.Hit(madara, 35f, new Vector3(0f, 1f, 5f));
            Assert.Equal(4 + 25, Charge(madara));
            host.Hit(madara, 140f, new Vector3(0f, 1f, 5f));
            Assert.Equal(100, Charge(madara));
            Assert.Equal(140f, madara.healthComponent.health);
        }

        // A shot is sent back at its firer for twice its damage, at most 15 times his (12 x 15 = 180).
        [Theory]
        [InlineData(20f, 40f)]
        [InlineData(200f, 180f)]
        public void ShotsAreReflectedAtTheFirerWithCappedDamage(float shot, float back)
        {
            var host = Game.Fresh();
            var firer = host.Spawn("dummy", null, new Vector3(0f, 0f, 12f), 1000f);
            var madara = Guarding(host);
            // Shot 20 comes back as 40. Shot 200 would come back as 400, but is capped at 180.
            host.Shoot(madara, firer.corePosition, shot);
            host.Wait(0.5f);
            Assert.Equal(140f, madara.healthComponent.health);
            Assert.Equal(1000f - back, firer.healthComponent.health, 0); // his regen adds a little
            // The reflection leaves a charge of 3 whatever the shot's size.
            Assert.Equal(3, Charge(madara));
            // No projectile object is left in the scene after the reflection.
            Assert.Empty(InstanceTracker.GetInstancesList<RoR2.Projectile.ProjectileController>());
        }
    }
}
