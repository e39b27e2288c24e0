// The passive, dance stacks.
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    public class DanceTests
    {
        /// <summary>
        /// Dance is read as the stack count of danceBuff on the body, so every assertion below
        /// counts buff stacks.
        /// </summary>
        static int Stacks(CharacterBody b) => b.GetBuffCount(MadaraBuffs.danceBuff);

        [Fact]
        public void SwingsOnTwoEnemiesRaiseDanceAndTheGauge()
        {
            var host = Game.Fresh();
            host.Spawn("dummy", null, new Vector3(0f, 0f, 4f), 2000f);
            host.Spawn("dummy", null, new Vector3(1f, 0f, 5f), 2000f);
            var madara = PrimaryTests.Ready(host, new Vector3(0f, 1f, 4f));
            host.Press("primary");
            host.Wait(0.5f);
            Assert.Equal(2, Stacks(madara));
            // Each new stack is worth 1.5 gauge here, so two stacks give 3. FormTests uses the
            // same rate, where 14 stacks make 21.
            Assert.Equal(3f, FormGauge.Of(madara).value, 2);
        }

        [Fact]
        public void OneStackPerVictimEveryQuarterSecond()
        {
            var host = Game.Fresh();
            var madara = host.Spawn("madara", null, Vector3.zero, 0f);
            var a = host.Spawn("dummy", null, new Vector3(0f, 0f, 4f), 2000f);
            var b = host.Spawn("dummy", null, new Vector3(2f, 0f, 4f), 2000f);
            host.Deal(madara, a, 5f);
            host.Deal(madara, a, 5f);
            host.Deal(madara, b, 5f);
            Assert.Equal(2, Stacks(madara));
            // The two hits on a in one instant gave a single stack, and b gave its own. After 0.24
            // s a is still locked out, and one more tick opens it, so each victim's window closes
            // between 0.24 s and 0.24 s plus a tick.
            host.Wait(0.24f);
            host.Deal(madara, a, 5f);
            Assert.Equal(2, Stacks(madara));
            host.Tick();
            host.Deal(madara, a, 5f);
            Assert.Equal(3, Stacks(madara));
        }

        [Fact]
        public void NothingForSelfTeamDamageOverTimeOrNoProc()
        {
            var host = Game.Fresh();
            var madara = PrimaryTests.Ready(host, Vector3.forward);
            var ally = host.Spawn("dummy", "player", new Vector3(0f, 0f, 4f), 2000f);
            var enemy = host.Spawn("dummy", null, new Vector3(2f, 0f, 4f), 2000f);
            host.Deal(madara, madara, 1f);
            // The self hit does land: health falls below the 140 this body starts with. That means
            // the zero stacks checked below come from the rules, not from a missed hit.
            Assert.True(madara.healthComponent.health < 140f);
            host.Deal(madara, ally, 5f);
            host.Deal(madara, enemy, 5f, "DoT");
            // The hit is built by hand so that it carries a proc coefficient of 0.
            enemy.healthComponent.TakeDamage(new DamageInfo { attacker = madara.gameObject, damage = 5f, position = enemy.corePosition, procCoefficient = 0f });
            Assert.Equal(0, Stacks(madara));
            Assert.Equal(0f, FormGauge.Of(madara).value);
            host.Deal(madara, enemy, 5f);
            Assert.Equal(1, Stacks(madara));
        }

        [Fact]
        public void CapsAt60AndDecaysOneASecondAfter3Seconds()
        {
            var host = Game.Fresh();
            var madara = host.Spawn("madara", null, Vector3.zero, 0f);
            var enemy = host.Spawn("dummy", null, new Vector3(0f, 0f, 4f), 2000f);
            Dance.Add(madara, 59);
            host.Deal(madara, enemy, 5f);
            host.Wait(0.3f);
            host.Deal(madara, enemy, 5f);
            // 59 + 1 reaches the cap. The second hit, 0.3 s later and past the per-victim window,
            // adds nothing.
            Assert.Equal(60, Stacks(madara));
            host.Wait(2.9f);
            // Here 3.2 s have passed since the last real gain and nothing has decayed, so the
            // capped hit also restarted the 3 s hold.
            Assert.Equal(60, Stacks(madara));
            host.Wait(0.2f);
            Assert.Equal(59, Stacks(madara));
            host.Wait(1f);
            // One stack goes every second: 59 at 3.1 s after the capped hit, then 58 one second
            // later.
            Assert.Equal(58, Stacks(madara));
            // A gain holds it for another 3 s.
            host.Deal(madara, enemy, 5f);
            host.Wait(2.9f);
            Assert.Equal(59, Stacks(madara));
        }
    }
}
