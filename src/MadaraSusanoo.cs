/*
 * Sets up the risen form and hands it to the form controller, then supplies the callbacks that
 * controller calls back into. Init loads the two hidden buffs, builds three sets of four skills
 * and registers their entity states, then fills one FormDefinition. That definition holds the
 * gauge numbers, a per-stage skill table, renderers, a camera, enter and exit states and
 * callbacks, and is passed to FormController.Register. Stage turns mastery into 0 or 1, and that
 * index picks skills, power, icons, camera, armour and visuals everywhere below. AddHooks
 * subscribes the kill reward and the armour bonus, which both read the buffs and skills Init
 * created.
 */
using BepInEx.Configuration;
using EntityStates;
using MadaraMod.Forms;
using MadaraMod.Modules;
using MadaraMod.Modules.BaseStates;
using MadaraMod.Survivors.Madara.Components;
using MadaraMod.Survivors.Madara.SkillStates;
using R2API;
using RoR2;
using RoR2.Skills;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara
{
    // The risen form: a gauge-driven transformation with its own skills, look, camera and armour.
    // It has two stages; which one he rises into depends on his mastery.
    public static class MadaraSusanoo
    {
        /// <summary>
        /// Assigned only at the end of Init, once every field is filled, and is the same object
        /// passed to FormController.Register.
        /// </summary>
        public static FormDefinition definition;

        public static BuffDef formBuff;
        public static BuffDef gaugeBuff;
        public static ConfigEntry<KeyboardShortcut> key;

        public static SkillDef armSwings;
        public static SkillDef halfReach;
        public static SkillDef armGrab;
        public static SkillDef halfMagatama;

        public static SkillDef perfectSwings;
        public static SkillDef bigMagatama;
        public static SkillDef wingLeap;
        public static SkillDef mountainCut;

        public static SkillDef woodLashes;
        public static SkillDef jukaiKotan;
        public static SkillDef mokuryu;

        /// <summary>
        /// Kept in a static field because the local skill builders in CreateSkills load their icons
        /// from it rather than from Init's parameter.
        /// </summary>
        private static AssetBundle bundle;

        public static void Init(AssetBundle assetBundle, string bodyName)
        {
            // Must be stored before CreateSkills runs, or every icon load there would go through a
            // null bundle.
            bundle = assetBundle;
            key = Modules.Config.BindAndOptions("Susanoo", "Form key", new KeyboardShortcut(KeyCode.X), "The key that raises his Susanoo once its gauge holds a quarter, and lets it go", false);

            Color color = new Color(0.3f, 0.55f, 1f);
            Sprite icon = assetBundle.LoadAsset<Sprite>("texMadaraRinneganIcon");
            formBuff = Content.CreateAndAddBuff("MadaraSusanoo", icon, color, false, false);
            // Both buffs are hidden, so neither shows in the buff bar.
            formBuff.isHidden = true;
            gaugeBuff = Content.CreateAndAddBuff("MadaraSusanooGauge", null, color, true, false);
            gaugeBuff.isHidden = true;

            // Skills are created before the definition is filled, because the assignments below
            // copy the current values of these static fields and would otherwise store nulls.
            CreateSkills();
            AddStates();

            FormDefinition d = new FormDefinition();
            d.bodyName = bodyName;
            d.formBuff = formBuff;
            d.gaugeBuff = gaugeBuff;
            d.gaugeMax = MadaraStaticValues.gaugeMax;
            d.enterThreshold = MadaraStaticValues.enterThreshold;
            d.drainPerSecond = MadaraStaticValues.drainPerSecond;
            d.power = MadaraStaticValues.formPower;
            // Indexed by Stage: index 0 is the ordinary form power, index 1 the perfect one; the
            // single power field holds the stage 0 value.
            d.phasePower = new[] { MadaraStaticValues.formPower, MadaraStaticValues.perfectFormPower };
            d.key = key;
            // These four slots repeat the stage 0 row of phaseSkills.
            d.primary = woodLashes;
            d.secondary = jukaiKotan;
            d.utility = armGrab;
            d.special = mokuryu;
            d.phaseOf = Stage;
            // Each row is primary, secondary, utility, special, and the row is picked by Stage, so
            // exactly two rows are needed.
            d.phaseSkills = new[]
            {
                new[] { woodLashes, jukaiKotan, armGrab, mokuryu },
                new[] { perfectSwings, bigMagatama, wingLeap, mountainCut },
            };
            // formRenderers is always the perfect list, while the skin list below is empty at
            // stage 0, so those renderers are named only at stage 1.
            d.formRenderers = perfectRenderers;
            d.formSkinRenderers = (body) => Stage(body) == 1 ? perfectRenderers : new string[0];
            d.normalRenderers = new string[0];
            d.animatorParameter = "Susanoo";
            // The animator parameter is 1 only at stage 1 and 0 otherwise.
            d.animatorValueOf = (body) => Stage(body) == 1 ? 1f : 0f;
            // Each tuple is a camera offset and a float; stage 1 pulls the camera much farther
            // back and higher (z −21, y 1.2) than stage 0 (z −12.5, y 0.4).
            d.cameraOf = (body) => Stage(body) == 1
                ? (new Vector3(0f, 1.2f, -21f), 4.6f)
                : (new Vector3(0f, 0.4f, -12.5f), 1.6f);
            d.nameToken = "QUANENIA_MADARA_SUSANOO_NAME";
            d.descriptionToken = "QUANENIA_MADARA_SUSANOO_DESCRIPTION";
            d.icon = icon;
            // Same two-entry indexing as phasePower: the buff icon for stage 0, the perfect icon
            // for stage 1.
            d.phaseIcons = new[] { icon, assetBundle.LoadAsset<Sprite>("texMadaraPerfectSusanooIcon") };
            d.color = color;
            // Factories return a new state on every call, so no state instance is reused between
            // entries or exits.
            d.enterState = () => new SusanooEnter();
            d.exitState = () => new SusanooExit();
            d.onServerExit = OnServerExit;
            d.onVisuals = OnVisuals;
            d.onPhaseChanged = OnPhaseChanged;
            d.onServerLeftover = OnServerLeftover;
            definition = d;

            // Registration happens only after the definition is complete; mastery is initialised
            // after it.
            FormController.Register(definition);
            FormMastery.Init();
        }

        /// <summary>
        /// Each call adds another handler to the two events, so calling it twice would run both
        /// handlers twice per event.
        /// </summary>
        public static void AddHooks()
        {
            FormHud.Init();
            FormMastery.AddHooks();
            GlobalEventManager.onCharacterDeathGlobal += OnCharacterDeath;
            RecalculateStatsAPI.GetStatCoefficients += OnGetStatCoefficients;
        }

        /// <summary>
        /// Returns only 0 or 1: any mastery level at or above perfectLevel gives 1, everything
        /// below gives 0.
        /// </summary>
        public static int Stage(CharacterBody body)
        {
            return FormMastery.Level(body) >= MadaraStaticValues.perfectLevel ? 1 : 0;
        }

        /// <summary>
        /// False for a null body, and also before Init has created the form buff.
        /// </summary>
        public static bool IsRisen(CharacterBody body)
        {
            return body && formBuff && body.HasBuff(formBuff);
        }

        /// <summary>
        /// Unlike IsRisen this asks the form controller whether the form is shown instead of
        /// checking the buff, and it also needs stage 1.
        /// </summary>
        public static bool IsPerfect(CharacterBody body)
        {
            return body && FormController.Shown(body) && Stage(body) == 1;
        }

        /// <summary>
        /// Each dance gained puts gaugePerDance into the gauge.
        /// </summary>
        public static void OnDanceGained(CharacterBody body)
        {
            FormGauge.Add(body, MadaraStaticValues.gaugePerDance);
        }
        /// <summary>
        /// Spends dance only when he leaves the form with the gauge run down to 0.01 or less and is
        /// still alive; leaving with gauge left, or dead, spends nothing.
        /// </summary>
        private static void OnServerExit(CharacterBody body)
        {
            FormGauge gauge = FormGauge.Of(body);
            if (gauge && gauge.value <= 0.01f && body.healthComponent && body.healthComponent.alive)
            {
                Dance.Spend(body);
            }
        }

        // Counted once, server-side, on the killer.
        private static void OnCharacterDeath(DamageReport report)
        {
            // Clients, null reports and kills by any other attacker add nothing.
            if (!NetworkServer.active || report == null || !MadaraSurvivor.IsMadara(report.attackerBody))
            {
                return;
            }
            FormGauge.Add(report.attackerBody, MadaraStaticValues.gaugePerKill);
        }
        /// <summary>
        /// For example 0.37 left gives 37 / 2 = 18.5, floored to 18 dance; anything under 0.02
        /// gives 0.
        /// </summary>
        private static void OnServerLeftover(CharacterBody body, float left)
        {
            // Half of what is left in the gauge, back as dance.
            Dance.Add(body, Mathf.FloorToInt(left * 100f / 2f));
        }
        /// <summary>
        /// Turns the look, eyes and aura on or off for entering and leaving, then plays a burst on
        /// the ground.
        /// </summary>
        private static void OnVisuals(CharacterBody body, Transform model, bool on)
        {
            SusanooLook look = model ? model.GetComponent<SusanooLook>() : null;
            if (look)
            {
                look.Show(on, Stage(body));
            }
            // Eyes and aura are only shown for stage 0; passing false when leaving, or at stage 1,
            // hides them.
            bool rinne = Stage(body) == 0;
            Eyes(model, on && rinne);
            Aura(model, on && rinne);

            // The components above are switched even for a dead body so the look is still hidden;
            // only the bursts and stakes need him alive.
            if (!body || !body.healthComponent || !body.healthComponent.alive)
            {
                return;
            }
            if (rinne)
            {
                // At stage 0 the burst is larger on entry (scale 2) than on exit (1.2), and stakes
                // rise only on entry.
                if (MadaraAssets.rinneganBurst)
                {
                    EffectManager.SpawnEffect(MadaraAssets.rinneganBurst,
                        new EffectData { origin = body.footPosition, scale = on ? 2f : 1.2f }, false);
                }
                if (on)
                {
                    SpikesRound(body);
                }
            }
            else if (MadaraAssets.susanooBurst)
            {
                // At stage 1 the same scale 3 burst plays both on entry and on exit.
                EffectManager.SpawnEffect(MadaraAssets.susanooBurst,
                    new EffectData { origin = body.footPosition, scale = 3f }, false);
            }
        }

        // Six stakes break out of the ground in a ring round his feet.
        private static void SpikesRound(CharacterBody body)
        {
            if (!MadaraAssets.woodSpike)
            {
                return;
            }
            Vector3 from = body.footPosition;
            Vector3 facing = body.characterDirection ? body.characterDirection.forward : body.transform.forward;
            facing.y = 0f;
            // Falls back to world forward when the facing is nearly vertical and flattening it
            // leaves almost nothing.
            facing = facing.sqrMagnitude > 0.0001f ? facing.normalized : Vector3.forward;
            for (int i = 0; i < 6; i++)
            {
                // The 30° offset puts the six stakes at 30°, 90°, 150°, 210°, 270° and 330° from
                // his facing, so none sits straight ahead.
                Vector3 outDirection = Quaternion.AngleAxis(360f * i / 6f + 30f, Vector3.up) * facing;
                Quaternion outward = Quaternion.LookRotation(outDirection);
                // Each stake's point is 4.5 units out along its direction, placed on the ground
                // found within 6 units.
                Vector3 at = Targets.Ground(from + outDirection * 4.5f, 6f);
                // 1.17 × 0.8 = 0.936 scales the local offset to about (−0.56, 0, 2.25), turned to
                // face outward; the origin is moved back by it from the ground point.
                Vector3 standing = outward * (new Vector3(-0.6f, 0f, 2.4f) * 1.17f * 0.8f);
                EffectManager.SpawnEffect(MadaraAssets.woodSpike, new EffectData
                {
                    origin = at - standing,
                    rotation = outward,
                    genericUInt = 0u,
                    genericFloat = 1.5f,
                    scale = 0.8f,
                    rootObject = body.gameObject,
                }, false);
            }
        }

        // The ring round his feet: only the Rinnegan form has one.
        private static void Aura(Transform model, bool on)
        {
            if (!model)
            {
                return;
            }
            RinneganAura aura = model.GetComponent<RinneganAura>();
            // The component is only added when it is being turned on; turning it off on a model
            // that never had one does nothing.
            if (!aura && on)
            {
                aura = model.gameObject.AddComponent<RinneganAura>();
            }
            if (aura)
            {
                aura.Show(on);
            }
        }

        /// <summary>
        /// Runs while the form is shown and the stage changes: the look switches to the new stage,
        /// eyes and aura follow stage 0, and the burst, rise sound and the Perfect voice line play
        /// for either stage.
        /// </summary>
        private static void OnPhaseChanged(CharacterBody body, Transform model, int stage)
        {
            SusanooLook look = model ? model.GetComponent<SusanooLook>() : null;
            if (look)
            {
                look.Show(true, stage);
            }
            Eyes(model, stage == 0);
            Aura(model, stage == 0);
            if (MadaraAssets.susanooBurst)
            {
                EffectManager.SpawnEffect(MadaraAssets.susanooBurst,
                    new EffectData { origin = body.footPosition, scale = 3.5f }, false);
            }
            Util.PlaySound(MadaraSounds.susanooRise, body.gameObject);
            StormVoice.Say(body.gameObject, MadaraVoiceLines.Perfect, 1f, true);
        }

        /// <summary>
        /// Same lazy pattern as Aura: the component is only added when it is to be shown.
        /// </summary>
        private static void Eyes(Transform model, bool rinnegan)
        {
            if (!model)
            {
                return;
            }
            RinneganEyes eyes = model.GetComponent<RinneganEyes>();
            if (!eyes && rinnegan)
            {
                eyes = model.gameObject.AddComponent<RinneganEyes>();
            }
            if (eyes)
            {
                eyes.Show(rinnegan);
            }
        }

        // Extra armour while he is risen.
        private static void OnGetStatCoefficients(CharacterBody sender, RecalculateStatsAPI.StatHookEventArgs args)
        {
            if (!IsRisen(sender))
            {
                return;
            }
            // Adds a flat amount to armour, the perfect amount at stage 1 and the ordinary Susanoo
            // amount at stage 0.
            args.armorAdd += Stage(sender) == 1 ? MadaraStaticValues.perfectArmor : MadaraStaticValues.susanooArmor;
        }

        /// <summary>
        /// Two local builders: Stepped makes a four-step primary on the Weapon machine that keeps
        /// its step for 0.7 s between presses, and Jutsu makes a single-charge skill that needs a
        /// fresh key press and neither cancels nor is cancelled by sprinting.
        /// </summary>
        private static void CreateSkills()
        {
            string prefix = "QUANENIA_MADARA_";

            SteppedSkillDef Stepped(string name, string token, string icon, Type state)
            {
                SlotSteppedSkillDef def = Modules.Skills.CreateSkillDef<SlotSteppedSkillDef>(new SkillDefInfo(
                    name,
                    prefix + token + "_NAME",
                    prefix + token + "_DESCRIPTION",
                    bundle.LoadAsset<Sprite>(icon),
                    new SerializableEntityStateType(state),
                    "Weapon",
                    true));
                def.stepCount = 4;
                def.stepGraceDuration = 0.7f;
                return def;
            }
            SkillDef Jutsu(string name, string token, string icon, Type state,
                float cooldown, string machine, InterruptPriority priority)
            {
                return Modules.Skills.CreateSkillDef(new SkillDefInfo
                {
                    skillName = name,
                    skillNameToken = prefix + token + "_NAME",
                    skillDescriptionToken = prefix + token + "_DESCRIPTION",
                    skillIcon = bundle.LoadAsset<Sprite>(icon),
                    activationState = new SerializableEntityStateType(state),
                    activationStateMachineName = machine,
                    interruptPriority = priority,
                    baseRechargeInterval = cooldown,
                    baseMaxStock = 1,
                    rechargeStock = 1,
                    requiredStock = 1,
                    stockToConsume = 1,
                    isCombatSkill = true,
                    mustKeyPress = true,
                    canceledFromSprinting = false,
                    cancelSprintingOnActivation = false,
                });
            }

            armSwings = Stepped("MadaraSusanooArms", "SUSANOO_PRIMARY", "texMadaraSusanooPrimaryIcon", typeof(ArmPrimary));
            // The secondaries use Skill priority, while utilities and specials use PrioritySkill.
            halfReach = Jutsu("MadaraHalfSusanoo", "SUSANOO_SECONDARY", "texMadaraSusanooSecondaryIcon",
                typeof(HalfReach), MadaraStaticValues.halfReachCooldown, "Weapon", InterruptPriority.Skill);
            armGrab = Jutsu("MadaraSusanooGrab", "SUSANOO_UTILITY", "texMadaraSusanooUtilityIcon",
                typeof(SusanooGrab), MadaraStaticValues.grabCooldown, "Weapon", InterruptPriority.PrioritySkill);
            halfMagatama = Jutsu("MadaraYasakaMagatama", "SUSANOO_SPECIAL", "texMadaraSusanooSpecialIcon",
                typeof(HalfMagatama), MadaraStaticValues.magatamaCooldown, "Weapon", InterruptPriority.PrioritySkill);

            woodLashes = Stepped("MadaraRinneganWood", "RINNEGAN_PRIMARY", "texMadaraRinneganPrimaryIcon", typeof(WoodPrimary));
            jukaiKotan = Jutsu("MadaraJukaiKotan", "RINNEGAN_SECONDARY", "texMadaraRinneganGoryukaIcon",
                typeof(Goryuka), MadaraStaticValues.goryukaCooldown, "Weapon", InterruptPriority.Skill);
            mokuryu = Jutsu("MadaraMokuryu", "RINNEGAN_SPECIAL", "texMadaraRinneganSpecialIcon",
                typeof(Mokuryu), MadaraStaticValues.dragonCooldown, "Weapon", InterruptPriority.PrioritySkill);

            perfectSwings = Stepped("MadaraPerfectBlades", "PERFECT_PRIMARY", "texMadaraPerfectPrimaryIcon", typeof(PerfectPrimary));
            bigMagatama = Jutsu("MadaraPerfectMagatama", "PERFECT_SECONDARY", "texMadaraPerfectSecondaryIcon",
                typeof(PerfectMagatama), MadaraStaticValues.bigMagatamaCooldown, "Weapon", InterruptPriority.Skill);
            // The flight is the only skill run on the Body state machine; every other skill here
            // runs on Weapon.
            wingLeap = Jutsu("MadaraPerfectWings", "PERFECT_UTILITY", "texMadaraPerfectUtilityIcon",
                typeof(PerfectFlight), MadaraStaticValues.flightCooldown, "Body", InterruptPriority.PrioritySkill);
            mountainCut = Jutsu("MadaraMountainCut", "PERFECT_SPECIAL", "texMadaraPerfectSpecialIcon",
                typeof(MountainCut), MadaraStaticValues.cutCooldown, "Weapon", InterruptPriority.PrioritySkill);
        }

        /// <summary>
        /// Lists the states the skills above start plus follow-up states such as ArmSwing,
        /// PerfectSwing, WoodLash and JukaiKotan that no skill def here starts directly.
        /// </summary>
        private static void AddStates()
        {
            Type[] states =
            {
                typeof(SusanooEnter),
                typeof(SusanooExit),
                typeof(ArmPrimary),
                typeof(ArmSwing),
                typeof(HalfReach),
                typeof(SusanooGrab),
                typeof(HalfMagatama),
                typeof(PerfectPrimary),
                typeof(PerfectSwing),
                typeof(PerfectMagatama),
                typeof(PerfectFlight),
                typeof(MountainCut),
                typeof(WoodPrimary),
                typeof(WoodLash),
                typeof(JukaiKotan),
                typeof(Goryuka),
                typeof(Mokuryu),
            };
            foreach (Type state in states)
            {
                Content.AddEntityState(state);
            }
        }

        /// <summary>
        /// Child renderer names used as the form's renderers and, at stage 1 only, as its skin
        /// renderers.
        /// </summary>
        public static readonly string[] perfectRenderers =
        {
            "MadaraSusanoo",
            "MadaraSusanooEye",
            "MadaraSusanooGrip",
            "MadaraSusanooFire",
            "MadaraSusanooFlame",
            "MadaraSusanooBlade",
        };
    }
}
