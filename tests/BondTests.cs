// Bonds with the other characters and the Susanoo gift: partners spawned under their character keys.
using System;
using System.Collections.Generic;
using System.Linq;
using KizunaMod;
using MadaraExample;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara;
using MadaraMod.Survivors.Madara.Bonds;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    /// <summary>
    /// Each test builds a fresh game with Game.Fresh, places Madara and partner bodies by key, then
    /// drives signals, presses, hits and waits, and checks buffs, gauges and damage reports.
    /// </summary>
    public class BondTests
    {
        /// <summary>
        /// Partners and dummies stand at y 0 at the given x and z; Dummy passes 100000 as Spawn's
        /// last argument where partners pass 0.
        /// </summary>
        static CharacterBody Ally(Host host, string key, float x, float z) => host.Spawn(key, null, new Vector3(x, 0f, z), 0f);
        static CharacterBody Dummy(Host host, float x, float z) => host.Spawn("dummy", null, new Vector3(x, 0f, z), 100000f);

        /// <summary>
        /// Collects every DamageReport raised on onServerDamageDealt while act runs, in order; the
        /// finally unsubscribes even when act throws, so no later test keeps collecting into this
        /// list.
        /// </summary>
        static List<DamageReport> During(Action act)
        {
            var reports = new List<DamageReport>();
            Action<DamageReport> add = reports.Add;
            GlobalEventManager.onServerDamageDealt += add;
            try { act(); } finally { GlobalEventManager.onServerDamageDealt -= add; }
            return reports;
        }

        /// <summary>
        /// Halves a crit to get the base hit, treating crits as double, so checks hold whatever the
        /// roll: a 36 crit reads as 18.
        /// </summary>
        static float Uncrit(DamageReport r) => r.damageDealt / (r.damageInfo.crit ? 2f : 1f);

        static CharacterBody Madara(Host host) => Game.Madara(host);

        [Fact]
        public void PartnerSignalsChangeMadara()
        {
            var host = Game.Fresh();
            var madara = host.Spawn("madara", null, Vector3.zero, 0f);
            var naruto = Ally(host, "NarutoShippudenBody", 3f, 0f);
            var far = Ally(host, "NarutoShippudenBody", 0f, 31f);
            var sasuke = Ally(host, "SasukeShippudenBody", 0f, -3f);
            var rinnegan = Ally(host, "SasukeRinneganBody", -3f, -3f);

            // The Naruto 31 away counts nothing and the near one's quick second signal is dropped,
            // so Dance is 1; after 0.5 s another Rasengan counts.
            host.Signal("NarutoShippuden.Rasengan", far, null, 0f);
            host.Signal("NarutoShippuden.Rasengan", naruto, null, 0f);
            host.Signal("NarutoShippuden.Rasengan", naruto, null, 0f);
            Assert.Equal(1, Dance.Count(madara));
            host.Wait(0.5f);
            host.Signal("NarutoShippuden.Rasengan", naruto, null, 0f);
            Assert.Equal(2, Dance.Count(madara));
            Assert.Equal(3f, FormGauge.Of(madara).value, 2);

            // Kirin: partners around where it landed.
            host.Signal("SasukeShippuden.Kirin", sasuke, new Vector3(0f, 0f, -39f), 0f);
            host.Signal("SasukeShippuden.Kirin", sasuke, new Vector3(0f, 0f, -42f), 0f);
            // The gauge goes from 3 to 23, so the two Kirin landings add 20 between them.
            Assert.Equal(23f, FormGauge.Of(madara).value, 2);

            var special = madara.skillLocator.special;
            special.stock = 0;
            host.Signal("NarutoSixPaths.Volley", Ally(host, "NarutoSixPathsBody", -3f, 0f), null, 0f);
            Assert.Equal(1, special.stock);

            host.Signal("SasukeRinnegan.Chibaku", rinnegan, Vector3.zero, 0f);
            Assert.True(madara.HasBuff(MadaraBuffs.chibakuBuff));
            // Waiting 10.1 s after the signal must end the buff, bounding how long Chibaku's buff
            // lasts.
            host.Wait(10.1f);
            Assert.False(madara.HasBuff(MadaraBuffs.chibakuBuff));
        }

        // Sasuke's wall and Minato's burst are theirs and echo-marked, once per gate, and only with Madara within 40.
        [Fact]
        public void PartnerAttacksAreTheirsEchoMarkedAndGated()
        {
            var host = Game.Fresh();
            host.Spawn("madara", null, Vector3.zero, 0f);
            var sasuke = Ally(host, "SasukeShippudenBody", 0f, -3f);
            var minato = Ally(host, "MinatoBody", 3f, 4f);
            var lone = Ally(host, "MinatoBody", 50f, 0f);
            Dummy(host, 0f, 6f);
            Dummy(host, 50f, 3f);
            var reports = During(() =>
            {
                // A repeated Arrived from one Minato gives one burst and the Minato 50 away none;
                // with Sasuke's repeat gated too, the reports read minato then sasuke.
                host.Signal("Minato.Arrived", minato, null, 0f);
                host.Signal("Minato.Arrived", minato, null, 0f);
                host.Signal("Minato.Arrived", lone, null, 0f);
                host.Signal("SasukeShippuden.Finisher", sasuke, null, 0f);
                host.Signal("SasukeShippuden.Finisher", sasuke, null, 0f);
                host.Wait(1f);
            }).Where(r => !KizunaKit.IsDot(r.damageInfo)).ToList();
            Assert.Equal(new[] { minato, sasuke }, reports.Select(r => r.attackerBody));
            Assert.Equal(18f, Uncrit(reports[0]), 2);
            Assert.True(MadaraDamage.Is(reports[1].damageInfo, MadaraDamage.fire));
            Assert.All(reports, r => Assert.True(KizunaKit.IsEcho(r.damageInfo)));
        }

        // Dance/10 stacks on a Naruto within 30, with the cloak his mod shares shown on him while he holds them.
        [Theory]
        [InlineData(25, 3f, 2)]
        [InlineData(60, 31f, 0)]
        public void KuramaStacksAreDanceOverTenWithinThirty(int dance, float x, int stacks)
        {
            var host = Game.Fresh();
            var madara = host.Spawn("madara", null, Vector3.zero, 0f);
            var naruto = Ally(host, "NarutoShippudenBody", x, 0f);
            host.Share("Kizuna.KuramaCloak");
            Dance.Add(madara, dance);
            host.Wait(0.6f);
            // 25 Dance gives 2 stacks (25 / 10 rounded down) to the Naruto 3 away; 60 gives 0 to
            // one 31 away, outside 30.
            Assert.Equal(stacks, naruto.GetBuffCount(MadaraBuffs.kuramaBuff));
            // The cloak is present when a child with the "(Clone)" suffix is found; the bool cast
            // tests that Transform exists.
            Assert.Equal(stacks > 0, (bool)naruto.transform.Find("Kizuna.KuramaCloak(Clone)"));
            // Move speed grows 5% per stack from 7: two stacks give 7 × 1.1 = 7.7, none leaves 7.
            Assert.Equal(7f * (1f + 0.05f * stacks), naruto.moveSpeed, 3);
        }

        // Allies within 40 of a risen Madara take less; Six Paths within 30 is sheltered too; their hits add his slash.
        [Theory]
        [InlineData(false, 0.6f, 1.5f)]
        [InlineData(true, 0.45f, 2.5f)]
        public void GiftArmoursAlliesNearARisenMadara(bool perfect, float taken, float slash)
        {
            var host = Game.Fresh();
            var dummy = Dummy(host, 0f, 6f);
            var big = host.Spawn("dummy", null, new Vector3(30f, 0f, 0f), 400000f);
            var near = Ally(host, "NarutoSixPathsBody", -3f, 0f);
            var mid = Ally(host, "NarutoSixPathsBody", 0f, -35f);
            var far = Ally(host, "SasukeShippudenBody", 0f, -41f);
            var madara = Madara(host);
            // Only the perfect case deals 340000 to the dummy spawned with 400000; its data then
            // expects the perfect buff, 0.45 of damage taken and a 2.5 slash.
            if (perfect) host.Deal(madara, big, 340000f);
            // Risen through the form key with the gauge it asks for.
            FormGauge.Add(madara, 30f);
            Input.Press(KeyCode.X);
            host.Wait(1f);
            Assert.True(MadaraSusanoo.IsRisen(madara));

            Assert.Equal(perfect, near.HasBuff(MadaraGift.perfectBuff));
            Assert.False(far.HasBuff(MadaraGift.armorBuff));
            var reports = During(() =>
            {
                // Each ally takes a 100 hit from the dummy's position; the first three reports are
                // these hits in that order.
                foreach (var ally in new[] { near, mid, far }) host.Hit(ally, 100f, dummy.corePosition);
                // Of mid's next four hits only one is expected to add a slash: the second follows
                // too soon, and the echo and DoT hits are excluded.
                host.Deal(mid, dummy, 10f);
                host.Deal(mid, dummy, 10f);
                host.Wait(0.6f);
                host.Deal(mid, dummy, 10f, "echo");
                host.Deal(mid, dummy, 10f, "DoT");
            });
            // With perfect false, near takes 80 × 0.6 = 48, mid 100 × 0.6 = 60 and far the full
            // 100; near's 80 reflects the Six Paths shelter within 30.
            Assert.Equal(new[] { 80f * taken, 100f * taken, 100f }.Select(v => Math.Round(v, 2)), reports.Take(3).Select(r => Math.Round(r.damageDealt, 2)));
            var slashes = reports.Where(r => r.attackerBody == madara).ToList();
            Assert.Equal(slash * madara.damage, Uncrit(Assert.Single(slashes)), 2);

            // Out of range the armour lingers 1.5 s.
            mid.transform.position = new Vector3(0f, 0f, -60f);
            // At 0.9 s the armour holds and by 1.6 s it is gone, which brackets the 1.5 s linger.
            host.Wait(0.9f);
            Assert.True(mid.HasBuff(MadaraGift.armorBuff));
            host.Wait(0.7f);
            Assert.False(mid.HasBuff(MadaraGift.armorBuff));
        }

        // Zabuza crits a burning enemy with Madara within 40; Sage's wind bursts it, 2.5 s apart; echoed hits do neither.
        [Fact]
        public void MarkedHitsOnBurningEnemiesAndTheEchoThatStopsThem()
        {
            var host = Game.Fresh();
            var madara = host.Spawn("madara", null, Vector3.zero, 0f);
            var zabuza = Ally(host, "ZabuzaBody", 3f, 0f);
            var lone = Ally(host, "ZabuzaBody", 45f, 0f);
            var sage = Ally(host, "NarutoSageBody", 0f, -3f);
            var dummy = Dummy(host, 0f, 6f);
            host.Deal(sage, dummy, 1f, "IgniteOnHit");
            Dance.Add(madara, 5);
            host.Wait(2.5f);
            var reports = During(() =>
            {
                // Zabuza hits twice from 3 away, then the lone Zabuza from 45 away, beyond 40.
                foreach (var z in new[] { zabuza, zabuza, lone }) host.Deal(z, dummy, 10f);
                host.Deal(zabuza, dummy, 10f, "echo");
                host.Deal(sage, dummy, 10f, "wind", "echo");
                host.Deal(sage, dummy, 10f, "wind");
                host.Deal(sage, dummy, 10f, "wind");
            });
            // The first four reports are the two near Zabuza hits, which crit, then the lone and
            // the echoed ones, which do not.
            Assert.Equal(new[] { true, true, false, false }, reports.Take(4).Select(r => r.damageInfo.crit));
            // Bursts are told apart by their 36 damage; only one, from Sage, is expected, since
            // the echoed wind bursts nothing and the last follows within 2.5 s.
            var bursts = reports.Where(r => r.damageInfo.damage == 36f).ToList();
            Assert.Equal(sage, Assert.Single(bursts).attackerBody);
            host.Wait(2f);
            Assert.Equal(5, Dance.Count(madara));
        }

        // Beside Mangekyou Sasuke his wall carries enton; on a SasukeMangekyou.Burning enemy it deals double,
        // and on a Haku.Chilled one Haku's blast shatters it.
        [Fact]
        public void MadarasFireBesideMangekyouSasukeAndHaku()
        {
            var host = Game.Fresh();
            Ally(host, "SasukeMangekyouBody", -3f, 0f);
            var haku = Ally(host, "HakuBody", 3f, 0f);
            var dummy = Dummy(host, 0f, 8f);
            var madara = Madara(host);
            host.Aim(new Vector3(0f, 0.5f, 8f));
            Func<DamageReport, bool> fire = r => r.attackerBody == madara && MadaraDamage.Is(r.damageInfo, MadaraDamage.fire);
            var first = During(() => { host.Press("secondary"); host.Wait(1.5f); }).First(fire);
            Assert.True(KizunaMarks.Has(first.damageInfo, KizunaMarks.enton));
            host.Wait(4.5f);
            Kizuna.SetCheck("SasukeMangekyou.Burning", dummy, true);
            Kizuna.SetCheck("Haku.Chilled", dummy, true);
            var reports = During(() => { host.Press("secondary"); host.Wait(1.5f); });
            // With both checks set, the wall's fire hit is expected at twice the first, compared
            // without crits.
            Assert.Equal(2f * Uncrit(first), Uncrit(reports.First(fire)), 2);
            var shatter = Assert.Single(reports, r => r.attackerBody == haku);
            Assert.Equal(24f, Uncrit(shatter), 2);
            Assert.True(KizunaKit.IsEcho(shatter.damageInfo));
        }

        // With a Minato partner, a meteor aimed within 15 of his marked enemy lands on it after a 0.35 s fall, with his shared flash.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FormulaLandsTheMeteorOnMinatosMarkedEnemy(bool marked)
        {
            var host = Game.Fresh();
            Ally(host, "MinatoBody", 3f, -3f);
            var enemy = Dummy(host, 20f, 20f);
            Kizuna.SetCheck("Minato.Marked", enemy, marked);
            host.Share("Minato.Flash");
            using var seen = new Seen();
            Madara(host);
            // The aim point is √(12² + 6²) ≈ 13.4 from the enemy at (20, 0, 20), inside the 15 the
            // meteor snaps within.
            host.Aim(new Vector3(8f, 0f, 26f));
            host.Press("special");
            host.Wait(0.2f);
            host.Press("primary");
            // Cast 0.32 s after the press, then the fall: landed by 0.8 s (not yet at 0.6 s).
            Assert.DoesNotContain(During(() => host.Wait(0.6f)), r => r.victimBody == enemy);
            // Marked: the enemy is hit within 0.2 s more, by 0.8 s in all; unmarked: still not hit
            // after 2 s more.
            Assert.Equal(marked, During(() => host.Wait(marked ? 0.2f : 2f)).Any(r => r.victimBody == enemy));
            Assert.Equal(marked ? 1 : 0, seen.effects.Count(e => e == "Minato.Flash"));
        }

        // Zabuza's demon lets the guard block from behind; Haku's mirrors within 30 echo the gust at enemies near them.
        [Fact]
        public void ZabuzasDemonAndHakusMirrorsInUchihaGaeshi()
        {
            var host = Game.Fresh();
            var zabuza = Ally(host, "ZabuzaBody", -3f, -3f);
            var haku = Ally(host, "HakuBody", 3f, 0f);
            Dummy(host, 0f, -4f);
            var far = Dummy(host, 20f, 20f);
            var madara = Madara(host);
            host.Aim(new Vector3(0f, 1f, 10f));
            // Holding utility raises the guard; after 0.3 s hits from behind are tested.
            host.Hold("utility");
            host.Wait(0.3f);
            var behind = new Vector3(0f, 1f, -4f);
            host.Hit(madara, 20f, behind);
            float health = madara.healthComponent.health;
            // The first hit from behind is expected to land, leaving health under 140.
            Assert.True(health < 140f);
            Kizuna.SetCheck("Zabuza.Demon", zabuza, true);
            host.Hit(madara, 20f, behind);
            // With Zabuza's demon set, the same hit from behind leaves health unchanged.
            Assert.Equal(health, madara.healthComponent.health);

            // The first mirror lies within 20 of both the origin and Haku, the second more than 40
            // from each; far is about 8.5 from the first, and one echoed gust reaches it.
            Kizuna.AddPlace("Haku.Mirrors", haku, new Vector3(14f, 0f, 14f));
            Kizuna.AddPlace("Haku.Mirrors", haku, new Vector3(30f, 0f, 30f));
            var reports = During(() => { host.Release("utility"); host.Wait(0.6f); });
            var echo = Assert.Single(reports, r => r.victimBody == far);
            Assert.True(KizunaKit.IsEcho(echo.damageInfo) && MadaraDamage.Is(echo.damageInfo, MadaraDamage.gust));
        }
    }
}
