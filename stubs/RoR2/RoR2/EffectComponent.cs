// Stand-in for the game's EffectComponent: the EffectData a spawned effect was given, its sound and its parenting.
using UnityEngine;

namespace RoR2
{
    public partial class EffectComponent : MonoBehaviour
    {
        public EffectData effectData;
        public bool positionAtReferencedTransform, parentToReferencedTransform, applyScale, disregardZScale;
        public string soundName;

        void Start()
        {
            if (effectData != null)
            {
                // The root itself is used; the game resolves a ChildLocator child of it when the
                // data names one.
                var root = effectData.ResolveNetworkedObjectReference();
                if (root && positionAtReferencedTransform) transform.SetPositionAndRotation(root.transform.position, root.transform.rotation);
                if (root && parentToReferencedTransform) transform.SetParent(root.transform, true);
                if (applyScale) { float s = effectData.scale; transform.localScale = new Vector3(s, s, disregardZScale ? transform.localScale.z : s); }
            }
            if (!string.IsNullOrEmpty(soundName)) Util.PlaySound(soundName, gameObject);
        }
    }
}
