// Stand-in for the game's Util: sounds (posted by name, host hook onSoundPosted), rolls, rotations, raycasts and lookups.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public static partial class Util
    {
        public static event Action<string, GameObject> onSoundPosted;
        internal static void SoundPosted(string name, GameObject go) => onSoundPosted?.Invoke(name, go);

        public static uint PlaySound(string soundString, GameObject gameObject) => string.IsNullOrEmpty(soundString) ? 0u : AkSoundEngine.PostEvent(soundString, gameObject);
        public static uint PlayAttackSpeedSound(string soundString, GameObject gameObject, float attackSpeedStat) => PlaySound(soundString, gameObject);

        public static Quaternion QuaternionSafeLookRotation(Vector3 forward) => forward.sqrMagnitude > Mathf.Epsilon ? Quaternion.LookRotation(forward) : Quaternion.identity;
        public static Quaternion QuaternionSafeLookRotation(Vector3 forward, Vector3 upwards) => forward.sqrMagnitude > Mathf.Epsilon && upwards.sqrMagnitude > Mathf.Epsilon ? Quaternion.LookRotation(forward, upwards) : Quaternion.identity;

        public static GameObject FindNetworkObject(NetworkInstanceId id) => NetworkServer.FindLocalObject(id);

        public static bool CharacterRaycast(GameObject bodyObject, Ray ray, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var hits = Physics.RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
            Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
            foreach (var hit in hits)
            {
                var hc = HealthOf(hit.collider.GetComponent<HurtBox>());
                if ((hc && !hc.alive) || (bodyObject && ((hc && hc.gameObject == bodyObject) || hit.collider.transform.IsChildOf(bodyObject.transform)))) continue;
                hitInfo = hit;
                return true;
            }
            hitInfo = default;
            return false;
        }

        internal static HealthComponent HealthOf(HurtBox hb) => !hb ? null : hb.healthComponent ? hb.healthComponent : hb.GetComponentInParent<HealthComponent>();

        internal static HurtBox[] HurtBoxesOf(CharacterBody body)
        {
            var boxes = body.GetComponentsInChildren<HurtBox>();
            var model = body.modelLocator ? body.modelLocator.modelTransform : null;
            if (boxes.Length == 0 && model) boxes = model.GetComponentsInChildren<HurtBox>();
            foreach (var hb in boxes) if (!hb.healthComponent) hb.healthComponent = body.healthComponent;
            return boxes;
        }

        internal static IEnumerable<CharacterBody> BodiesWithoutHurtBoxes()
        {
            var list = new List<CharacterBody>();
            if (CharacterBody.readOnlyInstancesList != null)
                foreach (var b in CharacterBody.readOnlyInstancesList)
                    if (b && b.healthComponent && HurtBoxesOf(b).Length == 0) list.Add(b);
            return list;
        }
    }
}
