// The Gunbai combo, air swings and the dive.
using System;
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using MadaraExample;
using MadaraMod.Survivors.Madara;
using MadaraMod.Survivors.Madara.SkillStates;
using R2API;
using RoR2;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    // What happens while it is alive: damage, states entered and effects, each with its fixed time.
    sealed class Record : IDisposable
    {
        /// <summary>
        /// Each entry pairs the fixed-time tick at which the server reported the damage with its
        /// report. Hits on every body are kept, so the tests filter by victim themselves.
        /// </summary>
        public readonly List<(float t, DamageReport r)> hits = new List<(float, DamageReport)>();
        public readonly List<(float t, EntityState s)> states = new List<(float, EntityState)>();
        public readonly List<(float t, string name, Vector3 at)> effects = new List<(float, string, Vector3)>();
        /// <summary>
        /// The three handlers are kept in fields so Dispose can unsubscribe the same delegate
        /// instances. A new lambda would not match, and the handler would stay attached to the
        /// static event for later tests.
        /// </summary>
        readonly Action<DamageReport> hit;
        readonly Action<EntityStateMachine, EntityState> state;
        readonly Action<GameObject, EffectData> effect;

        public Record()
        {
            // These are static events, so a Record sees damage, state entries and effects from the
            // whole scene, not only Madara's. Times are Time.fixedTime, so two records in the same
            // tick share a time.
            GlobalEventManager.onServerDamageDealt += hit = r => hits.Add((Time.fixedTime, r));
            EntityStateMachine.onStateEntered += state = (m, s) => states.Add((Time.fixedTime, s));
            EffectManager.onEffectSpawned += effect = (o, d) => effects.Add((Time.fixedTime, o.name, d.origin));
        }

        /// <summary>
        /// This keeps the order of entry and filters by type, so the index of a swing in the result
        /// follows the order in which swings started.
        /// </summary>
        public IEnumerable<T> Entered<T>() => states.Select(s => s.s).OfType<T>();
        /// <summary>
        /// This matches by reference and throws if the state was never entered. Pass it an instance
        /// taken from Entered.
        /// </summary>
        public float When(EntityState s) => states.First(x => x.s == s).t;
        /// <summary>
        /// Single throws unless exactly one landing-dust effect was recorded. A test that dives
        /// twice must clear effects between the dives.
        /// </summary>
        public (float t, string name, Vector3 at) Dust() => effects.Single(e => e.name.StartsWith("MadaraLandDust"));

        /// <summary>
        /// With `using var` in each test, this runs at the test's end, so the handlers never
        /// outlive one test.
        /// </summary>
        public void Dispose()
        {
            GlobalEventManager.onServerDamageDealt -= hit;
            EntityStateMachine.onStateEntered -= state;
            EffectManager.onEffectSpawned -= effect;
        }
    }

    public class PrimaryTests
    {
        // Madara past his intro, never critting, aiming at a point.
        internal static CharacterBody Ready(Host host, Vector3 aim, Vector3 at = default)
        {
            // Crit is zeroed and stats recalculated so no hit is multiplied by a crit, and damage
            // can be asserted exactly.
            var madara = host.Spawn("madara", null, at, 0f);
            madara.baseCrit = 0f;
            madara.RecalculateStats();
            host.Aim(aim);
            // Ready returns only after these 8 s, so a Record made afterwards starts clean of the
            // spawn and intro states.
            host.Wait(8f);
            return madara;
        }

        static void Jump(Host host)
        {
            // Held for 0.04 s and released, this gives one jump press rather than a held jump.
            host.Hold("jump");
            host.Wait(0.04f);
            host.Release("jump");
        }

        static void Press(Host host, float wait) { host.Press("primary"); host.Wait(wait); }

        /// <summary>
        /// This returns the type name of the current state on the machine named "Body", which is
        /// how the dive and the return to the main state are told apart.
        /// </summary>
        static string Body(CharacterBody b) => EntityStateMachine.FindByCustomName(b.gameObject, "Body").state.GetType().Name;

        [Fact]
        public void GroundComboStepsInAndDealsEachSwingsShareThenTheGust()
        {
            var host = Game.Fresh();
            var dummy = host.Spawn("dummy", null, new Vector3(0f, 0f, 4f), 2000f);
            var madara = Ready(host, new Vector3(0f, 1f, 4f));
            using var rec = new Record();
            // Holding primary for 2.5 s chains swings. The expected indices 0,1,2,3,0 show the
            // combo wrapping back to the first swing after the fourth.
            host.Hold("primary");
            host.Wait(2.5f);
            Assert.Equal(new[] { 0, 1, 2, 3, 0 }, rec.Entered<GunbaiSwing>().Select(s => s.swingIndex));
            // Five swings give six hits: the third swing hits twice, and the fourth lands a hit
            // and then the gust, which is the only hit carrying the gust type.
            var hits = rec.hits.Where(h => h.r.victimBody == dummy).ToList();
            // Each hit's damage is divided by 12 and rounded to two places. With crit off, this
            // comparison is exact.
            Assert.Equal(new[] { 2.3f, 2f, 1.6f, 1.6f, 3.3f, 2f }, hits.Select(h => (float)Math.Round(h.r.damageDealt / 12f, 2)));
            Assert.Equal(new[] { false, false, false, false, false, true }, hits.Select(h => h.r.damageInfo.HasModdedDamageType(MadaraDamage.gust)));
            // Stopwatch plus hit pause, from the tick each swing was entered: the third's second hit in its
            // 0.70-0.90 window after a 0.05 pause, the gust at 32% of the fourth after its 0.08 pause.
            var swings = rec.Entered<GunbaiSwing>().ToList();
            // One tick (0.02) is added to each gap. The third swing's second hit must fall between
            // 0.7×0.75+0.05 = 0.575 and 0.9×0.75 = 0.675. The gust must fall between
            // 0.32×0.82+0.08 = 0.3424 and that plus 0.021.
            float third = hits[3].t - rec.When(swings[2]) + 0.02f, gust = hits[5].t - rec.When(swings[3]) + 0.02f;
            Assert.InRange(third, 0.7f * 0.75f + 0.05f, 0.9f * 0.75f);
            Assert.InRange(gust, 0.32f * 0.82f + 0.08f, 0.32f * 0.82f + 0.08f + 0.021f);
            // Swing 0 stepped him in to 1.6 short of the dummy's edge (radius 0.5); the later ones found it too close.
            Assert.Equal(1.9f, madara.transform.position.z, 2);
            // Five stacks are expected, one per swing entered rather than one per hit, since there
            // were six hits.
            Assert.Equal(5, madara.GetBuffCount(MadaraBuffs.danceBuff));
        }

        [Fact]
        public void StepGoesOnWithinTheGraceTimeAndBackToTheFirstAfterIt()
        {
            var host = Game.Fresh();
            Ready(host, new Vector3(0f, 1f, 10f));
            using var rec = new Record();
            // The second press comes 0.7 s after the first and continues to swing 1. The third
            // comes 0.56 + 0.7 = 1.26 s later, past the grace time, and restarts at swing 0.
            Press(host, 0.7f);
            Press(host, 0.56f + 0.7f);
            Press(host, 0.1f);
            Assert.Equal(new[] { 0, 1, 0 }, rec.Entered<GunbaiSwing>().Select(s => s.swingIndex));
        }

        [Fact]
        public void HitPauseHoldsTheSwingAndAMissNeitherHitsNorSteps()
        {
            var host = Game.Fresh();
            // The dummy stands 2 m behind him while he aims forward, so the first swing must find
            // nothing.
            host.Spawn("dummy", null, new Vector3(0f, 0f, -2f), 2000f);
            var madara = Ready(host, new Vector3(0f, 1f, 10f));
            using var rec = new Record();
            Press(host, 1.5f);
            Assert.Empty(rec.hits);
            // Aiming at the enemy behind him, too close to step in on: the swing turns him to his aim.
            host.Aim(new Vector3(0f, 1f, -2f));
            host.Wait(0.5f);
            Press(host, 1f);
            Assert.Single(rec.hits);
            // z staying at 0 shows that no step-in happened on the hit.
            Assert.Equal(0f, madara.transform.position.z, 3);
            // Weapon: primary, swing, idle, twice; how long each swing lasted.
            var weapon = rec.states.Where(s => s.s.outer.customName == "Weapon").ToList();
            // The Weapon entries come as primary, swing, idle for each of the two presses. Entries
            // 1→2 time the missed swing and 4→5 the hit one.
            float miss = weapon[2].t - weapon[1].t, hit = weapon[5].t - weapon[4].t;
            // The hit swing should outlast the miss by the 0.05 hit pause, with room for about one
            // tick.
            Assert.InRange(hit - miss, 0.05f - 0.001f, 0.05f + 0.021f);
        }

        [Fact]
        public void AirSwingsAlternateAndHopHimOnAHit()
        {
            var host = Game.Fresh();
            host.Spawn("dummy", null, new Vector3(0f, 0f, 3f), 2000f);
            var madara = Ready(host, new Vector3(0f, 3f, 3f));
            using var rec = new Record();
            Jump(host);
            Press(host, 0.55f);
            // He must already be falling before the second air swing, so any upward speed measured
            // next comes from that swing's hit.
            Assert.True(madara.characterMotor.velocity.y < 0f);
            host.Press("primary");
            float rise = 0f;
            // This keeps the peak vertical velocity over 20 ticks. The hop on a hit must reach 5
            // to 6.
            for (int i = 0; i < 20; i++) { host.Tick(); rise = Mathf.Max(rise, madara.characterMotor.velocity.y); }
            Assert.Equal(new[] { 0, 1 }, rec.Entered<GunbaiAirSwing>().Select(s => s.swingIndex));
            Assert.Equal(new[] { 30f, 30f }, rec.hits.Select(h => h.r.damageDealt));
            Assert.InRange(rise, 5f, 6f);
        }

        [Fact]
        public void DiveBlastsOnLandingOrOnAnEnemyWithinReach()
        {
            var host = Game.Fresh();
            // The near dummy lies under the steep aim, and the farther one at z 14 must not be
            // struck.
            var near = host.Spawn("dummy", null, new Vector3(0f, 0f, 6f), 2000f);
            host.Spawn("dummy", null, new Vector3(0f, 0f, 14f), 2000f);
            var madara = Ready(host, new Vector3(0f, 1f, 10f));
            using var rec = new Record();
            Jump(host);
            host.Wait(0.2f);
            // The aim is about 45° down, which the test expects to start the dive. The 30° aim in
            // the next test gives an air swing instead.
            host.Aim(new Vector3(0f, -6f, 6f));
            Press(host, 0.1f);
            Assert.Equal("GunbaiDive", Body(madara));
            // No GunbaiBlow has been entered 0.1 s in, so the dive is still travelling.
            Assert.Empty(rec.Entered<GunbaiBlow>());
            host.Wait(0.9f);
            var blast = Assert.Single(rec.hits);
            Assert.Same(near, blast.r.victimBody);
            Assert.Equal(6.5f * 12f, blast.r.damageDealt, 2);
            Assert.True(blast.r.damageInfo.HasModdedDamageType(MadaraDamage.gust));
            // Dust near y 0 shows this blast came on landing.
            Assert.Equal(0f, rec.Dust().at.y, 1);
            Assert.Equal("MadaraMain", Body(madara));

            // An enemy just ahead: it blasts above the ground, on reaching it.
            rec.effects.Clear();
            // A dummy 2 m ahead of where he stands is set up for the second dive.
            host.Spawn("dummy", null, madara.transform.position + new Vector3(0f, 0f, 2f), 2000f);
            host.Aim(new Vector3(0f, 1f, 10f));
            Jump(host);
            host.Wait(0.2f);
            host.Aim(new Vector3(0f, -6f, 10f));
            Press(host, 0.5f);
            // Dust between 1.5 and 4 above the ground shows the blast fired on reaching the enemy,
            // before landing.
            Assert.InRange(rec.Dust().at.y, 1.5f, 4f);
        }

        [Fact]
        public void OneDivePerJumpWhichBlastsInMidAirAt1_6Seconds()
        {
            var host = Game.Fresh();
            host.Wall(Vector3.zero, 4f, 150f);
            var madara = Ready(host, new Vector3(0f, 150f, 10f), new Vector3(0f, 150f, 0f));
            using var rec = new Record();
            // He walks forward for half a second and then stops. The dust later found above y 50
            // shows the dive blasting in mid-air, not on landing.
            host.Move(0f, 1f);
            host.Wait(0.5f);
            host.Move(0f, 0f);
            // 30 degrees down is not enough for the dive: an air swing.
            host.Aim(madara.corePosition + new Vector3(0f, -0.5f, 0.866f));
            Press(host, 0.5f);
            host.Aim(madara.corePosition + new Vector3(0f, -10f, 5f));
            Press(host, 1.7f);
            Assert.Equal("GunbaiDive", Body(madara));
            // Dust time minus dive entry, plus one tick, comes to the 1.6 s timer: 1.62.
            Assert.Equal(1.62f, rec.Dust().t - rec.When(rec.Entered<GunbaiDive>().Single()) + 0.02f, 2);
            Assert.True(rec.Dust().at.y > 50f);
            host.Wait(0.5f);
            // A steep press after the dive has been spent gives an air swing, making two air
            // swings and still one dive.
            Press(host, 0.3f);
            Assert.False(madara.characterMotor.isGrounded);
            Assert.Equal(2, rec.Entered<GunbaiAirSwing>().Count());
            Assert.Single(rec.Entered<GunbaiDive>());
            // Grounded again, the next jump has its dive back.
            host.Wait(3f);
            // Once he is grounded, a new jump and a steep press start a second dive.
            Assert.True(madara.characterMotor.isGrounded);
            Jump(host);
            host.Wait(0.2f);
            host.Aim(madara.corePosition + new Vector3(0f, -10f, 5f));
            Press(host, 0.1f);
            Assert.Equal(2, rec.Entered<GunbaiDive>().Count());
        }
    }
}
