/*
 * Builds a playable survivor from an asset bundle in a fixed order. Initialize publishes the
 * subclass as instance, loads the bundle named by assetBundleName, then calls InitializeCharacter.
 * That step loads the model prefab and has Prefabs turn it into a networked body with a
 * CharacterModel. It then applies the optional item displays, dresses the lobby display prefab
 * with the same renderer infos, and registers a SurvivorDef in Content. The settable properties
 * are filled during these steps and read afterwards, so they hold values only once Initialize has
 * run.
 */
using RoR2;
using UnityEngine;

namespace MadaraMod.Modules.Characters
{
    // A survivor: Initialize loads the bundle and builds the body, the model, the display and the
    // SurvivorDef; the subclass's InitializeCharacter goes on from there.
    public abstract class SurvivorBase<T> where T : SurvivorBase<T>
    {
        /// <summary>
        /// Set by Initialize and null until then; the cast also gives null if a subclass names a T
        /// other than its own type.
        /// </summary>
        public static T instance { get; private set; }

        public abstract string assetBundleName { get; }
        public abstract string bodyName { get; }
        public abstract string masterName { get; }
        public abstract string modelPrefabName { get; }
        public abstract string displayPrefabName { get; }
        public abstract string survivorTokenPrefix { get; }
        public abstract BodyInfo bodyInfo { get; }
        public virtual CustomRendererInfo[] customRendererInfos { get; }
        public abstract UnlockableDef characterUnlockableDef { get; }
        public virtual ItemDisplaysBase itemDisplays { get; }

        /// <summary>
        /// The subclass declares these six: Initialize writes assetBundle and InitializeCharacter
        /// writes the other five through the protected setters.
        /// </summary>
        public abstract AssetBundle assetBundle { get; protected set; }
        public abstract GameObject bodyPrefab { get; protected set; }
        public abstract CharacterBody prefabCharacterBody { get; protected set; }
        public abstract GameObject characterModelObject { get; protected set; }
        public abstract CharacterModel prefabCharacterModel { get; protected set; }
        public abstract GameObject displayPrefab { get; protected set; }

        public virtual void Initialize()
        {
            instance = this as T;
            // Must come before InitializeCharacter, which loads both the model and the display
            // prefab from this bundle.
            assetBundle = Asset.LoadAssetBundle(assetBundleName);
            InitializeCharacter();
        }

        public virtual void InitializeCharacter()
        {
            // Each getter is read once into a local, so the body and the display get the same
            // BodyInfo and renderer array even if a getter builds new objects per call.
            BodyInfo info = bodyInfo;
            CustomRendererInfo[] renderers = customRendererInfos;
            characterModelObject = assetBundle.LoadAsset<GameObject>(modelPrefabName);
            if (!characterModelObject) Log.ErrorAssetBundle(modelPrefabName, assetBundle.name);
            bodyPrefab = Prefabs.CreateBodyPrefab(characterModelObject, info);
            prefabCharacterBody = bodyPrefab.GetComponent<CharacterBody>();
            // The model, now parented under the body, gets a CharacterModel bound to the body's
            // CharacterBody; the display below gets one with no body.
            prefabCharacterModel = Prefabs.SetupCharacterModel(characterModelObject, renderers, prefabCharacterBody);
            // Without an itemDisplays override this getter is null and the step is skipped.
            itemDisplays?.SetItemDisplays(prefabCharacterModel);

            // The lobby mannequin wears the same renderers from its own ChildLocator.
            displayPrefab = assetBundle.LoadAsset<GameObject>(displayPrefabName);
            if (displayPrefab) Prefabs.SetupCharacterModel(displayPrefab, renderers, null);
            else Log.ErrorAssetBundle(displayPrefabName, assetBundle.name);

            SurvivorDef survivor = ScriptableObject.CreateInstance<SurvivorDef>();
            survivor.name = bodyName;
            survivor.cachedName = bodyName;
            survivor.bodyPrefab = bodyPrefab;
            survivor.displayPrefab = displayPrefab;
            survivor.primaryColor = info.bodyColor;
            // Each token is the prefix plus a fixed suffix, so a prefix of "X_" gives "X_NAME",
            // "X_DESCRIPTION", "X_OUTRO_FLAVOR" and "X_OUTRO_FAILURE"; the language strings must
            // use these keys.
            survivor.displayNameToken = survivorTokenPrefix + "NAME";
            survivor.descriptionToken = survivorTokenPrefix + "DESCRIPTION";
            survivor.outroFlavorToken = survivorTokenPrefix + "OUTRO_FLAVOR";
            survivor.mainEndingEscapeFailureFlavorToken = survivorTokenPrefix + "OUTRO_FAILURE";
            survivor.desiredSortPosition = info.sortPosition;
            survivor.unlockableDef = characterUnlockableDef;
            // Not yet seen by the game: ContentPacks hands this list over when the game collects
            // content packs.
            Content.survivors.Add(survivor);
        }

        /// <summary>
        /// The base Initialize and InitializeCharacter call none of these four.
        /// </summary>
        public abstract void InitializeEntityStateMachines();
        public abstract void InitializeSkills();
        public abstract void InitializeSkins();
        public abstract void InitializeCharacterMaster();
    }

    // The body's name, look and base stats; level stats follow the base ones.
    public class BodyInfo
    {
        public string bodyName;
        public string bodyNameToken;
        public string subtitleNameToken;
        public Texture characterPortrait;
        public Color bodyColor = Color.white;
        public float sortPosition = 100f;
        public GameObject crosshair;
        public GameObject podPrefab;
        /// <summary>
        /// Also sets growth: CreateBodyPrefab gives 30% of this per level, so 100 adds 30 health
        /// per level.
        /// </summary>
        public float maxHealth = 100f;
        public float healthRegen = 1f;
        public float armor;
        public float damage = 12f;
        public float attackSpeed = 1f;
        public float crit = 1f;
        public float moveSpeed = 7f;
        public float acceleration = 80f;
        public float jumpPower = 15f;
        public int jumpCount = 1;
        /// <summary>
        /// Handed to CharacterCameraParams as the ideal local camera position; the default sits ten
        /// units behind on the z axis.
        /// </summary>
        public Vector3 cameraPosition = new Vector3(0f, 0f, -10f);
        public float cameraPivotOffset = 1.37f;
    }

    // Item display rules for a model.
    public abstract class ItemDisplaysBase
    {
        public abstract void SetItemDisplays(CharacterModel model);
    }
}
