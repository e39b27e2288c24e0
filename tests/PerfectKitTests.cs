// The form's perfect kit: blades, giant magatama, flight, mountain cut.
using System.Linq;
using MadaraMod.Survivors.Madara;
using MadaraMod.Survivors.Madara.SkillStates;
using RoR2;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    public class PerfectKitTests
    {
        // Mastery 20: ×1.8, the perfect form ×1.44.
        const float damage = 12f * 1.8f * 1.44f;

        [Fact]
        public void BladesHitWithTheSusanooTypeAndTheCutOnceEach()
        {
            var host = Game.Fresh();
            var dummy = host.Spawn("dummy", null, new Vector3(0f, 0f, 8f), 1e5f);
            FormKitTests.Risen(host, true);
            host.Aim(dummy.corePosition);
            using var reports = new Reports();
            host.Hold("primary");
            host.Wait(3.6f);
            host.Release("primary");
            host.Wait(0.3f);
            // The first four hits are 4.8, 4.8, 5.4 and 7.8 times damage, compared within 0.01 by
            // Close.
            Assert.Equal(new[] { 4.8f, 4.8f, 5.4f, 7.8f }.Select(k => k * damage), reports.Take(4).Select(r => r.damageDealt), new Close());
            Assert.All(reports, r => Assert.Equal("Susanoo", MadaraDamage.Tag(r.damageInfo)));

            reports.Clear();
            // The aim is moved 60 units past the dummy along its line before the special.
            host.Aim(new Vector3(dummy.corePosition.x, 1f, dummy.corePosition.z + 60f));
            host.Press("special");
            host.Wait(2.5f);
            var cut = Assert.Single(reports);
            // 28 × 31.104 ≈ 870.9, checked to one decimal.
            Assert.Equal(28f * damage, cut.damageDealt, 1);
            Assert.True(MadaraDamage.Is(cut.damageInfo, MadaraDamage.mountainCut));
        }

        /// <summary>
        /// Assert.Equal with this comparer calls only Equals. The constant hash code is never what
        /// decides a match here.
        /// </summary>
        sealed class Close : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float a, float b) => Mathf.Abs(a - b) < 0.01f;
            public int GetHashCode(float a) => 0;
        }

        // The first orb goes to the crosshair target, the next to the enemies nearest the aim (not behind him, not
        // the lead again); with no other enemy the spare orbs scatter round the aim point, on the lead.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OrbsGoToTheLeadThenTheEnemiesNearestTheAim(bool others)
        {
            var host = Game.Fresh();
            var lead = host.Spawn("dummy", null, new Vector3(0f, 0f, 30f), 1e5f);
            // Two extra enemies stand ahead to the sides, and one stands behind him at z −30.
            var spots = others ? new[] { new Vector3(-25f, 0f, 30f), new Vector3(30f, 0f, 25f), new Vector3(0f, 0f, -30f) } : new Vector3[0];
            var rest = spots.Select(at => host.Spawn("dummy", null, at, 1e5f)).ToArray();
            FormKitTests.Risen(host, true);
            host.Aim(lead.corePosition);
            using var reports = new Reports();
            host.Press("secondary");
            host.Wait(1.5f);
            // Every orb deals 7.5 × damage ≈ 233.3 and carries the magatama tag.
            Assert.All(reports, r => Assert.Equal(7.5f * damage, r.damageDealt, 1));
            Assert.All(reports, r => Assert.True(MadaraDamage.Is(r.damageInfo, MadaraDamage.magatama)));
            // Three orbs in all. With others present, the lead and each front dummy take one and
            // the one behind none. Alone, the lead takes all three.
            Assert.Equal(others ? 1 : 3, reports.On(lead).Count);
            Assert.Equal(new[] { 1, 1, 0 }.Take(rest.Length), rest.Select(d => reports.On(d).Count));
        }

        // Take-off blast (radius 9, 5 x), flight without gravity; a press before 0.65 s is ignored, a later one lands
        // him, else he lands at 5.35 s; gravity comes back.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FlightLandsOnAFreshPressOrAfter535Seconds(bool pressAgain)
        {
            var host = Game.Fresh();
            // The dummy is about 4.2 units from him, inside the blast radius of 9.
            var dummy = host.Spawn("dummy", null, new Vector3(3f, 0f, -3f), 1e5f);
            var madara = FormKitTests.Risen(host, true);
            var body = EntityStateMachine.FindByCustomName(madara.gameObject, "Body");
            host.Aim(new Vector3(0f, 30f, 200f));
            using var reports = new Reports();
            host.Press("utility");
            host.Wait(0.2f);
            Assert.IsType<PerfectFlight>(body.state);
            var blast = Assert.Single(reports.On(dummy));
            Assert.Equal(5f * damage, blast.damageDealt, 1);
            // Pressed at 0.2 s, before 0.65 s, so flight continues.
            host.Press("utility");
            host.Wait(0.3f);
            Assert.IsType<PerfectFlight>(body.state);
            Assert.False(madara.characterMotor.useGravity);
            Assert.True(madara.characterMotor.velocity.y > 0f && madara.transform.position.z > 10f);
            // Timeline: with a fresh press, 0.5 + 0.2 = 0.7 s and he lands 0.04 s after it.
            // Without one, 0.5 + 4.7 = 5.2 s is still flight, and 5.4 s is past the 5.35 s
            // landing.
            host.Wait(pressAgain ? 0.2f : 4.7f);
            Assert.IsType<PerfectFlight>(body.state);
            if (pressAgain) host.Press("utility");
            host.Wait(pressAgain ? 0.04f : 0.2f);
            Assert.True(body.IsInMainState());
            Assert.True(madara.characterMotor.useGravity);
        }
    }
}
