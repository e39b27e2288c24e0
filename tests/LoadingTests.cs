// Loading: the survivor and his content, text, config entry, skins and skin achievements.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx;
using EntityStates.FalseSonBoss;
using KizunaMod;
using MadaraExample;
using MadaraMod.Survivors.Madara;
using RoR2;
using RoR2.CharacterAI;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    public class LoadingTests
    {
        [Fact]
        public void PluginRegistersHisBody()
        {
            // Starting a run loads the plug-in so the catalogs below are populated.
            Game.Fresh();
            var prefab = BodyCatalog.FindBodyPrefab("QuaneniaMadaraBody");
            var body = prefab.GetComponent<CharacterBody>();
            // A tuple compares all six base stats in one assertion.
            Assert.Equal((140f, 2.5f, 20f, 12f, 7f, 2), (body.baseMaxHealth, body.baseRegen, body.baseArmor, body.baseDamage, body.baseMoveSpeed, body.baseJumpCount));
            Assert.Equal(typeof(EntityStates.Commando.DeathState), prefab.GetComponent<CharacterDeathBehavior>().deathState.stateType);
            Assert.Equal("StandardCrosshair", body.defaultCrosshairPrefab.name);
            var model = prefab.GetComponent<ModelLocator>().modelTransform;
            var fan = model.GetComponents<HitBoxGroup>().Single(g => g.groupName == "FanGroup").hitBoxes[0].transform;
            // Unity's Vector3 == compares approximately, and the actual scale is printed if the
            // check fails.
            Assert.True(fan.lossyScale == new Vector3(8.25f, 3.6f, 5.5f), fan.lossyScale.ToString());
            Assert.Equal(6, model.GetComponents<HitBoxGroup>().Length);

            var survivor = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            Assert.Equal("MadaraDisplay", survivor.displayPrefab.name);
            // The display prefab and the in-game model must share the same 1.17 uniform scale.
            Assert.True(survivor.displayPrefab.transform.localScale == Vector3.one * 1.17f && model.localScale == Vector3.one * 1.17f);
            Assert.Equal("QUANENIA_MADARA_NAME", survivor.displayNameToken);
            var drivers = MasterCatalog.FindMasterPrefab("QuaneniaMadaraMonsterMaster").GetComponents<AISkillDriver>();
            // Drivers are matched in component order: special, utility, secondary, primary, then
            // one driver with no skill. MoveTests reads the names these give.
            Assert.Equal(new[] { SkillSlot.Special, SkillSlot.Utility, SkillSlot.Secondary, SkillSlot.Primary, SkillSlot.None }, drivers.Select(d => d.skillSlot));

            // Each skill slot's family has exactly one variant; Single throws otherwise. Names
            // follow the GenericSkill component order, ending with the form slot.
            var skills = prefab.GetComponents<GenericSkill>().Select(s => s.skillFamily.variants.Single().skillDef.skillName);
            Assert.Equal(new[] { "MadaraGunbai", "MadaraGokaMekkyaku", "MadaraUchihaGaeshi", "MadaraTengaiShinsei", "QuaneniaMadaraBodyOthersForm" }, skills);
            Assert.True(prefab.GetComponent<SkillLocator>().passiveSkill.enabled);
            var rows = KizunaSkillList.Rows("QuaneniaMadaraBody");
            Assert.Equal("X / D-pad", rows[0].keyLabel);
            // Row 0 is the form key row. The rows after it list every phase's skills, flattened in
            // order.
            Assert.Equal(MadaraSusanoo.definition.phaseSkills.SelectMany(p => p), rows.Skip(1).Select(r => r.skill));

            // Exactly 28 entity state types live under a MadaraMod namespace.
            Assert.Equal(28, EntityStateCatalog.stateTypes.Count(t => t.Namespace?.StartsWith("MadaraMod") == true));
            foreach (var buff in new[] { MadaraBuffs.danceBuff, MadaraBuffs.gaeshiCharge, MadaraSusanoo.formBuff, MadaraSusanoo.gaugeBuff })
                Assert.Same(buff, BuffCatalog.GetBuffDef(BuffCatalog.FindBuffIndex(buff.name)));
            Assert.Contains(BuffCatalog.buffDefs, b => b.name.EndsWith("FormsMastery"));
        }

        // Every English token has its Spanish text, which the game's lookup gives when that language is current.
        [Fact]
        public void SpanishTextUnderBothSpanishLanguages()
        {
            Game.Fresh();
            var english = RoR2.Language.english.stringsByToken.Keys.Where(t => t.Contains("MADARA")).ToList();
            // More than 40 tokens are required, so the per-token check below cannot pass on an
            // empty list.
            Assert.True(english.Count > 40);
            try
            {
                foreach (var language in new[] { "es-419", "es-ES" })
                {
                    // Both Spanish variants are set in turn. The finally block restores "en" so
                    // later tests see English text.
                    RoR2.Language.currentLanguageName = language;
                    Assert.All(english, t => Assert.True(RoR2.Language.currentLanguage.TokenIsRegistered(t), t));
                    Assert.Equal("¡Baila conmigo!", RoR2.Language.GetString("QUANENIA_MADARA_PASSIVE_NAME"));
                    Assert.Equal("Madara: Maestría", RoR2.Language.GetString("ACHIEVEMENT_QUANENIAMADARACLEARGAMEMONSOON_NAME"));
                }
            }
            finally { RoR2.Language.currentLanguageName = "en"; }
            // Confirms the English string is back after the language was restored.
            Assert.Equal("Dance With Me", RoR2.Language.GetString("QUANENIA_MADARA_PASSIVE_NAME"));
        }

        // The form key is written to the plug-in's config file as X; a change made there is read back, and the lobby
        // row and the HUD slot label it by its main key alone.
        [Fact]
        public void FormKeyIsWrittenToTheConfigFileAndReadBack()
        {
            var host = Game.Fresh();
            var config = host.plugin.Config;
            // The original text is kept so the finally block can write the file back unchanged.
            string text = File.ReadAllText(config.ConfigFilePath);
            Assert.Contains("[Susanoo]", text);
            Assert.Contains("Form key = X", text);
            try
            {
                // A combination with a modifier is written. The main key is Z, and both labels
                // show only "Z".
                File.WriteAllText(config.ConfigFilePath, text.Replace("Form key = X", "Form key = Z + LeftShift"));
                config.Reload();
                Assert.Equal(KeyCode.Z, MadaraSusanoo.definition.key.Value.MainKey);
                Assert.Equal("Z / D-pad", KizunaSkillList.Rows("QuaneniaMadaraBody")[0].keyLabel);
                // Spawning him builds the HUD whose skill key text is read next.
                host.Spawn("madara", null, Vector3.zero, 0f);
                Assert.Equal("Z / D-pad", host.Hud().GetComponentsInChildren<TMPro.TextMeshProUGUI>(true).First(t => t.name == "SkillKeyText").text);
            }
            finally
            {
                File.WriteAllText(config.ConfigFilePath, text);
                config.Reload();
            }
            // After restoring and reloading, the key reads back as X.
            Assert.Equal(KeyCode.X, MadaraSusanoo.definition.key.Value.MainKey);
        }

        /// <summary>
        /// Indexed by skin: 0, 1 and 2 give each skin's own part names.
        /// </summary>
        static readonly string[][] outfits = { MadaraSkins.edoParts, MadaraSkins.robeParts, MadaraSkins.bareParts };

        // Each skin shows its own parts and the fan and hides the other outfits', on the display and on his model.
        [Theory]
        [InlineData(0, null)]
        [InlineData(1, "Skins.Quanenia.Madara.Mastery")]
        [InlineData(2, "Skins.Quanenia.Madara.FalseSon")]
        public void SkinShowsItsPartsAndHidesTheOthers(int index, string unlock)
        {
            var host = Game.Fresh();
            var lines = new List<string>();
            Host.print = lines.Add;
            // Switching to a different skin first makes selecting the tested one a real change
            // that prints its parts. The last printed line has the form "label: part part …".
            host.Skin(index == 0 ? 1 : 0);
            host.Skin(index);
            var shown = lines.Last().Split(": ")[1].Split(' ');
            // Both sides are sorted, since the order of shown parts carries no meaning.
            Assert.Equal(outfits[index].Append("MadaraFan").OrderBy(n => n), shown.OrderBy(n => n));

            var model = host.Spawn("madara", null, Vector3.zero, 0f).modelLocator.modelTransform;
            var skins = model.GetComponent<ModelSkinController>();
            // The default skin has no unlockable, so the ?. yields null, matching InlineData null.
            Assert.Equal(unlock, skins.skins[index].unlockableDef?.cachedName);
            // The same switch-away-then-back step, applied on the spawned model.
            skins.ApplySkin(index == 0 ? 1 : 0);
            skins.ApplySkin(index);
            var children = model.GetComponent<ChildLocator>();
            foreach (var part in outfits.SelectMany(p => p).Append("MadaraFan"))
                Assert.Equal(part == "MadaraFan" || outfits[index].Contains(part), children.FindChild(part).gameObject.activeSelf);
        }

        // Forgets a granted achievement and its unlock and installs it again, as if never earned.
        static void Revoke(params string[] ids)
        {
            foreach (var id in ids)
            {
                // The achievement is removed from the granted set, from the profile list, and from
                // the profile's unlockables matching its reward.
                AchievementManager.granted.Remove(id);
                AchievementManager.userProfile.achievementsList.Remove(id);
                AchievementManager.userProfile.unlockables.RemoveAll(u => u.cachedName == AchievementManager.GetAchievementDef(id).unlockableRewardIdentifier);
            }
            // Re-collecting the definitions lets the removed achievements be earned again within
            // the same process.
            AchievementManager.CollectAchievementDefs();
        }

        // Mastery: a run cleared as Madara at a difficulty coefficient of 3 or more; False Son: his death while Madara is played.
        [Theory]
        [InlineData(2.9f, true, false)]
        [InlineData(3f, true, true)]
        [InlineData(3f, false, false)]
        public void SkinAchievementsAreGrantedOnlyWhereTheirRulesHold(float difficulty, bool asMadara, bool mastery)
        {
            const string masteryId = MadaraMastery.identifier, falseSonId = MadaraFalseSon.identifier;
            var host = Game.Fresh();
            // Revoked before and after the test, so an earlier grant cannot satisfy or leak into
            // another case.
            Revoke(masteryId, falseSonId);
            try
            {
                // In the non-Madara case a dummy is spawned as the player body.
                host.Spawn(asMadara ? "madara" : "dummy", "player", Vector3.zero, 0f);
                host.Wait(0.1f);
                host.Win(difficulty);
                // Both the unlockable and the granted entry are required. At 2.9 neither appears,
                // even as Madara.
                Assert.Equal(mastery, AchievementManager.userProfile.HasUnlockable(MadaraMastery.unlockableIdentifier) && AchievementManager.granted.Contains(masteryId));
                // The death event is raised directly. Its unlock depends only on whether Madara is
                // played, not on difficulty.
                SkyJumpDeathState.RaiseDeathEvent();
                Assert.Equal(asMadara, AchievementManager.userProfile.HasUnlockable(MadaraFalseSon.unlockableIdentifier));
            }
            finally { Revoke(masteryId, falseSonId); }
        }
    }
}
