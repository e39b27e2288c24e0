// Stand-in for the game's ContentManager: collects the content pack providers and, host side (LoadAll), loads them into the catalogs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RoR2.Achievements;

namespace RoR2.ContentManagement
{
    public static partial class ContentManager
    {
        public delegate void AddContentPackProviderDelegate(IContentPackProvider contentPackProvider);
        public delegate void CollectContentPackProvidersDelegate(AddContentPackProviderDelegate addContentPackProvider);
        public static event CollectContentPackProvidersDelegate collectContentPackProviders;
        public static readonly List<ContentPack> allLoadedContentPacks = new List<ContentPack>();

        public static void LoadAll()
        {
            var providers = new List<IContentPackProvider>();
            collectContentPackProviders?.Invoke(p => { if (p != null) providers.Add(p); });
            // Each routine runs to its end within this one call, nested enumerators included,
            // whereas the game steps these routines across frames.
            foreach (var p in providers) Drain(p.LoadStaticContentAsync(new LoadStaticContentAsyncArgs()));
            allLoadedContentPacks.Clear();
            // The base game's pack is built directly here, while in the game RoR2Content is itself
            // a provider loaded like the others.
            allLoadedContentPacks.Add(RoR2Content.CreateContentPack());
            foreach (var p in providers)
            {
                var args = new GetContentPackAsyncArgs();
                Drain(p.GenerateContentPackAsync(args));
                if (args.output.identifier == null) args.output.identifier = p.identifier;
                allLoadedContentPacks.Add(args.output);
            }
            foreach (var p in providers) Drain(p.FinalizeAsync(new FinalizeAsyncArgs()));

            T[] All<T>(Func<ContentPack, NamedAssetCollection<T>> f) => allLoadedContentPacks.SelectMany(c => f(c)).ToArray();
            BodyCatalog.SetBodyPrefabs(All(c => c.bodyPrefabs));
            MasterCatalog.SetMasterPrefabs(All(c => c.masterPrefabs));
            ProjectileCatalog.SetProjectilePrefabs(All(c => c.projectilePrefabs));
            BuffCatalog.SetBuffDefs(All(c => c.buffDefs));
            SkillCatalog.SetSkillDefs(All(c => c.skillDefs));
            SkillCatalog.SetSkillFamilies(All(c => c.skillFamilies));
            EntityStateCatalog.SetStateTypes(All(c => c.entityStateTypes));
            EffectCatalog.SetEffectDefs(All(c => c.effectDefs));
            NetworkSoundEventCatalog.SetNetworkSoundEventDefs(All(c => c.networkSoundEventDefs));
            UnlockableCatalog.SetUnlockableDefs(All(c => c.unlockableDefs));
            SurvivorCatalog.SetSurvivorDefs(All(c => c.survivorDefs));
            AchievementManager.CollectAchievementDefs();
            RoR2Application.RaiseLoad();
        }

        static void Drain(IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            if (routine != null) stack.Push(routine);
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext()) stack.Pop();
                else if (top.Current is IEnumerator inner) stack.Push(inner);
            }
        }
    }
}
