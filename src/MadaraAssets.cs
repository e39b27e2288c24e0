/*
 * Loads the survivor's meshes, materials and effects from an asset bundle into static fields,
 * registering most of them as timed effects and patching shaders or adding behaviour components on
 * some. Init has to run first: it stores the bundle that LoadPrefab, LoadEffect and
 * LoadScaledEffect read, then calls CreateEffects and CreateSusanooEffects, and the latter ends
 * with CreateWood. A failed lookup logs an error and leaves its field null, and the Create methods
 * test a field before adding components to it or patching its materials. A callback deferred to
 * game load thins smoke, adds OthersDim and runs GameFx.Upgrade over fixed lists, while
 * MeteorIndicator builds its prefab on first read.
 */
using MadaraMod.Modules;
using MadaraMod.Survivors.Madara.Components;
using R2API;
using RoR2;
using System.Linq;
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    public static class MadaraAssets
    {
        public static Material fanTrailMaterial;

        public static GameObject fireBreathPrefab;

        public static GameObject hitEffect;

        public static GameObject gustEffect;

        public static GameObject fireWallEffect;

        public static GameObject fireTongueEffect;

        public static GameObject fireScreenEffect;

        public static GameObject gaeshiWave;

        public static GameObject fireHitEffect;

        public static GameObject meteorEffect;

        public static GameObject meteorMarkEffect;

        public static GameObject meteorImpactEffect;

        public static GameObject blockEffect;

        public static GameObject chibakuMeteor;

        public static GameObject susanooBurst;

        public static GameObject susanooSlash;

        public static GameObject susanooCut;

        public static GameObject groundSplit;

        public static GameObject cutWave;

        public static GameObject cutCharge;

        public static GameObject cutEruption;

        public static GameObject skyCut;

        public static GameObject landDust;

        public static GameObject magatamaFlight;

        public static GameObject magatamaBlast;

        public static GameObject eyeFlash;

        public static GameObject susanooArmsPrefab;

        public static GameObject susanooSwordPrefab;

        public static GameObject susanooRibsPrefab;

        public static GameObject halfSusanooPrefab;

        public static GameObject perfectSwordPrefab;

        public static GameObject pillarPrefab;

        public static GameObject woodRoot;

        public static GameObject woodBranch;

        public static GameObject woodLeaves;

        public static GameObject woodSpike;

        public static GameObject woodThicket;

        public static GameObject dragonPrefab;

        public static GameObject dragonCoil;

        public static GameObject dragonFireball;

        public static GameObject firePillar;

        public static Texture rinneganTexture;

        public static GameObject rinneganBurst;

        public static GameObject rinneganEyeFlash;

        public static GameObject rinneganAura;

        private static GameObject meteorIndicator;

        public static NetworkSounds hitSound;

        /// <summary>
        /// Set by Init and read by every loader below, so none of them may run before Init.
        /// </summary>
        internal static AssetBundle bundle;

        public static void Init(AssetBundle assetBundle)
        {
            bundle = assetBundle;
            hitSound = Content.CreateAndAddNetworkSounds(MadaraSounds.hit);
            fanTrailMaterial = bundle.LoadAsset<Material>("matMadaraFanTrail");
            if (!fanTrailMaterial)
            {
                Log.ErrorAssetBundle("matMadaraFanTrail", bundle.name);
            }
            fireBreathPrefab = LoadPrefab("MadaraFireBreath");
            // Assigned before the Create methods because CreateWood already calls OthersDim.AddTo
            // during Init, before the onLoad callback runs.
            OthersDim.ghost = bundle.LoadAsset<Material>("matMadaraGhost");
            CreateEffects();
            CreateSusanooEffects();
            // This delegate runs later, when RoR2Application.onLoad fires, and reads the fields as
            // Init left them; a field whose load failed is passed on as null.
            RoR2Application.onLoad += delegate
            {
                foreach (GameObject fx in new[] { fireWallEffect, fireTongueEffect, fireBreathPrefab })
                {
                    GameFx.HalveSmoke(fx, 0.3f, 0.7f);
                }
                GameFx.RemoveSmoke(fireScreenEffect);
                GameFx.HalveSmoke(meteorEffect, 0.55f, 0.85f);
                // Hit, meteor mark and block effects are left out of this list although they are
                // upgraded below; the wood, dragon and Rinnegan effects got OthersDim in
                // CreateWood instead.
                OthersDim.AddTo(fireBreathPrefab, fireWallEffect, fireTongueEffect, fireScreenEffect, fireHitEffect, meteorEffect, meteorImpactEffect, chibakuMeteor, susanooBurst, susanooSlash, susanooCut, groundSplit, cutWave, cutCharge, cutEruption, skyCut, magatamaFlight, magatamaBlast, gaeshiWave, gustEffect, eyeFlash, landDust);
                // A new effect that should be upgraded must be added here by hand. The wood and
                // Rinnegan effects are not in this list.
                GameObject[] gs = new[]
                {
                    fireBreathPrefab, hitEffect, gustEffect, fireWallEffect, fireTongueEffect, fireScreenEffect, gaeshiWave, fireHitEffect, meteorEffect, meteorMarkEffect,
                    meteorImpactEffect, blockEffect, chibakuMeteor, susanooBurst, susanooSlash, susanooCut, groundSplit, cutWave, cutCharge, cutEruption,
                    skyCut, landDust, magatamaFlight, magatamaBlast, eyeFlash
                };
                foreach (GameObject g in gs)
                {
                    GameFx.Upgrade(g);
                }
            };
        }

        /// <summary>
        /// Loads the Susanoo, cut and magatama effects plus the Susanoo body-part prefabs, attaches
        /// look components to some, and finishes by calling CreateWood.
        /// </summary>
        private static void CreateSusanooEffects()
        {
            // The number after each name is the lifetime in seconds given to DestroyOnTimer; the
            // chibaku meteor lasts 6.85 s and, being loaded with LoadEffect, does not get
            // applyScale turned on here.
            chibakuMeteor = LoadEffect("MadaraChibakuMeteor", 6.85f, parentToTransform: false, MadaraSounds.meteorFall);
            if (chibakuMeteor)
            {
                chibakuMeteor.AddComponent<ChibakuLook>();
                // Only MeshRenderers are scanned, and only the first shared material of each,
                // converted when it uses Unity's Standard shader; extra material slots are left as
                // they are, unlike in Hopoo.
                MeshRenderer[] renderers = chibakuMeteor.GetComponentsInChildren<MeshRenderer>(includeInactive: true);
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i].sharedMaterial && renderers[i].sharedMaterial.shader.name == "Standard")
                    {
                        renderers[i].sharedMaterial = Materials.ConvertDefaultShaderToHopoo(renderers[i].sharedMaterial);
                    }
                }
            }
            // LoadScaledEffect only adds EffectComponent.applyScale on top of LoadEffect, so these
            // effects follow the scale given at spawn; the number is still the lifetime, e.g. the
            // slash is destroyed after 0.6 s.
            susanooBurst = LoadScaledEffect("MadaraSusanooBurst", 1.6f);
            susanooSlash = LoadScaledEffect("MadaraSusanooSlash", 0.6f);
            susanooCut = LoadScaledEffect("MadaraSusanooCut", 1.2f);
            groundSplit = LoadScaledEffect("MadaraGroundSplit", 2.8f);
            cutWave = LoadScaledEffect("MadaraCutWave", 2.6f, MadaraSounds.rockCrush);
            if (cutWave)
            {
                cutWave.AddComponent<CutWaveLook>();
            }
            skyCut = LoadScaledEffect("MadaraSkyCut", 2.4727273f);
            if (skyCut)
            {
                skyCut.AddComponent<SkyCutLook>();
            }
            cutCharge = LoadScaledEffect("MadaraCutCharge", 1.4f);
            cutEruption = LoadScaledEffect("MadaraCutEruption", 2.2f);
            if (cutEruption)
            {
                LightFade.AddTo(cutEruption, 0.6f);
            }
            if (cutCharge)
            {
                LightFade.AddTo(cutCharge, 0.9f);
            }
            landDust = LoadScaledEffect("MadaraLandDust", 2.6f);
            // Uses LoadEffect rather than LoadScaledEffect, so applyScale is left as the asset has
            // it while MagatamaFlight is attached.
            magatamaFlight = LoadEffect("MadaraMagatamaGhost", 3f);
            if (magatamaFlight)
            {
                magatamaFlight.AddComponent<MagatamaFlight>();
            }
            magatamaBlast = LoadScaledEffect("MadaraMagatamaBlast", 1.4f, MadaraSounds.cut);
            eyeFlash = LoadEffect("MadaraEyeFlash", 0.6f, parentToTransform: false, MadaraSounds.meteorCast);
            // The Susanoo parts are loaded as plain prefabs: no lifetime, no effect registration,
            // and they appear in neither onLoad list.
            susanooArmsPrefab = LoadPrefab("MadaraSusanooArms");
            susanooSwordPrefab = LoadPrefab("MadaraSusanooSword");
            susanooRibsPrefab = LoadPrefab("MadaraSusanooRibs");
            halfSusanooPrefab = LoadPrefab("MadaraHalfSusanoo");
            perfectSwordPrefab = LoadPrefab("MadaraPerfectSword");
            pillarPrefab = LoadPrefab("MadaraPillar");
            if (pillarPrefab)
            {
                MeshRenderer[] renderers = pillarPrefab.GetComponentsInChildren<MeshRenderer>(includeInactive: true);
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i].sharedMaterial && renderers[i].sharedMaterial.shader.name == "Standard")
                    {
                        renderers[i].sharedMaterial = Materials.ConvertDefaultShaderToHopoo(renderers[i].sharedMaterial);
                    }
                }
            }
            CreateWood();
        }

        /// <summary>
        /// Loads the Rinnegan assets and the wood and dragon effects, cloning several prefabs under
        /// new names before converting their materials and adding components, then applies
        /// OthersDim to them directly rather than in the onLoad callback.
        /// </summary>
        private static void CreateWood()
        {
            rinneganTexture = bundle.LoadAsset<Texture2D>("texMadaraEyeRinnegan");
            rinneganBurst = LoadScaledEffect("MadaraRinneganBurst", 2.4f);
            rinneganEyeFlash = LoadEffect("MadaraRinneganEyeFlash", 0.7f);
            rinneganAura = LoadPrefab("MadaraRinneganAura");
            OthersDim.AddTo(rinneganBurst, rinneganEyeFlash);
            // Each string after the prefab name ends up in WoodPiece.takes; the root and branch
            // get two entries, the leaves and spike one.
            woodRoot = WoodEffect("MadaraWoodRoot", "Root_atk00", "Root_atk01");
            woodBranch = WoodEffect("MadaraWoodBranch", "Branch_atk00", "Branch_atk01");
            woodLeaves = WoodEffect("MadaraWoodLeaves", "Leaves_atk01");
            woodSpike = WoodEffect("MadaraWoodSpike", "Spike_atk02");
            // The bundle prefab is cloned under a new name, and the conversion, the WoodThicket
            // component and the 6 s registration all go to the clone, which becomes the field
            // value.
            GameObject thicket = LoadPrefab("MadaraWoodForest");
            if (thicket)
            {
                thicket = PrefabAPI.InstantiateClone(thicket, "MadaraWoodThicketEffect", networked: false);
                Hopoo(thicket);
                thicket.AddComponent<WoodThicket>();
                woodThicket = Modules.Asset.RegisterEffect(thicket, 6f);
            }
            // The dragon is converted in place, not cloned, and stays a plain prefab rather than a
            // registered effect.
            dragonPrefab = LoadPrefab("MadaraWoodDragon");
            if (dragonPrefab)
            {
                Hopoo(dragonPrefab);
            }
            // The coil has no bundle asset, so it is built from an empty object that is
            // deactivated before DragonCoil is added, which keeps Unity from running the
            // component's Awake on this template.
            GameObject original = new GameObject("MadaraDragonCoil");
            original.SetActive(value: false);
            Object.DontDestroyOnLoad(original);
            original.AddComponent<DragonCoil>();
            // Only the clone is activated and registered, with a 5.1 s lifetime; the inactive
            // template is destroyed once the clone exists.
            GameObject coil = PrefabAPI.InstantiateClone(original, "MadaraDragonCoilEffect", networked: false);
            coil.SetActive(value: true);
            Object.Destroy(original);
            dragonCoil = Modules.Asset.RegisterEffect(coil, 5.1f);
            dragonFireball = LoadEffect("MadaraDragonFireball", 4f);
            if (dragonFireball)
            {
                dragonFireball.AddComponent<FireballFlight>();
            }
            firePillar = LoadScaledEffect("MadaraFirePillar", 2.8f, MadaraSounds.fire);
            OthersDim.AddTo(woodRoot, woodBranch, woodLeaves, woodSpike, woodThicket, dragonFireball, firePillar);
        }

        /// <summary>
        /// Clones the named prefab as the name plus Effect (MadaraWoodRoot becomes
        /// MadaraWoodRootEffect), converts its materials, stores the takes on WoodPiece and
        /// registers it for 4 s; returns null when the prefab is missing.
        /// </summary>
        private static GameObject WoodEffect(string name, params string[] takes)
        {
            GameObject prefab = LoadPrefab(name);
            if (!prefab)
            {
                return null;
            }
            GameObject effect = PrefabAPI.InstantiateClone(prefab, name + "Effect", networked: false);
            Hopoo(effect);
            effect.AddComponent<WoodPiece>().takes = takes;
            return Modules.Asset.RegisterEffect(effect, 4f);
        }

        /// <summary>
        /// Converts Standard-shader materials on every renderer except particle renderers and turns
        /// off shadow casting on each of them, whether or not any material changed.
        /// </summary>
        internal static void Hopoo(GameObject prefab)
        {
            Renderer[] renderers = (from x in prefab.GetComponentsInChildren<Renderer>(includeInactive: true)
                                where !(x is ParticleSystemRenderer)
                                select x).ToArray();
            foreach (Renderer renderer in renderers)
            {
                // Renderer.sharedMaterials returns a copy of the array, so the changes are made on
                // this copy and assigned back after the loop.
                Material[] sharedMaterials = renderer.sharedMaterials;
                for (int j = 0; j < sharedMaterials.Length; j++)
                {
                    if (sharedMaterials[j] && sharedMaterials[j].shader.name == "Standard")
                    {
                        sharedMaterials[j] = Materials.ConvertDefaultShaderToHopoo(sharedMaterials[j]);
                        // The Leaves check runs on the converted material's name; a match gets
                        // alpha cutout with threshold 0.45 and _Cull 0, which Unity reads as no
                        // culling, so both faces are drawn.
                        if (sharedMaterials[j].name.Contains("Leaves"))
                        {
                            sharedMaterials[j].EnableKeyword("CUTOUT");
                            sharedMaterials[j].SetFloat("_EnableCutout", 1f);
                            sharedMaterials[j].SetFloat("_Cutoff", 0.45f);
                            sharedMaterials[j].SetInt("_Cull", 0);
                        }
                    }
                }
                renderer.sharedMaterials = sharedMaterials;
                renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }

        /// <summary>
        /// Builds the indicator once from the Huntress arrow-rain area indicator and caches it;
        /// while that source prefab is not yet available it returns null and tries again on the
        /// next read.
        /// </summary>
        public static GameObject MeteorIndicator
        {
            get
            {
                if (meteorIndicator || !EntityStates.Huntress.ArrowRain.areaIndicatorPrefab)
                {
                    return meteorIndicator;
                }
                meteorIndicator = PrefabAPI.InstantiateClone(EntityStates.Huntress.ArrowRain.areaIndicatorPrefab, "MadaraMeteorIndicator", networked: false);
                Renderer[] renderers = meteorIndicator.GetComponentsInChildren<Renderer>(includeInactive: true);
                for (int i = 0; i < renderers.Length; i++)
                {
                    Material[] sharedMaterials = renderers[i].sharedMaterials;
                    for (int k = 0; k < sharedMaterials.Length; k++)
                    {
                        if (sharedMaterials[k])
                        {
                            // Each material is copied before tinting, so the Huntress indicator's
                            // own shared materials keep their colors and only the clone's
                            // renderers get the copies.
                            Material material = new Material(sharedMaterials[k]);
                            foreach (string property in new[] { "_TintColor", "_Color" })
                            {
                                if (material.HasProperty(property))
                                {
                                    // Sets an orange-red tint but keeps each material's alpha,
                                    // e.g. a _TintColor alpha of 0.5 stays 0.5; a material with
                                    // both properties has both set.
                                    material.SetColor(property, new Color(1f, 0.28f, 0.12f, material.GetColor(property).a));
                                }
                            }
                            sharedMaterials[k] = material;
                        }
                    }
                    renderers[i].sharedMaterials = sharedMaterials;
                }
                return meteorIndicator;
            }
        }

        /// <summary>
        /// Loads the fire, gust, gaeshi, meteor, hit and block effects with their lifetimes and
        /// adds look components, emission tweaks and light fades to some of them.
        /// </summary>
        private static void CreateEffects()
        {
            hitEffect = LoadEffect("MadaraHit", 0.6f);
            gustEffect = LoadScaledEffect("MadaraGust", 1.2f, MadaraSounds.gustPuff);
            // The three fire effects live for travelTime plus 1.6 s, that is 1.3333334 + 1.6 =
            // 2.9333334 s.
            float travelTime = 1.3333334f;
            fireWallEffect = LoadEffect("MadaraFireWall", travelTime + 1.6f);
            if (fireWallEffect)
            {
                fireWallEffect.AddComponent<FireWallLook>();
            }
            fireTongueEffect = LoadEffect("MadaraFireTongue", travelTime + 1.6f);
            if (fireTongueEffect)
            {
                fireTongueEffect.AddComponent<FireWallLook>();
            }
            fireScreenEffect = LoadEffect("MadaraFireScreen", travelTime + 1.6f);
            if (fireScreenEffect)
            {
                fireScreenEffect.AddComponent<FireScreenLook>();
            }
            gaeshiWave = LoadScaledEffect("MadaraGaeshiWave", 1.2f, MadaraSounds.gustPuff);
            if (gaeshiWave)
            {
                gaeshiWave.AddComponent<GaeshiWaveLook>();
            }
            fireHitEffect = LoadEffect("MadaraFireHit", 0.9f);
            meteorEffect = LoadEffect("MadaraMeteor", 4.25f, parentToTransform: false, MadaraSounds.meteorFall);
            if (meteorEffect)
            {
                meteorEffect.AddComponent<MeteorLook>();
                MeshRenderer[] renderers = meteorEffect.GetComponentsInChildren<MeshRenderer>(includeInactive: true);
                for (int i = 0; i < renderers.Length; i++)
                {
                    // Unlike the chibaku meteor, every MeshRenderer's first material is converted
                    // whatever its shader, then given an emission power of 2.5 and an orange
                    // emission color.
                    Material material = (renderers[i].sharedMaterial ? Materials.ConvertDefaultShaderToHopoo(renderers[i].sharedMaterial) : null);
                    if (material)
                    {
                        material.SetFloat("_EmPower", 2.5f);
                        material.SetColor("_EmColor", new Color(1f, 0.55f, 0.25f));
                        renderers[i].sharedMaterial = material;
                    }
                }
            }
            meteorMarkEffect = LoadScaledEffect("MadaraMeteorMark", 1.85f);
            if (meteorMarkEffect)
            {
                meteorMarkEffect.AddComponent<LoopFor>().duration = 1.25f;
            }
            meteorImpactEffect = LoadScaledEffect("MadaraMeteorImpact", 4.5f, MadaraSounds.meteorImpact);
            if (meteorImpactEffect)
            {
                LightFade.AddTo(meteorImpactEffect, 1.2f);
            }
            blockEffect = LoadEffect("MadaraBlock", 0.6f, parentToTransform: false, MadaraSounds.block);
        }

        internal static GameObject LoadPrefab(string name)
        {
            GameObject prefab = bundle.LoadAsset<GameObject>(name);
            if (!prefab)
            {
                Log.ErrorAssetBundle(name, bundle.name);
            }
            return prefab;
        }

        /// <summary>
        /// Registers the effect through Modules.Asset.LoadEffect, then sets DestroyOnTimer to the
        /// given lifetime and marks it DoNotPool; the returned object must already carry
        /// DestroyOnTimer and VFXAttributes, as neither is added here.
        /// </summary>
        internal static GameObject LoadEffect(string name, float lifetime, bool parentToTransform = false, string sound = "")
        {
            GameObject effect = Modules.Asset.LoadEffect(bundle, name, sound, parentToTransform);
            if (effect)
            {
                effect.GetComponent<DestroyOnTimer>().duration = lifetime;
                effect.GetComponent<VFXAttributes>().DoNotPool = true;
            }
            return effect;
        }

        /// <summary>
        /// Same as LoadEffect with parentToTransform false, plus EffectComponent.applyScale so the
        /// spawn scale is used; the EffectComponent must already be on the effect.
        /// </summary>
        internal static GameObject LoadScaledEffect(string name, float lifetime, string sound = "")
        {
            GameObject effect = LoadEffect(name, lifetime, parentToTransform: false, sound);
            if (effect)
            {
                effect.GetComponent<EffectComponent>().applyScale = true;
            }
            return effect;
        }

        /// <summary>
        /// Loads a base-game asset through Addressables and blocks on WaitForCompletion, so the
        /// caller gets the asset, or null with a logged error, before this returns.
        /// </summary>
        public static T LoadVanillaAsset<T>(string guid) where T : Object
        {
            T asset = UnityEngine.AddressableAssets.Addressables.LoadAssetAsync<T>(guid).WaitForCompletion();
            if (!asset)
            {
                Log.Error("Could not load vanilla asset " + guid + " as " + typeof(T).Name);
            }
            return asset;
        }
    }
}
