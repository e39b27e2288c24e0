// Voice, lobby line, damage meter and hit stop.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MadaraExample;
using MadaraMod.Modules;
using MadaraMod.Survivors.Madara;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    public class VoiceMeterTests
    {
        static CharacterBody Madara(Host host) => Game.Madara(host, new Vector3(0f, 1f, 4f));

        // His fire wave's hit is reported under its tag, with his body note, when the run ends.
        [Fact]
        public void MeterReportsHisHitUnderItsTagAtRunEnd()
        {
            var host = Game.Fresh();
            var lines = new List<string>();
            Host.print = lines.Add;
            host.Spawn("dummy", null, new Vector3(0f, 0f, 4f), 2000f);
            Madara(host);
            host.Press("secondary");
            host.Wait(1f);
            Assert.DoesNotContain(lines, l => l.Contains("damage ("));
            Run.instance.EndRun(false);
            var report = Assert.Single(lines, l => l.Contains("damage ("));
            Assert.Matches(@"^\[Info:MadaraMod\] Madara, dance \d: \d+ damage \(Majestic Destroyer Flame 66 \d+%, other \d+ \d+%\)$", report);
        }

        // The hurt line on a drop of 15% of his health, at most every 4 s; the death line once; a set of
        // lines the first time, then never within 8 s and once at most when the gap has passed.
        [Fact]
        public void VoiceKeepsItsCoolDowns()
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            int start = AkSoundEngine.postedEvents.Count;
            int Said(string[] set) => AkSoundEngine.postedEvents.Skip(start).Count(set.Contains);
            void Hit(float damage) { host.Hit(madara, damage, new Vector3(0f, 1f, 5f)); host.Tick(); }

            Hit(30f);
            Assert.Equal(1, Said(MadaraVoiceLines.Hurt));
            host.Wait(1f);
            Hit(30f);
            Assert.Equal(1, Said(MadaraVoiceLines.Hurt));
            host.Wait(3.1f);
            Hit(20f);
            Assert.Equal(1, Said(MadaraVoiceLines.Hurt));
            Hit(30f);
            Assert.Equal(2, Said(MadaraVoiceLines.Hurt));

            var set = MadaraVoiceLines.Meteor;
            MadaraVoice.Call(madara.gameObject, set);
            for (int i = 0; i < 20; i++) MadaraVoice.Call(madara.gameObject, set);
            Assert.Equal(1, Said(set));
            host.Wait(8.1f);
            for (int i = 0; i < 50; i++) MadaraVoice.Call(madara.gameObject, set);
            Assert.Equal(2, Said(set));

            Hit(1000f);
            host.Wait(1f);
            Assert.Equal(1, Said(MadaraVoiceLines.Death));
        }

        // With his sfx bank missing his swing posts the stock sound; with it beside the plug-in, his own.
        [Fact]
        public void StockSoundStandsInWhenHisBankIsMissing()
        {
            var host = Game.Fresh();
            host.Spawn("dummy", null, new Vector3(0f, 0f, 4f), 2000f);
            Madara(host);
            int start = AkSoundEngine.postedEvents.Count;
            host.Press("primary");
            host.Wait(0.6f);
            var posted = AkSoundEngine.postedEvents.Skip(start).ToList();
            Assert.Contains("Play_loader_m1_swing", posted);
            Assert.DoesNotContain(posted, e => e.StartsWith("Play_MadaraSfx"));

            string bank = Path.Combine(Path.GetDirectoryName(typeof(StormVoice).Assembly.Location), MadaraSfx.resource);
            var loaded = (HashSet<string>)typeof(StormVoice).GetField("loaded", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            File.WriteAllText(bank, "");
            try
            {
                StormVoice.Init(new[] { MadaraSfx.resource });
                Assert.Contains(bank, AkSoundEngine.loadedBanks);
                Assert.Contains(MadaraSounds.swing, MadaraSfx.Swing);
            }
            finally
            {
                File.Delete(bank);
                loaded.Remove(MadaraSfx.resource);
            }
        }

        // The display says one lobby line 0.25 s after it is shown and is hushed when hidden.
        [Fact]
        public void LobbyLineAQuarterSecondAfterShownAndHushedWhenHidden()
        {
            var host = Game.Fresh();
            var heard = new List<(float at, string line)>();
            Host.print = l => heard.Add((Time.unscaledTime, l));
            float shown = Time.unscaledTime;
            host.Lobby(true);
            var said = Assert.Single(heard, h => h.line.StartsWith("sound Play_Madara_Lobby_"));
            Assert.InRange(said.at - shown, 0.25f, 0.29f);
            host.Lobby(false);
            Assert.Equal("sound stopped " + said.line.Substring(6), heard.Last().line);
        }

        // His hit freezes the victim's animation for the hit stop; his burn's ticks do not.
        [Fact]
        public void HitStopFreezesTheVictimOnHisHitsNotOnBurnTicks()
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            var victim = host.Spawn("madara-ai", "monster", new Vector3(0f, 0f, 20f), 0f);
            var animator = victim.modelLocator.modelTransform.GetComponent<Animator>();
            host.Deal(madara, victim, 1f);
            Assert.Equal(0f, animator.speed);
            host.Wait(HitStop.duration + 0.02f);
            Assert.Equal(1f, animator.speed);
            DotController.InflictDot(victim.gameObject, madara.gameObject, DotController.DotIndex.Burn, 2f);
            for (int i = 0; i < 50; i++) { host.Tick(); Assert.Equal(1f, animator.speed); }
        }
    }
}
