// Stand-in for the game's EffectData: where and how an effect shows, handed to the spawned effect.
using UnityEngine;

namespace RoR2
{
    public partial class EffectData
    {
        public Vector3 origin, start;
        public Quaternion rotation = Quaternion.identity;
        public float scale = 1f, genericFloat;
        public Color color = Color.white;
        public uint genericUInt;
        public bool genericBool;
        public int modelChildIndex = -1;
        public GameObject rootObject { get; set; }
        public HurtBox hurtBox;

        public void SetNetworkedObjectReference(GameObject networkedObject) => rootObject = networkedObject;
        public GameObject ResolveNetworkedObjectReference() => rootObject;
        public void SetHurtBoxReference(HurtBox hurtBox) { this.hurtBox = hurtBox; rootObject = hurtBox ? hurtBox.gameObject : null; }
        public void SetHurtBoxReference(GameObject gameObject) => SetHurtBoxReference(gameObject ? gameObject.GetComponent<HurtBox>() : null);
        public GameObject ResolveHurtBoxReference() => hurtBox ? hurtBox.gameObject : rootObject;
        public EffectData Clone() => (EffectData)MemberwiseClone();
        public void Reset() { origin = start = Vector3.zero; rotation = Quaternion.identity; scale = 1f; genericFloat = 0f; genericUInt = 0; genericBool = false; rootObject = null; hurtBox = null; modelChildIndex = -1; }
    }
}
