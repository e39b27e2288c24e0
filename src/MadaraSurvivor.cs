/*
 * Registers a playable survivor with the game by supplying its body stats, rim-lit materials,
 * hitboxes, state machines, four skill slots, skins, AI master and gameplay hooks.
 * InitializeCharacter is the single entry point: it runs the base setup, scales the model,
 * initializes helper modules, builds state machines, skills, skins and master, then attaches extra
 * components and hooks. Lit and RimRamp share one lazily built static ramp texture that every
 * rim-lit material points at. IsMadara caches the body's catalog index on first successful lookup,
 * and All and the damage-meter and hit-stop modules filter bodies through it.
 */
using BepInEx.Configuration;
using MadaraMod.Forms;
using MadaraMod.Modules;
using MadaraMod.Modules.Characters;
using MadaraMod.Survivors.Madara.Bonds;
using MadaraMod.Survivors.Madara.Components;
using MadaraMod.Survivors.Madara.SkillStates;
using RoR2;
using RoR2.CharacterAI;
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    public class MadaraSurvivor : SurvivorBase<MadaraSurvivor>
    {
        /// <summary>
        /// Prefix joined with suffixes such as NAME, SUBTITLE and PASSIVE_NAME to form every
        /// language token this class uses.
        /// </summary>
        public const string MADARA_PREFIX = "QUANENIA_MADARA_";

        public override string assetBundleName => "madarabundle";
        public override string bodyName => "QuaneniaMadaraBody";
        public override string masterName => "QuaneniaMadaraMonsterMaster";
        public override string modelPrefabName => "mdlMadara";
        public override string displayPrefabName => "MadaraDisplay";
        public override string survivorTokenPrefix => MADARA_PREFIX;

        /// <summary>
        /// Builds a new BodyInfo on each read and loads the portrait from assetBundle each time, so
        /// assetBundle must already be assigned when this is read.
        /// </summary>
        public override BodyInfo bodyInfo => new BodyInfo
        {
            bodyName = bodyName,
            bodyNameToken = MADARA_PREFIX + "NAME",
            subtitleNameToken = MADARA_PREFIX + "SUBTITLE",

            characterPortrait = assetBundle.LoadAsset<Texture>("texMadaraIcon"),
            bodyColor = new Color(0.62f, 0.12f, 0.12f),   // deep Uchiha red

            sortPosition = 120f,

            crosshair = Modules.Asset.LoadCrosshair("Standard"),
            podPrefab = null,

            maxHealth = 140f,
            healthRegen = 2.5f,
            armor = 20f,
            damage = 12f,

            moveSpeed = 7f,
            jumpCount = 2,
        };

        /// <summary>
        /// Cached ramp shared by all rim-lit materials; built once by RimRamp.
        /// </summary>
        private static Texture2D rimRamp;

        /// <summary>
        /// Returns a missing or destroyed material unchanged. Otherwise sets emission strength to
        /// glow with a white tint, and when rim is positive also turns on fresnel rim lighting with
        /// the shared ramp and rim as its boost.
        /// </summary>
        private static Material Lit(Material material, float glow, float rim)
        {
            if (!material) return material;
            // With no emission map set, the main texture is reused as one, so the glow follows the
            // surface colours rather than lighting the mesh evenly.
            if (!material.GetTexture("_EmTex")) material.SetTexture("_EmTex", material.mainTexture);
            Materials.SetEmission(material, glow, Color.white);
            // Eye materials pass a rim of 0 and stop here with emission only.
            if (rim <= 0f) return material;
            material.EnableKeyword("FRESNEL_EMISSION");
            material.SetFloat("_FEON", 1f);
            material.SetTexture("_FresnelRamp", RimRamp());
            // A white mask lets the rim apply across the whole surface.
            material.SetTexture("_FresnelMask", Texture2D.whiteTexture);
            material.SetFloat("_FresnelPower", 3.2f);
            material.SetFloat("_FresnelBoost", rim);
            return material;
        }

        /// <summary>
        /// Each read makes a new array and reloads and modifies all nine materials; each childName
        /// must match a child of the model.
        /// </summary>
        public override CustomRendererInfo[] customRendererInfos => new CustomRendererInfo[]
        {
            new CustomRendererInfo { childName = "MadaraBody",    material = Lit(Materials.LoadMaterial(assetBundle, "matMadaraBody"),    0.22f, 0.6f) },
            new CustomRendererInfo { childName = "MadaraEye",     material = Lit(Materials.LoadMaterial(assetBundle, "matMadaraEye"),     0.5f,  0f) },
            new CustomRendererInfo { childName = "MadaraFan",     material = Lit(Materials.LoadMaterial(assetBundle, "matMadaraFan"),     0.25f, 0.5f) },
            new CustomRendererInfo { childName = "MadaraRobeBody", material = Lit(Materials.LoadMaterial(assetBundle, "matMadaraRobeBody"), 0.22f, 0.45f) },
            new CustomRendererInfo { childName = "MadaraRobeRag",  material = Lit(Materials.LoadMaterial(assetBundle, "matMadaraRobeRag"),  0.22f, 0.45f) },
            new CustomRendererInfo { childName = "MadaraRobeEye",  material = Lit(Materials.LoadMaterial(assetBundle, "matMadaraRobeEye"),  0.5f,  0f) },
            new CustomRendererInfo { childName = "MadaraBareBody", material = Lit(Materials.LoadMaterial(assetBundle, "matMadaraBareBody"), 0.22f, 0.45f) },
            new CustomRendererInfo { childName = "MadaraBareEye",  material = Lit(Materials.LoadMaterial(assetBundle, "matMadaraBareEye"),  0.5f,  0f) },
            new CustomRendererInfo { childName = "MadaraBareFace", material = Lit(Materials.LoadMaterial(assetBundle, "matMadaraBareFace"), 0.25f, 0.3f) },
        };

        // Rim ramp: dark floor below 0.45, dusky rose mid, warm highlight at the top.
        private static Texture2D RimRamp()
        {
            // Unity's bool conversion treats a destroyed texture as false, so a destroyed ramp is
            // rebuilt.
            if (rimRamp) return rimRamp;
            // 64 texels wide and 4 tall, no mipmaps; clamp keeps the black and ember ends from
            // wrapping into each other.
            rimRamp = new Texture2D(64, 4, TextureFormat.RGBA32, false) { wrapMode = TextureWrapMode.Clamp, name = "texMadaraRim" };
            var dusk = new Color(0.40f, 0.22f, 0.20f); // dusty rose body-dark
            var ember = new Color(0.85f, 0.62f, 0.55f);
            for (var x = 0; x < 64; x++)
            {
                // u runs from 0 at x = 0 to exactly 1 at x = 63.
                var u = x / 63f;
                // Black up to u = 0.45, then eases into dusk by 0.82. For example, x = 40 gives u
                // ≈ 0.635, InverseLerp ≈ 0.5 and SmoothStep 0.5, so the texel is halfway between
                // black and dusk.
                var col = Color.Lerp(Color.black, dusk, Mathf.SmoothStep(0f, 1f, Mathf.InverseLerp(0.45f, 0.82f, u)));
                // A second blend that only changes texels above u = 0.85, reaching pure ember at x
                // = 63. Between 0.82 and 0.85 the texel stays plain dusk.
                col = Color.Lerp(col, ember, Mathf.SmoothStep(0f, 1f, Mathf.InverseLerp(0.85f, 1.00f, u)));
                // All four rows of a column get the same colour, so only the horizontal coordinate
                // matters.
                for (var y = 0; y < 4; y++) rimRamp.SetPixel(x, y, col);
            }
            // Uploads the SetPixel writes to the GPU; without it the ramp would not show the
            // colours written above.
            rimRamp.Apply();
            return rimRamp;
        }

        public override UnlockableDef characterUnlockableDef => null;
        public override ItemDisplaysBase itemDisplays => null;

        public override AssetBundle assetBundle { get; protected set; }

        public override GameObject bodyPrefab { get; protected set; }
        public override CharacterBody prefabCharacterBody { get; protected set; }
        public override GameObject characterModelObject { get; protected set; }
        public override CharacterModel prefabCharacterModel { get; protected set; }
        public override GameObject displayPrefab { get; protected set; }

        public override void InitializeCharacter()
        {
            // Runs first because everything below reads characterModelObject, bodyPrefab and
            // displayPrefab.
            base.InitializeCharacter();

            // Scale is applied before AddHitboxes runs, because CreateHitboxTransform divides by
            // the model's lossyScale to keep hitbox sizes in world units.
            characterModelObject.transform.localScale = Vector3.one * MadaraStaticValues.modelScale;
            // The lobby display gets the same scale when it exists.
            if (displayPrefab) displayPrefab.transform.localScale = Vector3.one * MadaraStaticValues.modelScale; // lobby parity

            var aimAnim = characterModelObject.GetComponent<AimAnimator>();
            if (aimAnim) aimAnim.enableAimWeight = true;

            // Passes the two soundbank names to StormVoice.
            StormVoice.Init(new[] { "Madara_Voices.bnk", "Madara_Sfx.bnk" });

            // These module inits run before the skill, skin and hook setup below, which read
            // values such as MadaraBuffs.danceBuff and MadaraSusanoo.definition.
            MadaraDamage.Init();
            MadaraStates.Init();
            MadaraTokens.Init();

            MadaraBuffs.Init(assetBundle);
            MadaraAssets.Init(assetBundle);
            MadaraSusanoo.Init(assetBundle, bodyName);

            InitializeEntityStateMachines();
            InitializeSkills();
            InitializeSkins();
            InitializeCharacterMaster();

            AdditionalBodySetup();

            AddHooks();

            // Reads MadaraSusanoo.definition, which is read only after MadaraSusanoo.Init has run
            // above.
            MadaraMod.Forms.OtherRow.Add(bodyPrefab, MadaraSusanoo.definition);
        }

        private void AdditionalBodySetup()
        {
            AddHitboxes();

            // Dying plays the Commando death state.
            bodyPrefab.GetComponent<CharacterDeathBehavior>().deathState =
                new EntityStates.SerializableEntityStateType(typeof(EntityStates.Commando.DeathState));

            Ragdoll.Setup(characterModelObject);

            characterModelObject.AddComponent<FanTrail>();
            bodyPrefab.AddComponent<GaeshiReceiver>();
            bodyPrefab.AddComponent<FormController>();
            characterModelObject.AddComponent<SusanooLook>();
            // Spawning enters MadaraIntro before the main body state.
            prefabCharacterBody.preferredInitialStateType = new EntityStates.SerializableEntityStateType(typeof(MadaraIntro));

            bodyPrefab.AddComponent<MadaraVoice>();
            if (displayPrefab) displayPrefab.AddComponent<MadaraLobbyVoice>();

            // Both the body and the lobby display load the same soundbanks; a missing display
            // prefab is skipped.
            foreach (var b in new[] { bodyPrefab, displayPrefab })
                if (b) b.AddComponent<RoR2.WwiseUtils.SoundbankLoader>().soundbankStrings = MadaraSounds.soundbanks;
        }

        /// <summary>
        /// Each group holds one box. With the fan reach r, FanHitbox is centred r/2 ahead and 1.2
        /// up and sized 1.5r wide, 3.6 tall and r deep, so it reaches from the body's centre to r
        /// ahead.
        /// </summary>
        private void AddHitboxes()
        {
            var fan = MadaraStaticValues.swingReach;
            Prefabs.SetupHitBoxGroup(characterModelObject, "FanGroup", new[] { CreateHitboxTransform("FanHitbox", new Vector3(0f, 1.20f, fan * 0.5f), new Vector3(fan * 1.50f, 3.60f, fan)) });

            // The spin box has a fixed 10 by 10 footprint centred on the body.
            var spin = 10f;
            Prefabs.SetupHitBoxGroup(characterModelObject, "SpinGroup", new[] { CreateHitboxTransform("SpinHitbox", new Vector3(0f, 1.20f, 0f), new Vector3(spin, 3.40f, spin)) });

            Prefabs.SetupHitBoxGroup(characterModelObject, "AirGroup", new[] { CreateHitboxTransform("AirHitbox", new Vector3(0f, 0.60f, fan * 0.4f), new Vector3(fan * 1.30f, 5f, fan)) });

            var arm = MadaraStaticValues.armReach;
            // With arm reach a, the Susanoo arm box sits 0.45a forward and is 1.7a wide and 1.15a
            // deep.
            Prefabs.SetupHitBoxGroup(characterModelObject, "SusanooArmGroup", new[] { CreateHitboxTransform("SusanooArmHitbox", new Vector3(0f, 1.60f, arm * 0.45f), new Vector3(arm * 1.70f, 5.50f, arm * 1.15f)) });

            var perfect = MadaraStaticValues.perfectReach;
            Prefabs.SetupHitBoxGroup(characterModelObject, "PerfectGroup", new[] { CreateHitboxTransform("PerfectHitbox", new Vector3(0f, 3.00f, perfect * 0.4f), new Vector3(perfect * 1.8f, 9f, perfect * 1.2f)) });

            // Unlike the other boxes, this centre is a fixed 8 units ahead; only its width and
            // length come from MadaraStaticValues.
            Prefabs.SetupHitBoxGroup(characterModelObject, "HalfReachGroup", new[] { CreateHitboxTransform("HalfReachHitbox", new Vector3(0f, 2f, 8f), new Vector3(MadaraStaticValues.halfReachWidth, 6f, MadaraStaticValues.halfReachLength)) });
        }

        // Positions and sizes are given in world units; divide out the model's scale.
        private Transform CreateHitboxTransform(string name, Vector3 localPosition, Vector3 size)
        {
            var parent = characterModelObject.transform;
            var hitbox = new GameObject(name).transform;
            // Passing false keeps the new transform's local values, which the next two lines then
            // overwrite.
            hitbox.SetParent(parent, false);
            var scale = parent.lossyScale;
            hitbox.localPosition = new Vector3(localPosition.x / scale.x, localPosition.y / scale.y, localPosition.z / scale.z);
            hitbox.localScale = new Vector3(size.x / scale.x, size.y / scale.y, size.z / scale.z);
            return hitbox;
        }

        public override void InitializeEntityStateMachines()
        {
            // Existing machines are cleared first. The main machine "Body" uses MadaraMain as both
            // initial and main state, and every skill below names the "Weapon" machine.
            Prefabs.ClearEntityStateMachines(bodyPrefab);
            Prefabs.AddMainEntityStateMachine(bodyPrefab, "Body", typeof(MadaraMain), typeof(MadaraMain));
            Prefabs.AddEntityStateMachine(bodyPrefab, "Weapon");
        }

        public override void InitializeSkills()
        {
            // Removes existing skill slots before the four families are created.
            Skills.ClearGenericSkills(bodyPrefab);

            bodyPrefab.GetComponent<SkillLocator>().passiveSkill = new SkillLocator.PassiveSkill
            {
                enabled = true,
                skillNameToken = MADARA_PREFIX + "PASSIVE_NAME",
                skillDescriptionToken = MADARA_PREFIX + "PASSIVE_DESCRIPTION",
                icon = assetBundle.LoadAsset<Sprite>("texMadaraPassiveIcon"),
            };

            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Primary);

            // Primary is a stepped skill over GunbaiPrimary.
            var gunbai = Skills.CreateSkillDef<SlotSteppedSkillDef>(new SkillDefInfo("MadaraGunbai",
                MADARA_PREFIX + "PRIMARY_NAME",
                MADARA_PREFIX + "PRIMARY_DESCRIPTION",
                assetBundle.LoadAsset<Sprite>("texMadaraPrimaryIcon"),
                new EntityStates.SerializableEntityStateType(typeof(GunbaiPrimary)),
                "Weapon",
                true));
            // Four combo steps; the next press within 0.6 s continues the chain instead of
            // restarting it.
            gunbai.stepCount = 4;
            gunbai.stepGraceDuration = 0.6f;
            Skills.AddPrimarySkills(bodyPrefab, gunbai);

            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Secondary);

            // Cooldown starts only when GokaMekkyaku ends. mustKeyPress is false, so holding the
            // button recasts whenever a stock is ready.
            Skills.AddSecondarySkills(bodyPrefab, Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "MadaraGokaMekkyaku",
                skillNameToken = MADARA_PREFIX + "SECONDARY_NAME",
                skillDescriptionToken = MADARA_PREFIX + "SECONDARY_DESCRIPTION",
                skillIcon = assetBundle.LoadAsset<Sprite>("texMadaraSecondaryIcon"),
                activationState = new EntityStates.SerializableEntityStateType(typeof(GokaMekkyaku)),
                activationStateMachineName = "Weapon",
                interruptPriority = EntityStates.InterruptPriority.Skill,
                baseRechargeInterval = MadaraStaticValues.fireCooldown,
                beginSkillCooldownOnSkillEnd = true,
                baseMaxStock = 1,
                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1,
                mustKeyPress = false,
                isCombatSkill = true,
                canceledFromSprinting = false,
                cancelSprintingOnActivation = false,
                keywordTokens = new[] { "KEYWORD_IGNITE" },
            }));

            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Utility);
            // UchihaGaeshi runs at PrioritySkill, so it can interrupt Skill-priority states; it
            // needs a fresh press and stops sprinting.
            Skills.AddUtilitySkills(bodyPrefab, Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "MadaraUchihaGaeshi",
                skillNameToken = MADARA_PREFIX + "UTILITY_NAME",
                skillDescriptionToken = MADARA_PREFIX + "UTILITY_DESCRIPTION",
                skillIcon = assetBundle.LoadAsset<Sprite>("texMadaraUtilityIcon"),
                activationState = new EntityStates.SerializableEntityStateType(typeof(UchihaGaeshi)),
                activationStateMachineName = "Weapon",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,
                baseRechargeInterval = MadaraStaticValues.gaeshiCooldown,
                baseMaxStock = 1,
                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1,
                mustKeyPress = true,
                isCombatSkill = true,
                canceledFromSprinting = false,
                cancelSprintingOnActivation = true,
            }));

            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Special);
            // The special uses TengaiShinseiSkillDef, which carries the extra doubleIcon set
            // below, and opens in the TengaiShinseiAim state.
            var tengai = Skills.CreateSkillDef<TengaiShinseiSkillDef>(new SkillDefInfo
            {
                skillName = "MadaraTengaiShinsei",
                skillNameToken = MADARA_PREFIX + "SPECIAL_NAME",
                skillDescriptionToken = MADARA_PREFIX + "SPECIAL_DESCRIPTION",
                skillIcon = assetBundle.LoadAsset<Sprite>("texMadaraSpecialIcon"),
                activationState = new EntityStates.SerializableEntityStateType(typeof(TengaiShinseiAim)),
                activationStateMachineName = "Weapon",
                interruptPriority = EntityStates.InterruptPriority.Skill,
                baseRechargeInterval = MadaraStaticValues.meteorCooldown,
                baseMaxStock = 1,
                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1,
                mustKeyPress = true,
                isCombatSkill = true,
                canceledFromSprinting = false,
                cancelSprintingOnActivation = false,
            });
            tengai.doubleIcon = assetBundle.LoadAsset<Sprite>("texMadaraSpecialDoubleIcon");
            Skills.AddSpecialSkills(bodyPrefab, tengai);
        }

        public override void InitializeSkins()
        {
            MadaraSkins.Init(prefabCharacterModel, displayPrefab, assetBundle.LoadAsset<Sprite>("texMainSkin"));
        }

        /// <summary>
        /// The AI master is built from bodyPrefab under masterName.
        /// </summary>
        public override void InitializeCharacterMaster() => MadaraAI.Init(bodyPrefab, masterName);

        /// <summary>
        /// Registers the global hooks; several take IsMadara to limit their effect to this
        /// survivor's bodies.
        /// </summary>
        private void AddHooks()
        {
            Dance.Init();
            Guard.Init();
            MadaraSusanoo.AddHooks();
            MadaraKizuna.Init();
            MadaraGift.Init();
            MadaraMod.Modules.DamageMeter.Init("Madara", IsMadara);
            MadaraMod.Modules.DamageMeter.tag = MadaraDamage.Tag;
            // For example, with 3 dance stacks and a risen stage-1 Susanoo the note reads ", dance
            // 3, Perfect Susanoo". If risen at any other stage it ends ", Susanoo", and if not
            // risen only the dance count appears.
            MadaraMod.Modules.DamageMeter.bodyNote = body => $", dance {body.GetBuffCount(MadaraBuffs.danceBuff)}" +
                (MadaraSusanoo.IsRisen(body) ? MadaraSusanoo.Stage(body) == 1 ? ", Perfect Susanoo" : ", Susanoo" : "");
            MadaraMod.Modules.HitStop.Init(IsMadara);
        }

        /// <summary>
        /// Catalog index cached by IsMadara; None until a lookup succeeds.
        /// </summary>
        private static BodyIndex madaraBodyIndex = BodyIndex.None;
        public static bool IsMadara(CharacterBody body)
        {
            // The lookup is done lazily and only once an instance exists. If BodyCatalog returns
            // None, the lookup is retried on the next call.
            if (madaraBodyIndex == BodyIndex.None && instance != null)
                madaraBodyIndex = BodyCatalog.FindBodyIndex(instance.bodyName);
            // Checking body.bodyIndex against None keeps an unindexed body from matching while the
            // cache is still None.
            return body && body.bodyIndex != BodyIndex.None && body.bodyIndex == madaraBodyIndex;
        }
        public static System.Collections.Generic.IEnumerable<CharacterBody> All()
        {
            // Lazily yields each live body that passes IsMadara, re-reading the instance list on
            // every enumeration.
            foreach (var b in CharacterBody.readOnlyInstancesList) if (IsMadara(b)) yield return b;
        }
    }
}
