// The Susanoo form: gauge, form key, entry and exit, drain, leftover, saved recharge, mastery, AI, HUD slot.
using MadaraExample;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    public class FormTests
    {
        static CharacterBody Madara(Host host)
        {
            var madara = host.Spawn("madara", null, Vector3.zero, 0f);
            var body = EntityStateMachine.FindByCustomName(madara.gameObject, "Body");
            // Ticks until the Body machine reaches its main state. The 600-tick limit stops a body
            // that never gets there from hanging the test, and the method returns either way.
            for (int i = 0; i < 600 && !body.IsInMainState(); i++) host.Tick();
            return madara;
        }

        static void Gauge(Host host, CharacterBody body, float value)
        {
            FormGauge.Of(body).value = value;
            // The tick lets the body react to the new value, such as the gaugeBuff count and the
            // HUD, before the caller checks it.
            host.Tick();
        }

        static void Key(Host host, float then)
        {
            // Key(host, 0f) leaves only the single tick, so the caller's next tick is where the
            // press takes effect.
            Input.Press(KeyCode.X);
            host.Tick();
            host.Wait(then);
        }

        static SkillDef[] Slots(CharacterBody b) => new[] { b.skillLocator.primary.skillDef, b.skillLocator.secondary.skillDef, b.skillLocator.utility.skillDef, b.skillLocator.special.skillDef };

        [Fact]
        public void DanceFillsTheGaugeAndTheKeyRaisesTheForm()
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            var dummy = host.Spawn("dummy", null, new Vector3(0f, 0f, 5f), 1e6f);
            // Hits 0.3 s apart clear the quarter-second per-victim window, so each one adds a
            // stack worth 1.5: 14 × 1.5 = 21. That also shows as 21 gaugeBuff stacks.
            for (int i = 0; i < 14; i++) { host.Deal(madara, dummy, 10f); host.Wait(0.3f); }
            Assert.Equal(21f, FormGauge.Of(madara).value, 3);
            Assert.Equal(21, madara.GetBuffCount(MadaraSusanoo.gaugeBuff));
            Key(host, 0.3f);
            Assert.True(madara.HasBuff(MadaraSusanoo.formBuff));
            Assert.Equal(new[] { MadaraSusanoo.woodLashes, MadaraSusanoo.jukaiKotan, MadaraSusanoo.armGrab, MadaraSusanoo.mokuryu }, Slots(madara));
            // Armor is 20 plus 60 for the form at stage 0. The mastery test sees 80 at stage 1.
            Assert.Equal(20f + 60f, madara.armor);
            Assert.NotNull(madara.modelLocator.modelTransform.Find("MadaraSusanooRibs(Clone)"));
            Assert.Equal(12f * 1.28f, madara.damage, 3);
            Assert.Equal(new Vector3(0f, 0.4f, -12.5f), madara.GetComponent<CameraTargetParams>().currentCameraParamsData.idealLocalCameraPos.value);
        }

        // Kills add 2, scaled by mastery (level 20: ×1.25); gains are dropped while the form is on.
        [Fact]
        public void KillsFillTheGaugeScaledByMasteryButNotInTheForm()
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            // 335000 damage is 16750 XP at 5%, exactly the total for level 20. The gauge is then
            // reset so only the kill below counts.
            host.Deal(madara, host.Spawn("dummy", null, new Vector3(0f, 0f, -50f), 1e6f), 335000f);
            Gauge(host, madara, 0f);
            Assert.Equal(20, FormMastery.Level(madara));
            host.Deal(madara, host.Spawn("dummy", null, new Vector3(0f, 0f, 5f), 5f), 10f);
            // The killing hit gives a dance stack (1.5) and the kill gives 2. At level 20 both are
            // scaled: 3.5 × 1.25 = 4.375.
            Assert.Equal((2f + 1.5f) * 1.25f, FormGauge.Of(madara).value, 3);
            Gauge(host, madara, 50f);
            Key(host, 0.3f);
            var second = host.Spawn("dummy", null, new Vector3(0f, 0f, 6f), 5f);
            float before = FormGauge.Of(madara).value;
            host.Deal(madara, second, 10f);
            Assert.Equal(before, FormGauge.Of(madara).value, 3);
        }

        [Theory]
        [InlineData(19.9f, false)]
        [InlineData(20f, true)]
        public void TheKeyNeedsAGaugeOfTwenty(float gauge, bool enters)
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            Gauge(host, madara, gauge);
            Key(host, 0.3f);
            Assert.Equal(enters, MadaraSusanoo.IsRisen(madara));
            // Below 20 the key does nothing, and the primary stays the base skill.
            Assert.Equal(enters ? MadaraSusanoo.woodLashes : madara.skillLocator.primary.baseSkill, madara.skillLocator.primary.skillDef);
        }

        // 5 a second; at zero the form ends and all dance is spent.
        [Fact]
        public void TheGaugeDrainsAndTheFormEndsAtZero()
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            Dance.Add(madara, 30);
            Gauge(host, madara, 30f);
            Key(host, 0.18f);
            float start = FormGauge.Of(madara).value;
            host.Wait(2f);
            // At 5 a second, 2 s is 10, with 0.15 slack for ticks.
            Assert.Equal(start - 10f, FormGauge.Of(madara).value, 0.15f);
            host.Wait(4.2f);
            // About 6.4 s after entry, past the 6 s that 30 points last at 5 a second, the form
            // has ended and the 30 stacks added at the start are spent.
            Assert.False(MadaraSusanoo.IsRisen(madara));
            Assert.Equal(0, Dance.Count(madara));
            Assert.Equal(madara.skillLocator.primary.baseSkill, madara.skillLocator.primary.skillDef);
        }

        // A press within 0.6 s of entering is dropped; a later one exits and half the gauge left becomes dance.
        [Fact]
        public void TheKeyEndsItEarlyAndTheLeftoverBecomesDance()
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            Gauge(host, madara, 60f);
            Key(host, 0.3f);
            // This press comes about 0.3 s after entry, inside the 0.6 s lock, so the form stays
            // up.
            Key(host, 0.5f);
            Assert.True(MadaraSusanoo.IsRisen(madara));
            Key(host, 0f);
            // The gauge is read before the tick that applies the exit. The 0.2 slack allows for
            // drain in that tick. Example: 40 left allows 19 or 20 stacks.
            float left = FormGauge.Of(madara).value;
            host.Tick();
            Assert.False(MadaraSusanoo.IsRisen(madara));
            Assert.Equal(0f, FormGauge.Of(madara).value);
            Assert.InRange(Dance.Count(madara), Mathf.FloorToInt((left - 0.2f) / 2f), Mathf.FloorToInt(left / 2f));
        }

        // The secondary used just before the form keeps recharging while the form holds the slot.
        [Theory]
        [InlineData(1.5f, 0)]
        [InlineData(5f, 1)]
        public void TheCoveredSkillKeepsItsRecharge(float away, int stock)
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            host.Press("secondary");
            host.Wait(0.1f);
            var secondary = madara.skillLocator.secondary;
            Assert.Equal(0, secondary.stock);
            Gauge(host, madara, 60f);
            // The first press enters the form and the next one leaves it, about away seconds after
            // the secondary was used.
            Key(host, away - 0.06f);
            Key(host, 0.02f);
            Assert.Equal(secondary.baseSkill, secondary.skillDef);
            Assert.Equal(stock, secondary.stock);
            // After 1.5 s the base skill is still recharging, with at most 4.5 − 1 left, so the
            // recharge kept running under the form. After 5 s the stock is back.
            if (stock == 0) Assert.InRange(secondary.cooldownRemaining, 0.1f, 4.5f - 1f);
        }

        // Level n needs 125 + 75n (carried); XP is 5% capped at the victim's full health; self damage gives none; stage 1 from 20, live.
        [Fact]
        public void MasteryLevelsAndTheStageSwitchLive()
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            var dummy = host.Spawn("dummy", null, new Vector3(0f, 0f, -50f), 1e7f);
            // Only the victim's 10000 health counts, giving 500 XP. The self hit after it adds
            // nothing.
            host.Deal(madara, host.Spawn("dummy", null, new Vector3(0f, 0f, 50f), 10000f), 1e6f);
            host.Deal(madara, madara, 100f);
            host.Tick();
            Assert.Equal(2, FormMastery.Level(madara));
            // Level 0 to 1 costs 125 and 1 to 2 costs 200, 325 in all, leaving 175 of the 500.
            Assert.Equal(500f - 325f, FormMastery.Of(madara).experience, 2);
            Gauge(host, madara, 80f);
            Key(host, 0.3f);
            // This adds 5% of 325000 = 16250, for a total of 16750. That is the sum of 125 + 75n
            // for n from 0 to 19, so level 20 is reached while the form is up.
            host.Deal(madara, dummy, (16750f - 500f) * 20f);
            host.Tick();
            Assert.Equal(20, FormMastery.Level(madara));
            Assert.Equal(1, MadaraSusanoo.Stage(madara));
            Assert.Equal(new[] { MadaraSusanoo.perfectSwings, MadaraSusanoo.bigMagatama, MadaraSusanoo.wingLeap, MadaraSusanoo.mountainCut }, Slots(madara));
            Assert.Equal(20f + 80f, madara.armor);
            // Stage 1 damage is 12 × 1.8 × 1.44 = 31.104, against 15.36 at stage 0.
            Assert.Equal(12f * 1.8f * 1.44f, madara.damage, 3);
            Assert.Equal(new Vector3(0f, 1.2f, -21f), madara.GetComponent<CameraTargetParams>().currentCameraParamsData.idealLocalCameraPos.value);
            host.Deal(madara, dummy, 5e6f);
            host.Tick();
            Assert.Equal(40, FormMastery.Level(madara));
        }

        [Fact]
        public void AnAIMadaraEntersByItselfWithAFullGaugeWhileFighting()
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            var ai = host.Spawn("madara-ai", null, new Vector3(0f, 0f, 30f), 0f);
            host.Spawn("dummy", "player", new Vector3(0f, 0f, 38f), 1e6f);
            host.Wait(7f);
            FormGauge.Of(madara).value = 100f;
            Gauge(host, ai, 100f);
            host.Wait(1f);
            Assert.True(MadaraSusanoo.IsRisen(ai));
            // Both gauges are full, but only the AI rises. The player body still needs the key.
            Assert.False(MadaraSusanoo.IsRisen(madara));
        }

        // The slot on the HUD: icon, gauge percent, key with mastery level, ready flash, glow.
        [Fact]
        public void TheHudSlotShowsTheGauge()
        {
            var host = Game.Fresh();
            var madara = Madara(host);
            var slot = host.Hud();
            // Finds a named child component, inactive ones included. First throws if no child has
            // that name.
            T Part<T>(string name) where T : Component => System.Linq.Enumerable.First(slot.GetComponentsInChildren<T>(true), c => c.name == name);
            Gauge(host, madara, 20f);
            host.Tick();
            Assert.Equal("20", Part<TMPro.TextMeshProUGUI>("CooldownText").text);
            Assert.True(Part<Transform>("IsReadyPanel").gameObject.activeSelf);
            Assert.True(Part<Transform>("FlashPanel").gameObject.activeSelf);
            Assert.Equal("X / D-pad", Part<TMPro.TextMeshProUGUI>("SkillKeyText").text);
            Gauge(host, madara, 100f);
            host.Tick();
            // At 100 the number text is empty and the glow alpha is between 0.3 and 0.85.
            Assert.Equal("", Part<TMPro.TextMeshProUGUI>("CooldownText").text);
            Assert.InRange(Part<UnityEngine.UI.Image>("FormGlow").color.a, 0.3f, 0.85f);
            Key(host, 0.3f);
            // 16750 XP reaches level 20 while in the form. The checks below expect the perfect
            // icon, Lv20 on the key text and a glow alpha of exactly 0.6.
            host.Deal(madara, host.Spawn("dummy", null, new Vector3(0f, 0f, -50f), 1e7f), 335000f);
            host.Wait(0.1f);
            Assert.Equal("texMadaraPerfectSusanooIcon", Part<UnityEngine.UI.Image>("IconImage").sprite.name);
            Assert.Equal("X / D-pad  Lv20", Part<TMPro.TextMeshProUGUI>("SkillKeyText").text);
            Assert.Equal(0.6f, Part<UnityEngine.UI.Image>("FormGlow").color.a);
        }
    }
}
