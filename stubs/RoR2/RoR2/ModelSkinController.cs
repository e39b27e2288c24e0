// Stand-in for the game's ModelSkinController: a model's skins, the body's skin applied at start.
using UnityEngine;

namespace RoR2
{
    public partial class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins = new SkinDef[0];
        public int currentSkinIndex = -1;
        public CharacterModel characterModel;

        void Awake() => characterModel = GetComponent<CharacterModel>();

        void Start()
        {
            if (currentSkinIndex >= 0) return;
            var body = characterModel ? characterModel.body : null;
            ApplySkin(body ? (int)body.skinIndex : 0);
        }

        public virtual void ApplySkin(int skinIndex)
        {
            if (skins == null || skinIndex < 0 || skinIndex >= skins.Length || !skins[skinIndex]) return;
            currentSkinIndex = skinIndex;
            skins[skinIndex].Apply(gameObject);
        }
    }
}
