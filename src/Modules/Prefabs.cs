/*
 * Builds the game objects a survivor needs at load time. Prefabs makes the networked body with its
 * components, stats, camera and hurt boxes, and wires renderers into a CharacterModel. It also
 * adds hit box groups, entity state machines and a master prefab, registering bodies and masters
 * in Content. Materials loads bundle materials, caching them by name and moving Standard-shader
 * ones onto the game's HGStandard shader. Asset loads the bundle, crosshairs and effects, and
 * Ragdoll turns a model's plain colliders into ragdoll bones. Need is the get-or-add step used
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EntityStates;
using MadaraMod.Modules.Characters;
using R2API;
using RoR2;
using RoR2.CharacterAI;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace MadaraMod.Modules
{
    // A renderer of the model, named by its ChildLocator child, and the material it wears.
    public class CustomRendererInfo
    {
        public string childName;
        public Material material;
    }

    public static class Prefabs
    {
        /// <summary>
        /// Get-or-add: an existing component is returned with its settings kept, and only a missing
        /// one is created.
        /// </summary>
        internal static T Need<T>(GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            return component ? component : go.AddComponent<T>();
        }

        // The body, built from a blank networked prefab: the model sits under its ModelBase.
        internal static GameObject CreateBodyPrefab(GameObject model, BodyInfo info)
        {
            // A throwaway object is cloned as a networked prefab and then destroyed, leaving only
            // the registered clone.
            GameObject template = new GameObject(info.bodyName);
            GameObject body = PrefabAPI.InstantiateClone(template, info.bodyName, true);
            UnityEngine.Object.Destroy(template);
            Transform modelBase = new GameObject("ModelBase").transform;
            modelBase.SetParent(body.transform, false);
            // The model moves under ModelBase with its local pose kept; the ModelLocator and
            // CharacterDirection below point at these two transforms.
            model.transform.SetParent(modelBase, false);

            // The hull: the body's position is at its feet.
            body.layer = LayerIndex.playerBody.intVal;
            CapsuleCollider hull = Need<CapsuleCollider>(body);
            // A center of 0.91 is half the 1.82 height, so the capsule's bottom sits at the body's
            // origin.
            hull.center = new Vector3(0f, 0.91f, 0f);
            hull.radius = 0.5f;
            hull.height = 1.82f;
            CharacterDirection direction = Need<CharacterDirection>(body);
            direction.targetTransform = modelBase;
            direction.turnSpeed = 720f;
            Need<CharacterMotor>(body);
            Need<InputBankTest>(body);
            Need<TeamComponent>(body);
            Need<SkillLocator>(body);
            Need<NetworkStateMachine>(body);
            Need<SetStateOnHurt>(body);
            Need<CharacterDeathBehavior>(body);
            HealthComponent health = Need<HealthComponent>(body);
            ModelLocator locator = Need<ModelLocator>(body);
            locator.modelBaseTransform = modelBase;
            locator.modelTransform = model.transform;

            CharacterBody stats = Need<CharacterBody>(body);
            stats.baseNameToken = info.bodyNameToken;
            stats.subtitleNameToken = info.subtitleNameToken;
            stats.portraitIcon = info.characterPortrait;
            stats.bodyColor = info.bodyColor;
            stats.defaultCrosshairPrefab = info.crosshair;
            stats.preferredPodPrefab = info.podPrefab;
            stats.baseMaxHealth = info.maxHealth;
            // Per-level growth is a fixed share of the base: 30% for health and 20% for regen and
            // damage, so a maxHealth of 160 grows by 48 per level and a damage of 12 by 2.4.
            stats.levelMaxHealth = info.maxHealth * 0.3f;
            stats.baseRegen = info.healthRegen;
            stats.levelRegen = info.healthRegen * 0.2f;
            stats.baseArmor = info.armor;
            stats.baseDamage = info.damage;
            stats.levelDamage = info.damage * 0.2f;
            stats.baseAttackSpeed = info.attackSpeed;
            stats.baseCrit = info.crit;
            stats.baseMoveSpeed = info.moveSpeed;
            stats.baseAcceleration = info.acceleration;
            stats.baseJumpPower = info.jumpPower;
            stats.baseJumpCount = info.jumpCount;
            stats.sprintingSpeedMultiplier = 1.45f;
            health.body = stats;

            // A fresh camera params asset is made on each call, so bodies never share one.
            CharacterCameraParams camera = ScriptableObject.CreateInstance<CharacterCameraParams>();
            camera.data.idealLocalCameraPos = info.cameraPosition;
            camera.data.pivotVerticalOffset = info.cameraPivotOffset;
            Need<CameraTargetParams>(body).cameraParams = camera;

            // The model's own hurt boxes (colliders carrying HurtBox) are what attacks hit; a model
            // with none gets one the size of the hull.
            HurtBox[] boxes = model.GetComponentsInChildren<HurtBox>(true);
            // The search includes inactive children; only a model with no hurt box at all gets the
            // capsule copied from the hull.
            if (boxes.Length == 0)
            {
                GameObject main = new GameObject("MainHurtbox");
                main.transform.SetParent(model.transform, false);
                CapsuleCollider capsule = main.AddComponent<CapsuleCollider>();
                capsule.center = hull.center;
                capsule.radius = hull.radius;
                capsule.height = hull.height;
                boxes = new[] { main.AddComponent<HurtBox>() };
            }
            HurtBoxGroup group = Need<HurtBoxGroup>(model);
            foreach (HurtBox box in boxes)
            {
                box.healthComponent = health;
                box.hurtBoxGroup = group;
                // Every box counts as a bullseye, so bullseyeCount below equals the array length.
                box.isBullseye = true;
                box.gameObject.layer = LayerIndex.entityPrecise.intVal;
            }
            group.hurtBoxes = boxes;
            // The first box found, or the generated one, becomes the main hurt box.
            group.mainHurtBox = boxes.Length > 0 ? boxes[0] : null;
            group.bullseyeCount = boxes.Length;
            Content.bodies.Add(body);
            return body;
        }

        // The renderers named by the infos wear their materials, in the model's CharacterModel.
        internal static CharacterModel SetupCharacterModel(GameObject model, CustomRendererInfo[] infos, CharacterBody body)
        {
            // SurvivorBase calls this with a null body for the lobby display, whose CharacterModel
            // then has no body.
            CharacterModel characterModel = Need<CharacterModel>(model);
            characterModel.body = body;
            ChildLocator children = model.GetComponent<ChildLocator>();
            List<CharacterModel.RendererInfo> list = new List<CharacterModel.RendererInfo>();
            // A null infos array gives an empty renderer list.
            foreach (CustomRendererInfo info in infos ?? new CustomRendererInfo[0])
            {
                Transform child = children ? children.FindChild(info.childName) : null;
                Renderer renderer = child ? child.GetComponent<Renderer>() : null;
                // A missing ChildLocator, child or renderer is logged and that entry is skipped,
                // so the result can hold fewer entries than infos.
                if (!renderer)
                {
                    Log.Error("no renderer " + info.childName + " on " + model.name);
                    continue;
                }
                if (info.material) renderer.sharedMaterial = info.material;
                // With no material given, the renderer keeps its existing shared material, and
                // that material is recorded as the default.
                list.Add(new CharacterModel.RendererInfo { renderer = renderer, defaultMaterial = info.material ? info.material : renderer.sharedMaterial });
            }
            characterModel.baseRendererInfos = list.ToArray();
            return characterModel;
        }

        public static void SetupHitBoxGroup(GameObject modelPrefab, string groupName, params Transform[] hitBoxTransforms)
        {
            List<HitBox> boxes = new List<HitBox>();
            foreach (Transform t in hitBoxTransforms)
            {
                t.gameObject.layer = LayerIndex.projectile.intVal;
                boxes.Add(Need<HitBox>(t.gameObject));
            }
            // This uses AddComponent rather than Need, so each call adds a separate named group to
            // the same model.
            HitBoxGroup group = modelPrefab.AddComponent<HitBoxGroup>();
            group.groupName = groupName;
            group.hitBoxes = boxes.ToArray();
        }

        public static void ClearEntityStateMachines(GameObject bodyPrefab)
        {
            // DestroyImmediate removes the machines at once; Destroy would wait until the frame
            // ends, and later GetComponents calls would still find them.
            foreach (EntityStateMachine machine in bodyPrefab.GetComponents<EntityStateMachine>()) UnityEngine.Object.DestroyImmediate(machine);
            // Call this before adding machines: the arrays that listed the old machines are reset
            // to empty, and the Add methods below append to them.
            Need<NetworkStateMachine>(bodyPrefab).stateMachines = new EntityStateMachine[0];
            Need<CharacterDeathBehavior>(bodyPrefab).idleStateMachine = new EntityStateMachine[0];
            Need<SetStateOnHurt>(bodyPrefab).idleStateMachine = new EntityStateMachine[0];
        }

        // The machine that dies and is stunned: the body's own.
        public static EntityStateMachine AddMainEntityStateMachine(GameObject bodyPrefab, string machineName, Type mainStateType, Type initialStateType)
        {
            // This becomes both the death and the stun target; a second call moves both roles to
            // the newer machine, while the older one stays networked.
            EntityStateMachine machine = AddMachine(bodyPrefab, machineName, mainStateType, initialStateType);
            Need<CharacterDeathBehavior>(bodyPrefab).deathStateMachine = machine;
            Need<SetStateOnHurt>(bodyPrefab).targetStateMachine = machine;
            return machine;
        }

        // A machine idle in EntityStates.Idle, put back to idle on death and stun.
        public static EntityStateMachine AddEntityStateMachine(GameObject bodyPrefab, string machineName)
        {
            // Appending keeps any machines added earlier in both idle lists.
            EntityStateMachine machine = AddMachine(bodyPrefab, machineName, typeof(Idle), typeof(Idle));
            CharacterDeathBehavior death = Need<CharacterDeathBehavior>(bodyPrefab);
            death.idleStateMachine = Append(death.idleStateMachine, machine);
            SetStateOnHurt hurt = Need<SetStateOnHurt>(bodyPrefab);
            hurt.idleStateMachine = Append(hurt.idleStateMachine, machine);
            return machine;
        }

        private static EntityStateMachine AddMachine(GameObject bodyPrefab, string machineName, Type mainStateType, Type initialStateType)
        {
            EntityStateMachine machine = bodyPrefab.AddComponent<EntityStateMachine>();
            NetworkStateMachine network = Need<NetworkStateMachine>(bodyPrefab);
            // Every machine, main or not, is listed in NetworkStateMachine so that its states are
            // networked.
            network.stateMachines = Append(network.stateMachines, machine);
            machine.customName = machineName;
            machine.mainStateType = new SerializableEntityStateType(mainStateType);
            machine.initialStateType = new SerializableEntityStateType(initialStateType);
            return machine;
        }

        private static EntityStateMachine[] Append(EntityStateMachine[] machines, EntityStateMachine machine)
        {
            // Copies the machines into a new array one longer; a null source counts as empty.
            List<EntityStateMachine> list = new List<EntityStateMachine>(machines ?? new EntityStateMachine[0]) { machine };
            return list.ToArray();
        }

        // A monster master driving the body: a BaseAI with no skill drivers yet.
        public static GameObject CreateBlankMasterPrefab(GameObject bodyPrefab, string masterName)
        {
            GameObject template = new GameObject(masterName);
            GameObject master = PrefabAPI.InstantiateClone(template, masterName, true);
            UnityEngine.Object.Destroy(template);
            // The master spawns this body, and the master is registered in Content the same way as
            // the body.
            Need<CharacterMaster>(master).bodyPrefab = bodyPrefab;
            Need<BaseAI>(master);
            Content.masters.Add(master);
            return master;
        }
    }

    public static class Materials
    {
        private static readonly Dictionary<string, Material> loaded = new Dictionary<string, Material>();
        private static Shader hopoo;

        /// <summary>
        /// The shader is loaded synchronously on first use and cached; a failed load stays null and
        /// is tried again on the next read.
        /// </summary>
        private static Shader Hopoo => hopoo ? hopoo : hopoo = Addressables.LoadAssetAsync<Shader>("RoR2/Base/Shaders/HGStandard.shader").WaitForCompletion();

        // Kept per name, so every read gives the same material; Standard-shader ones become Hopoo.
        public static Material LoadMaterial(AssetBundle bundle, string materialName)
        {
            // The cache is keyed by name only, so a second bundle asking for a material with the
            // same name gets the first one.
            if (loaded.TryGetValue(materialName, out Material material)) return material;
            material = bundle.LoadAsset<Material>(materialName);
            if (!material)
            {
                Log.ErrorAssetBundle(materialName, bundle.name);
                // Failures are not cached, so a later call tries the bundle again.
                return null;
            }
            if (material.shader && material.shader.name == "Standard") ConvertDefaultShaderToHopoo(material);
            return loaded[materialName] = material;
        }

        // Whatever its shader, the material takes the game's Hopoo shader, keeping its normal and
        // emission maps; the same material is returned.
        public static Material ConvertDefaultShaderToHopoo(Material material)
        {
            if (!material) return material;
            // The maps are read before the shader changes, then written under the Hopoo property
            // names _NormalTex, _EmTex and _EmColor.
            Texture normal = material.HasProperty("_BumpMap") ? material.GetTexture("_BumpMap") : null;
            Texture emission = material.HasProperty("_EmissionMap") ? material.GetTexture("_EmissionMap") : null;
            // Black when the source has no emission colour, so _EmColor is set on every call.
            Color emissionColor = material.HasProperty("_EmissionColor") ? material.GetColor("_EmissionColor") : Color.black;
            // If the shader did not load, the material keeps its old shader but still gets the new
            // properties.
            if (Hopoo) material.shader = Hopoo;
            if (normal) material.SetTexture("_NormalTex", normal);
            if (emission) material.SetTexture("_EmTex", emission);
            material.SetColor("_EmColor", emissionColor);
            return material;
        }

        public static Material SetEmission(Material material, float emission, Color emissionColor)
        {
            // Turns emission on and sets its strength and colour on the same material, which is
            // returned for chaining.
            material.EnableKeyword("EMISSION");
            material.SetFloat("_EmPower", emission);
            material.SetColor("_EmColor", emissionColor);
            return material;
        }
    }

    public static class Asset
    {
        // The bundle beside the plug-in's dll.
        public static AssetBundle LoadAssetBundle(string bundleName)
        {
            // Returns null after logging the full path when the file is missing or cannot be
            // loaded.
            string path = Path.Combine(Path.GetDirectoryName(typeof(Asset).Assembly.Location), bundleName);
            AssetBundle bundle = AssetBundle.LoadFromFile(path);
            if (!bundle) Log.Error("failed to load the asset bundle " + path);
            return bundle;
        }

        /// <summary>
        /// The address is built from the name, so "Standard" gives
        /// RoR2/Base/UI/StandardCrosshair.prefab; the load blocks until it is done.
        /// </summary>
        public static GameObject LoadCrosshair(string crosshairName) =>
            Addressables.LoadAssetAsync<GameObject>("RoR2/Base/UI/" + crosshairName + "Crosshair.prefab").WaitForCompletion();

        // A bundle prefab made a spawnable effect, with its sound; null (logged) when missing.
        public static GameObject LoadEffect(AssetBundle bundle, string resourceName, string soundName, bool parentToTransform)
        {
            GameObject prefab = bundle.LoadAsset<GameObject>(resourceName);
            if (!prefab)
            {
                Log.ErrorAssetBundle(resourceName, bundle.name);
                return null;
            }
            EffectComponent effect = Prefabs.Need<EffectComponent>(prefab);
            // The effect spawns at the referenced transform without scaling and optionally follows
            // it; the bundle prefab itself is changed and returned.
            effect.applyScale = false;
            effect.parentToReferencedTransform = parentToTransform;
            effect.positionAtReferencedTransform = true;
            effect.soundName = soundName;
            // Every effect loaded this way lives for twelve seconds.
            return RegisterEffect(prefab, 12f);
        }

        // A built prefab made a spawnable, unpooled effect living lifetime seconds.
        public static GameObject RegisterEffect(GameObject prefab, float lifetime)
        {
            Prefabs.Need<EffectComponent>(prefab);
            // Pooling is off, so each spawn is its own instance, removed by the timer.
            Prefabs.Need<VFXAttributes>(prefab).DoNotPool = true;
            Prefabs.Need<DestroyOnTimer>(prefab).duration = lifetime;
            // The EffectDef in Content is what makes the prefab spawnable once the pack loads.
            Content.effects.Add(new EffectDef(prefab));
            return prefab;
        }
    }

    public static class Ragdoll
    {
        // The model's bone colliders (those that are not hurt boxes) fall as its ragdoll on death.
        public static void Setup(GameObject model)
        {
            List<Transform> bones = new List<Transform>();
            foreach (Collider collider in model.GetComponentsInChildren<Collider>(true))
            {
                // Only the collider's own object is checked for a HurtBox; a collider below a hurt
                // box object still becomes a bone.
                if (collider.GetComponent<HurtBox>()) continue;
                // Bones move to the ragdoll layer, and the RagdollController receives the
                // transforms of all remaining colliders in hierarchy order.
                collider.gameObject.layer = LayerIndex.ragdoll.intVal;
                bones.Add(collider.transform);
            }
            Prefabs.Need<RagdollController>(model).bones = bones.ToArray();
        }
    }
}
