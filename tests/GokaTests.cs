// Goka Mekkyaku: the fire wall along the ground, held waves, the fire screen, stock and cooldown.
using System;
using System.Collections.Generic;
using System.Linq;
using MadaraExample;
using MadaraMod.Survivors.Madara;
using R2API;
using RoR2;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    // Records what the mod deals and spawns while a test runs (used by the Goka, Tengai and Formula bond tests).
    sealed class Seen : IDisposable
    {
        /// <summary>
        /// Every server damage report raised while the recorder is alive, in arrival order. On()
        /// filters this list, and GuardTests-style checks can read it directly.
        /// </summary>
        public readonly List<DamageReport> hits = new List<DamageReport>();
        /// <summary>
        /// Effect names have "(Clone)" stripped so they compare equal to prefab names such as
        /// "MadaraFireTongue". Entered states are kept as bare type names.
        /// </summary>
        public readonly List<string> effects = new List<string>(), states = new List<string>();
        public readonly List<float> danceSpent = new List<float>();
        /// <summary>
        /// The subscribed delegates are kept in fields so that Dispose removes the same instances.
        /// A new lambda there would not match, and the handler would stay on the static event for
        /// later tests.
        /// </summary>
        readonly Action<DamageReport> hit;
        readonly Action<GameObject, EffectData> effect;
        readonly Action<EntityStateMachine, EntityStates.EntityState> state;
        readonly Action<string, KizunaMod.Kizuna.Signal> signal;

        public Seen()
        {
            // The assignment inside the += both stores the delegate for Dispose and subscribes it.
            GlobalEventManager.onServerDamageDealt += hit = hits.Add;
            EffectManager.onEffectSpawned += effect = (e, d) => effects.Add(e.name.Replace("(Clone)", ""));
            EntityStateMachine.onStateEntered += state = (m, s) => states.Add(s.GetType().Name);
            // Only the "Madara.DanceSpent" signal is recorded, and only its value.
            KizunaMod.Kizuna.onRaised += signal = (n, s) => { if (n == "Madara.DanceSpent") danceSpent.Add(s.value); };
        }

        /// <summary>
        /// Returns the damage dealt to one victim by hits carrying the given modded tag, in the
        /// order they landed. An empty list means no such hit happened.
        /// </summary>
        public List<float> On(CharacterBody victim, DamageAPI.ModdedDamageType tag) => hits
            .Where(h => h.victimBody == victim && h.damageInfo.HasModdedDamageType(tag)).Select(h => h.damageDealt).ToList();

        /// <summary>
        /// Must run, which is why callers use `using var`. The events are static and shared by
        /// every test in the process.
        /// </summary>
        public void Dispose()
        {
            GlobalEventManager.onServerDamageDealt -= hit;
            EffectManager.onEffectSpawned -= effect;
            EntityStateMachine.onStateEntered -= state;
            KizunaMod.Kizuna.onRaised -= signal;
        }
    }

    public class GokaTests
    {
        [Fact]
        public void GroundWaveBurnsTheEnemyAheadOnceAndStartsTheCooldownWhenItEnds()
        {
            // Madara aims at z 20 from just above the ground, so the wave runs along the floor
            // through the dummy at z 8 and away from the one at z −8.
            var host = Game.Fresh();
            var ahead = host.Spawn("dummy", null, new Vector3(0f, 0f, 8f), 2000f);
            var behind = host.Spawn("dummy", null, new Vector3(0f, 0f, -8f), 2000f);
            var madara = Game.Madara(host, new Vector3(0f, 1f, 20f));
            var slot = madara.skillLocator.secondary;
            using var seen = new Seen();
            host.Press("secondary");
            host.Wait(1.5f);

            // There is exactly one fire hit, for 5.5 × base damage 12 = 66.
            Assert.Equal(new[] { 5.5f * 12f }, seen.On(ahead, MadaraDamage.fire));
            var blow = seen.hits.First(h => h.victimBody == ahead).damageInfo;
            Assert.NotEqual(0u, (uint)(blow.damageType.damageType & DamageType.IgniteOnHit));
            Assert.DoesNotContain(seen.hits, h => h.victimBody == behind);
            // The single ground wave spawns six tongue effects.
            Assert.Equal(6, seen.effects.Count(e => e == "MadaraFireTongue"));
            // released at once: the state ends 0.2 s after the wave (0.62 s), the 4.5 s cooldown runs from there
            Assert.Equal(0, slot.stock);
            // Worked number: 1.5 s waited − 0.62 s for the state = 0.88 s of cooldown already
            // spent, so 4.5 − 0.88 = 3.62 s remains, compared to one decimal place.
            Assert.Equal(4.5f - 0.88f, slot.cooldownRemaining, 1);

            // pressed again while it recharges: nothing happens
            seen.states.Clear();
            host.Press("secondary");
            host.Wait(0.5f);
            Assert.DoesNotContain("GokaMekkyaku", seen.states);
            // Still one fire hit: the second press dealt nothing.
            Assert.Single(seen.On(ahead, MadaraDamage.fire));
        }

        [Theory]
        [InlineData(0.5f, 1)]
        [InlineData(1.0f, 3)]
        [InlineData(3.0f, 7)]
        public void HeldWavesFollowEveryQuarterSecondUpToSixMore(float held, int waves)
        {
            var host = Game.Fresh();
            var ahead = host.Spawn("dummy", null, new Vector3(0f, 0f, 8f), 3000f);
            Game.Madara(host, new Vector3(0f, 1f, 20f));
            using var seen = new Seen();
            host.Hold("secondary");
            host.Wait(held);
            host.Release("secondary");
            host.Wait(0.1f);
            // a fresh hold after letting go does not bring the breath back
            host.Hold("secondary");
            host.Wait(0.5f);
            host.Release("secondary");
            host.Wait(0.5f);

            // The first wave deals 66 and each held follow-up deals 15.6 (1.3 × 12). For example,
            // held 1.0 s gives 66, 15.6, 15.6, and held 3.0 s caps at 1 + 6 = 7 waves. Because the
            // count must match exactly, the second hold above must add none. Values are rounded to
            // two places to absorb float noise.
            var expected = new[] { 66f }.Concat(Enumerable.Repeat(15.6f, waves - 1));
            Assert.Equal(expected, seen.On(ahead, MadaraDamage.fire).Select(d => (float)Math.Round(d, 2)));
        }

        [Fact]
        public void AimedUpTheWaveIsTheFireScreen()
        {
            var host = Game.Fresh();
            var ahead = host.Spawn("dummy", null, new Vector3(0f, 0f, 8f), 2000f);
            // The aim point at y 5 lies above the body at the origin, so the aimed-up branch gives
            // the screen instead of the ground tongues.
            Game.Madara(host, new Vector3(0f, 5f, 10f));
            using var seen = new Seen();
            host.Press("secondary");
            host.Wait(1f);
            Assert.Contains("MadaraFireScreen", seen.effects);
            Assert.DoesNotContain("MadaraFireTongue", seen.effects);
            // The screen still strikes the dummy once for the same 66.
            Assert.Equal(new[] { 66f }, seen.On(ahead, MadaraDamage.fire));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void InTheAirTheScreenFliesAlongTheAimUpToTheFirstWall(bool wall)
        {
            var host = Game.Fresh();
            var near = host.Spawn("dummy", null, new Vector3(0f, 0f, 8f), 2000f);
            var far = host.Spawn("dummy", null, new Vector3(0f, 0f, 20f), 2000f);
            // The optional wall at z 14 stands between the near dummy (z 8) and the far one (z
            // 20).
            if (wall) host.Wall(new Vector3(0f, 0f, 14f), 10f, 30f);
            Game.Madara(host, new Vector3(0f, 2f, 30f));
            using var seen = new Seen();
            // The jump first makes the press below happen in the air.
            host.Press("jump");
            host.Wait(0.2f);
            host.Press("secondary");
            host.Wait(1.5f);
            Assert.Contains("MadaraFireScreen", seen.effects);
            Assert.Single(seen.On(near, MadaraDamage.fire));
            // With the wall, the screen stops at it and never reaches the far dummy.
            Assert.Equal(wall ? 0 : 1, seen.On(far, MadaraDamage.fire).Count);
        }
    }
}
