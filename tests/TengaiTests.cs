// Tengai Shinsei: the aim, the meteor and its numbers, the second meteor at 20 dance, the refund.
using System.Linq;
using MadaraExample;
using MadaraMod.Survivors.Madara;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    public class TengaiTests
    {
        /// <summary>
        /// Dance stacks are added before the test acts, and the count defaults to 0.
        /// </summary>
        static CharacterBody Madara(Host host, Vector3 aim, int dance = 0)
        {
            var madara = Game.Madara(host, aim);
            Dance.Add(madara, dance);
            return madara;
        }

        static void Press(Host host, string button, float thenWait)
        {
            host.Press(button);
            host.Wait(thenWait);
        }

        [Fact]
        public void MeteorFallsOnTheEnemyUnderTheCrosshair()
        {
            var host = Game.Fresh();
            // The target is under the crosshair at z 20. The far dummy at z 50 must not be struck.
            var target = host.Spawn("dummy", null, new Vector3(0f, 0f, 20f), 3000f);
            var far = host.Spawn("dummy", null, new Vector3(0f, 0f, 50f), 3000f);
            Madara(host, new Vector3(0f, 1f, 20f));
            using var seen = new Seen();
            // The first press enters the aim state. The second press, 0.3 s later, drops the
            // meteor.
            Press(host, "special", 0.3f);
            Assert.Equal("TengaiShinseiAim", seen.states.Last());
            Press(host, "special", 1.2f);
            // After 1.2 s nothing has landed. By 1.7 s the landing at 0.315 + 1.25 = 1.565 s has
            // passed.
            Assert.Empty(seen.hits);   // it lands 0.315 + 1.25 s after the drop
            host.Wait(0.5f);
            // Expected damage is 11 × 12 = 132 on the target.
            Assert.Equal(new[] { 11f * 12f }, seen.On(target, MadaraDamage.meteor));
            Assert.Empty(seen.On(far, MadaraDamage.meteor));
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(30, true)]
        public void RadiusAndDamageGrowWithDance(int dance, bool probeHit)
        {
            var host = Game.Fresh();
            var target = host.Spawn("dummy", null, new Vector3(0f, 0f, 20f), 3000f);
            // The probe stands 13 m to the side of the target. At dance 0 the radius is 11.4,
            // which falls short. At dance 30 it is 14.82, which reaches it, and the damage is 11 ×
            // 1.6 × 12 = 211.2.
            var probe = host.Spawn("dummy", null, new Vector3(13f, 0f, 20f), 3000f);
            Madara(host, new Vector3(0f, 1f, 20f), dance);
            using var seen = new Seen();
            Press(host, "special", 0.3f);
            Press(host, "special", 1.8f);
            // 11 x (1 + 0.02 x dance) x 12, radius 11.4 + 0.114 x dance (14.82 at 30 reaches the probe 13 m off)
            float blow = 11f * (1f + 0.02f * dance) * 12f;
            Assert.Equal(blow, seen.On(target, MadaraDamage.meteor).First(), 2);
            Assert.Equal(probeHit, seen.On(probe, MadaraDamage.meteor).Any());
        }

        [Theory]
        [InlineData(19)]
        [InlineData(25)]
        public void TwentyDanceBringsTheSecondMeteorAndIsSpentElseTheRechargeIsCut(int dance)
        {
            var host = Game.Fresh();
            var target = host.Spawn("dummy", null, new Vector3(0f, 0f, 20f), 3000f);
            var madara = Madara(host, new Vector3(0f, 1f, 20f), dance);
            var special = madara.skillLocator.special;
            // Twenty or more stacks bring the second meteor, so 19 and 25 sit on either side of
            // that threshold. The icon name switches with it.
            bool twice = dance >= 20;
            Assert.Equal(twice ? "texMadaraSpecialDoubleIcon" : "texMadaraSpecialIcon", special.icon.name);
            using var seen = new Seen();
            Press(host, "special", 0.3f);
            Press(host, "special", 0.1f);
            // With a second meteor, all dance is spent and recorded in danceSpent at its full
            // count. Otherwise the stacks stay untouched.
            Assert.Equal(twice ? 0 : dance, Dance.Count(madara));
            Assert.Equal(twice ? new[] { (float)dance } : new float[0], seen.danceSpent);
            // 14 s from the aim's start (0.42 s ago), 2/7 of it (4 s) taken off without a second meteor
            Assert.Equal(twice ? 14f - 0.42f : 10f - 0.42f, special.cooldownRemaining, 1);

            host.Wait(1.6f);
            Assert.Single(seen.On(target, MadaraDamage.meteor));
            // The second meteor lands 2.6 s after the first, so 2.7 s more covers it.
            host.Wait(2.7f);   // the second lands 1 s + 1.6 s after the first
            Assert.Equal(twice ? 2 : 1, seen.On(target, MadaraDamage.meteor).Count);
            Assert.Equal(twice ? 2 : 1, seen.effects.Count(e => e == "MadaraMeteorImpact"));
        }

        /// <summary>
        /// Primary drops only after the aim has run 0.3 s. Waiting 6.1 s with no press drops
        /// anyway. Utility, or secondary after 0.3 s, backs out. Presses at 0.04 s leave the aim in
        /// place.
        /// </summary>
        [Theory]
        [InlineData("primary", 0.3f, "drop")]
        [InlineData("primary", 0.04f, "stay")]
        [InlineData("none", 6.1f, "drop")]
        [InlineData("utility", 0.04f, "back")]
        [InlineData("secondary", 0.3f, "back")]
        [InlineData("secondary", 0.04f, "stay")]
        public void AimDropsOrBacksOutGivingTheStockBack(string button, float after, string outcome)
        {
            var host = Game.Fresh();
            host.Spawn("dummy", null, new Vector3(0f, 0f, 20f), 3000f);
            var madara = Madara(host, new Vector3(0f, 1f, 20f));
            // the backing-out skills are recharging, so the press is the aim's alone
            madara.skillLocator.secondary.RemoveAllStocks();
            madara.skillLocator.utility.RemoveAllStocks();
            using var seen = new Seen();
            Press(host, "special", after);
            if (button != "none") Press(host, button, 0.1f);
            // This reads the current state name of the Weapon machine to see whether the aim is
            // still running.
            string state = madara.GetComponents<EntityStateMachine>().First(m => m.customName == "Weapon").state.GetType().Name;
            Assert.Equal(outcome == "drop", seen.states.Contains("TengaiShinsei"));
            Assert.Equal(outcome == "stay", state == "TengaiShinseiAim");
            // Only backing out returns the stock. A drop or a still-running aim leaves it at 0.
            Assert.Equal(outcome == "back" ? 1 : 0, madara.skillLocator.special.stock);
            host.Wait(2f);
            Assert.Equal(outcome == "drop", seen.effects.Contains("MadaraMeteorImpact"));
        }

        [Fact]
        public void AiMadaraDropsAtOnce()
        {
            var host = Game.Fresh();
            var target = host.Spawn("dummy", "player", new Vector3(0f, 0f, 40f), 3000f);
            using var seen = new Seen();
            host.Spawn("madara-ai", null, Vector3.zero, 0f);
            host.Wait(0.04f);
            // Within 0.04 s of spawning, the AI enters the aim and the drop in that order. It
            // needs no second press.
            Assert.Equal(new[] { "TengaiShinseiAim", "TengaiShinsei" }, seen.states.Where(s => s.StartsWith("Tengai")));
            host.Wait(2f);
            // Its meteor deals the same 132 as a player's at zero dance.
            Assert.Equal(new[] { 132f }, seen.On(target, MadaraDamage.meteor));
        }
    }
}
