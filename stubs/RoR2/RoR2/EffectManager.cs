// Stand-in for the game's EffectManager: instantiates effect prefabs with their EffectData (host hook onEffectSpawned).
using System;
using UnityEngine;

namespace RoR2
{
    public static partial class EffectManager
    {
        public static event Action<GameObject, EffectData> onEffectSpawned;

        /// <summary>
        /// transmit is ignored: the effect spawns locally only, where the game also networks it.
        /// </summary>
        public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit)
        {
            if (!effectPrefab || effectData == null) return;
            var data = effectData.Clone();
            var go = UnityEngine.Object.Instantiate(effectPrefab, data.origin, data.rotation);
            var ec = go.GetComponent<EffectComponent>();
            if (ec) ec.effectData = data;
            onEffectSpawned?.Invoke(go, data);
        }

        public static void SpawnEffect(EffectIndex effectIndex, EffectData effectData, bool transmit)
        {
            var def = EffectCatalog.GetEffectDef(effectIndex);
            if (def != null) SpawnEffect(def.prefab, effectData, transmit);
        }

        public static void SimpleImpactEffect(GameObject effectPrefab, Vector3 hitPos, Vector3 normal, bool transmit)
            => SpawnEffect(effectPrefab, new EffectData { origin = hitPos, rotation = Util.QuaternionSafeLookRotation(normal) }, transmit);

        public static void SimpleSoundEffect(NetworkSoundEventIndex soundEventIndex, Vector3 soundPosition, bool transmit)
        {
            var name = NetworkSoundEventCatalog.GetEventNameFromNetworkIndex(soundEventIndex);
            // soundPosition is unused; the game plays the event at that point.
            if (!string.IsNullOrEmpty(name)) AkSoundEngine.PostEvent(name, null);
        }
    }
}
