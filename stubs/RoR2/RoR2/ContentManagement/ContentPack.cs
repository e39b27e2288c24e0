// Stand-in for the game's ContentPack: the assets one provider adds to the game.
using System;
using RoR2.Skills;
using UnityEngine;

namespace RoR2.ContentManagement
{
    public partial class ContentPack
    {
        static string N(UnityEngine.Object o) => o ? o.name : null;
        /// <summary>
        /// Only some of the game's asset collections exist here; items, equipment, scenes and many
        /// other kinds have none.
        /// </summary>
        public string identifier;
        public NamedAssetCollection<GameObject> bodyPrefabs = new NamedAssetCollection<GameObject>(N), masterPrefabs = new NamedAssetCollection<GameObject>(N),
            projectilePrefabs = new NamedAssetCollection<GameObject>(N);
        public NamedAssetCollection<SkillDef> skillDefs = new NamedAssetCollection<SkillDef>(N);
        public NamedAssetCollection<SkillFamily> skillFamilies = new NamedAssetCollection<SkillFamily>(N);
        public NamedAssetCollection<BuffDef> buffDefs = new NamedAssetCollection<BuffDef>(N);
        public NamedAssetCollection<SurvivorDef> survivorDefs = new NamedAssetCollection<SurvivorDef>(N);
        public NamedAssetCollection<UnlockableDef> unlockableDefs = new NamedAssetCollection<UnlockableDef>(N);
        public NamedAssetCollection<NetworkSoundEventDef> networkSoundEventDefs = new NamedAssetCollection<NetworkSoundEventDef>(N);
        public NamedAssetCollection<GameEndingDef> gameEndingDefs = new NamedAssetCollection<GameEndingDef>(N);
        public NamedAssetCollection<EffectDef> effectDefs = new NamedAssetCollection<EffectDef>(d => d.prefabName);
        public NamedAssetCollection<Type> entityStateTypes = new NamedAssetCollection<Type>(t => t.FullName);
    }
}
