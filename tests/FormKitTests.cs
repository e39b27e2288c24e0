// The form's first kit: wood lashes, Goryuka, the grasp, the wood dragon, and the riders of MadaraDamage.
using System;
using System.Collections.Generic;
using System.Linq;
using MadaraExample;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    // Every damage report while it is open.
    sealed class Reports : List<DamageReport>, IDisposable
    {
        /// <summary>
        /// The handler is added in the constructor and removed in Dispose, so collecting is limited
        /// to a using scope. Without Dispose the handler would stay on the static event.
        /// </summary>
        public Reports() => GlobalEventManager.onServerDamageDealt += Add;
        public void Dispose() => GlobalEventManager.onServerDamageDealt -= Add;
        /// <summary>
        /// The reports are filtered to one victim and copied into a new list, so later reports
        /// can't change a result already taken.
        /// </summary>
        public List<DamageReport> On(CharacterBody victim) => this.Where(r => r.victimBody == victim).ToList();
    }

    public class FormKitTests
    {
        // Madara at the origin past his intro, risen through the form key with a full gauge (stage 1 after mastery 20).
        internal static CharacterBody Risen(Host host, bool perfect = false)
        {
            var madara = host.Spawn("madara", null, Vector3.zero, 0f);
            host.Wait(7f);
            // A 340000 hit gives 17000 mastery XP at 5%, past the 16750 that level 20 needs, and
            // that gives stage 1. The dummy has 1e6 health, so the hit isn't cut by the cap.
            if (perfect) host.Deal(madara, host.Spawn("dummy", null, new Vector3(0f, 0f, -200f), 1e6f), 340000f);
            FormGauge.Of(madara).value = 100f;
            // This tick lets the new gauge value be seen before the key press. The tick after the
            // press lets the key be read, and the one-second wait lets the entry finish.
            host.Tick();
            Input.Press(KeyCode.X);
            host.Tick();
            host.Wait(1f);
            Assert.True(MadaraSusanoo.IsRisen(madara));
            Assert.Equal(perfect ? 1 : 0, MadaraSusanoo.Stage(madara));
            return madara;
        }

        /// <summary>
        /// This is body damage at stage 0: 12 × 1.28 = 15.36, the value FormTests checks after
        /// entry. Each hit below is a multiple of it, e.g. one lash is 3 × 15.36 = 46.08.
        /// </summary>
        const float damage = 12f * 1.28f;

        [Fact]
        public void WoodLashHitsWithTheWoodType()
        {
            var host = Game.Fresh();
            var dummy = host.Spawn("dummy", null, new Vector3(0f, 0f, 8f), 1e5f);
            Risen(host);
            host.Aim(dummy.corePosition);
            using var reports = new Reports();
            host.Press("primary");
            host.Wait(0.6f);
            var hit = Assert.Single(reports.On(dummy));
            Assert.Equal(3f * damage, hit.damageDealt, 2);
            Assert.True(MadaraDamage.Is(hit.damageInfo, MadaraDamage.wood));
            Assert.False(MadaraDamage.Is(hit.damageInfo, MadaraDamage.woodBind));
            Assert.Equal("Wood Release", MadaraDamage.Tag(hit.damageInfo));
        }

        // The grasp hits within 14 and the crosshair target beyond it; a living non-boss is held in front of him for 0.75 s.
        [Theory]
        [InlineData(10f, false)]
        [InlineData(30f, false)]
        [InlineData(10f, true)]
        public void GraspHoldsLivingNonBossesInFrontOfHim(float distance, bool boss)
        {
            var host = Game.Fresh();
            var dummy = host.Spawn("dummy", null, new Vector3(0f, 0f, distance), 1e5f);
            if (boss)
            {
                dummy.masterObject = new GameObject("BossMaster");
                // A master marked isBoss is what makes this dummy count as a boss.
                dummy.masterObject.AddComponent<CharacterMaster>().isBoss = true;
            }
            var madara = Risen(host);
            host.Aim(dummy.corePosition);
            using var reports = new Reports();
            host.Press("utility");
            host.Wait(0.4f);
            var hit = Assert.Single(reports.On(dummy));
            // 5.5 × 15.36 = 84.48, the same at 10 and at 30, so the crosshair target beyond 14
            // takes the full hit.
            Assert.Equal(5.5f * damage, hit.damageDealt, 2);
            Assert.True(MadaraDamage.Is(hit.damageInfo, MadaraDamage.grab));
            Assert.Equal(!boss, (bool)dummy.GetComponent<SusanooHold>());
            host.Wait(0.7f);
            float gap = Vector3.Distance(dummy.corePosition, madara.corePosition);
            // By 1.1 s the 0.75 s hold is over. A boss was never moved, so it stays at its spawn
            // distance. A held dummy ends between 3 and the sum of both radii plus 2.5 from him.
            if (boss) Assert.Equal(distance, gap, 1);
            else Assert.InRange(gap, 3f, madara.radius + dummy.radius + 2.5f);
            Assert.False(dummy.GetComponent<SusanooHold>());
        }

        // Goryuka aimed at the ground lands there, past a body killed earlier: a corpse doesn't stop the aim ray.
        [Fact]
        public void GoryukaLandsOnTheAimedGroundPastACorpse()
        {
            var host = Game.Fresh();
            // With 10 health, the 50 damage below kills it. It stands at x 12, on the line from
            // him to the aimed point at x 16.
            var corpse = host.Spawn("dummy", null, new Vector3(12f, 0f, 0f), 10f);
            var madara = Risen(host);
            host.Deal(madara, corpse, 50f);
            host.Aim(new Vector3(16f, 0f, 0f));
            var impacts = new List<Vector3>();
            // Only effects whose names start with MadaraMeteorImpact are counted. The handler is
            // removed after the wait so it doesn't outlive the test.
            Action<GameObject, EffectData> add = (effect, data) => { if (effect.name.StartsWith("MadaraMeteorImpact")) impacts.Add(data.origin); };
            EffectManager.onEffectSpawned += add;
            host.Press("secondary");
            host.Wait(1.7f);
            EffectManager.onEffectSpawned -= add;
            Assert.True(Vector3.Distance(new Vector3(16f, 0f, 0f), Assert.Single(impacts)) < 0.01f);
        }

        // woodBind and dragon entangle a living victim (1.5 s, 1.3 s); a killed one is not bound.
        [Theory]
        [InlineData("woodBind", 1.5f)]
        [InlineData("dragon", 1.3f)]
        public void BindRidersEntangleLivingVictims(string mark, float seconds)
        {
            var host = Game.Fresh();
            var madara = host.Spawn("madara", null, Vector3.zero, 0f);
            var dummy = host.Spawn("dummy", null, new Vector3(0f, 0f, 5f), 1000f);
            var doomed = host.Spawn("dummy", null, new Vector3(3f, 0f, 5f), 10f);
            // Both hits carry the mark. 1 damage leaves the 1000-health dummy alive, while 50
            // kills the 10-health one.
            host.Deal(madara, dummy, 1f, mark);
            host.Deal(madara, doomed, 50f, mark);
            Assert.False(doomed.HasBuff(RoR2Content.Buffs.Entangle));
            // The entangle is checked 0.1 s before and 0.1 s after the expected length, so it must
            // end inside that 0.2 s window.
            host.Wait(seconds - 0.1f);
            Assert.True(dummy.HasBuff(RoR2Content.Buffs.Entangle));
            host.Wait(0.2f);
            Assert.False(dummy.HasBuff(RoR2Content.Buffs.Entangle));
        }

        // The dragon bites the target (6 x, dragon: entangled), crushes 1.1 s later (9 x, dragonDrain): 4% of his health per enemy.
        [Fact]
        public void WoodDragonBitesThenCrushesAndHealsPerEnemy()
        {
            var host = Game.Fresh();
            var prey = host.Spawn("dummy", null, new Vector3(0f, 0f, 20f), 1e5f);
            var near = host.Spawn("dummy", null, new Vector3(3f, 0f, 20f), 1e5f);
            var madara = Risen(host);
            madara.healthComponent.health = 50f;
            host.Aim(prey.corePosition);
            var healths = new List<float>();
            using var reports = new Reports();
            GlobalEventManager.onServerDamageDealt += Health;
            // His health is recorded at each dragonDrain report, so the difference between two
            // entries is the heal from one crush.
            void Health(DamageReport r) { if (MadaraDamage.Is(r.damageInfo, MadaraDamage.dragonDrain)) healths.Add(madara.healthComponent.health); }
            try
            {
                host.Press("special");
                // At 1.3 s both bites have landed and the crush, 1.1 s later, has not. So every
                // report so far is a bite of 6 × 15.36 = 92.16.
                host.Wait(1.3f);
                Assert.All(new[] { prey, near }, d => Assert.True(d.HasBuff(RoR2Content.Buffs.Entangle)));
                Assert.Single(UnityEngine.Object.FindObjectsOfType<DragonCoil>());
                Assert.All(reports, r => Assert.True(MadaraDamage.Is(r.damageInfo, MadaraDamage.dragon)));
                Assert.Equal(new[] { 6f * damage, 6f * damage }, reports.Select(r => r.damageDealt));
                host.Wait(1.2f);
                // The first two reports are the bites; the rest are crushes of 9 × 15.36 = 138.24
                // each.
                var crush = reports.Skip(2).ToList();
                Assert.Equal(new[] { 9f * damage, 9f * damage }, crush.Select(r => r.damageDealt));
                Assert.Equal("Wood Dragon", MadaraDamage.Tag(crush[0].damageInfo));
                // Between the two crush reports he gains 4% of 140, which is 5.6. The first
                // reading is already above 55.6.
                Assert.Equal(0.04f * 140f, healths[1] - healths[0], 3);
                Assert.True(healths[0] > 50f + 0.04f * 140f);
                host.Wait(0.5f);
                Assert.Empty(UnityEngine.Object.FindObjectsOfType<DragonCoil>());
            }
            finally { GlobalEventManager.onServerDamageDealt -= Health; }
        }

        // Leaving the form sends a form state still running back to main.
        [Theory]
        [InlineData("primary")]
        [InlineData("secondary")]
        [InlineData("utility")]
        [InlineData("special")]
        public void FormStatesEndWithTheForm(string slot)
        {
            var host = Game.Fresh();
            var madara = Risen(host);
            host.Aim(new Vector3(0f, 1f, 10f));
            host.Press(slot);
            // After 0.06 s the Weapon machine is still in a form state, so the exit below has to
            // cut it short.
            host.Wait(0.06f);
            var weapon = EntityStateMachine.FindByCustomName(madara.gameObject, "Weapon");
            Assert.IsAssignableFrom<IFormState>(weapon.state);
            Input.Press(KeyCode.X);
            host.Wait(0.04f);
            Assert.False(MadaraSusanoo.IsRisen(madara));
            Assert.True(weapon.IsInMainState());
        }
    }
}
