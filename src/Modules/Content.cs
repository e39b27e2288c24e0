/*
 * Collects every definition the mod creates in static lists and hands them to the game's content
 * system. The CreateAndAdd helpers build a ScriptableObject, fill its fields, append it to its
 * list and return it. ContentPacks registers itself as a provider, and when the game generates
 * packs it copies each list into the pack. Anything must be added before that generation runs,
 * since the pack receives array copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RoR2;
using RoR2.ContentManagement;
using RoR2.Skills;
using UnityEngine;

namespace MadaraMod.Modules
{
    // A networked sound event made by the mod; its index is set when the game's catalog loads.
    public class NetworkSounds : NetworkSoundEventDef { }

    // Everything the mod makes is kept here until the content pack hands it to the game.
    public static class Content
    {
        /// <summary>
        /// Filled by Prefabs: body prefabs from CreateBodyPrefab and masters from
        /// CreateBlankMasterPrefab.
        /// </summary>
        internal static readonly List<GameObject> bodies = new List<GameObject>(), masters = new List<GameObject>();
        internal static readonly List<SurvivorDef> survivors = new List<SurvivorDef>();
        internal static readonly List<SkillDef> skillDefs = new List<SkillDef>();
        internal static readonly List<SkillFamily> skillFamilies = new List<SkillFamily>();
        internal static readonly List<BuffDef> buffs = new List<BuffDef>();
        /// <summary>
        /// Only AddEntityState checks for duplicates; the other lists accept the same object twice.
        /// </summary>
        internal static readonly List<Type> states = new List<Type>();
        internal static readonly List<EffectDef> effects = new List<EffectDef>();
        internal static readonly List<NetworkSoundEventDef> sounds = new List<NetworkSoundEventDef>();
        internal static readonly List<UnlockableDef> unlockables = new List<UnlockableDef>();

        /// <summary>
        /// Returned so callers can keep the reference; the game sees the buff only once the pack is
        /// generated.
        /// </summary>
        public static BuffDef CreateAndAddBuff(string buffName, Sprite buffIcon, Color buffColor, bool canStack, bool isDebuff)
        {
            BuffDef buff = ScriptableObject.CreateInstance<BuffDef>();
            buff.name = buffName;
            buff.iconSprite = buffIcon;
            buff.buffColor = buffColor;
            buff.canStack = canStack;
            buff.isDebuff = isDebuff;
            buffs.Add(buff);
            return buff;
        }

        public static void AddEntityState(Type entityState)
        {
            // Contains is a linear scan, and it keeps each state type in the pack once however
            // many skills register it.
            if (!states.Contains(entityState)) states.Add(entityState);
        }

        // The identifier must equal the reward named by the achievement's [RegisterAchievement].
        public static UnlockableDef CreateAndAddUnlockbleDef(string identifier, string nameToken, Sprite achievementIcon)
        {
            UnlockableDef unlockable = ScriptableObject.CreateInstance<UnlockableDef>();
            unlockable.cachedName = identifier;
            unlockable.nameToken = nameToken;
            unlockable.achievementIcon = achievementIcon;
            unlockables.Add(unlockable);
            return unlockable;
        }

        public static NetworkSounds CreateAndAddNetworkSounds(string eventName)
        {
            NetworkSounds sound = ScriptableObject.CreateInstance<NetworkSounds>();
            sound.name = eventName;
            sound.eventName = eventName;
            sounds.Add(sound);
            return sound;
        }
    }

    // Hands the game everything in Content when it collects its content packs.
    public class ContentPacks : IContentPackProvider
    {
        public string identifier => MadaraPlugin.GUID;

        /// <summary>
        /// Must run before the game collects providers; each time the event fires, the handler
        /// passes this instance to the callback.
        /// </summary>
        public void Initialize() => ContentManager.collectContentPackProviders += add => add(this);

        /// <summary>
        /// Nothing is loaded here; progress is reported complete at once.
        /// </summary>
        public IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args)
        {
            args.ReportProgress(1f);
            yield break;
        }

        public IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args)
        {
            // ToArray snapshots each list, so entries added after this call never reach the game.
            ContentPack pack = args.output;
            pack.identifier = identifier;
            pack.bodyPrefabs.Add(Content.bodies.ToArray());
            pack.masterPrefabs.Add(Content.masters.ToArray());
            pack.survivorDefs.Add(Content.survivors.ToArray());
            pack.skillDefs.Add(Content.skillDefs.ToArray());
            pack.skillFamilies.Add(Content.skillFamilies.ToArray());
            pack.buffDefs.Add(Content.buffs.ToArray());
            pack.entityStateTypes.Add(Content.states.ToArray());
            pack.effectDefs.Add(Content.effects.ToArray());
            pack.networkSoundEventDefs.Add(Content.sounds.ToArray());
            pack.unlockableDefs.Add(Content.unlockables.ToArray());
            args.ReportProgress(1f);
            yield break;
        }

        /// <summary>
        /// No finalization work; progress is reported complete at once.
        /// </summary>
        public IEnumerator FinalizeAsync(FinalizeAsyncArgs args)
        {
            args.ReportProgress(1f);
            yield break;
        }
    }
}
