// Stand-in for the game's EffectData: where and how an effect shows, handed to the spawned effect.
using UnityEngine;

namespace RoR2
{
    public partial class EffectData
    {
        public Vector3 origin, start;
        public Quaternion rotation = Quaternion.identity;
        public float scale = 1f, genericFloat;
        public uint genericUInt;
        public bool genericBool;
        public GameObject rootObject { get; set; }

        public GameObject ResolveNetworkedObjectReference() => rootObject;
        public EffectData Clone() => (EffectData)MemberwiseClone();
    }
}
