using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // No particles here -- the eyes burn.
    //
    // This swaps the eye's material: the skin's own for a Rinnegan copy of it,
    // and back. The copy is made from the skin's material, so it keeps the
    // skin's shader and settings and only takes the Rinnegan texture.
    public class RinneganEyes : MonoBehaviour
    {
        private CharacterModel model;
        /// <summary>
        /// The eye renderer's slot in baseRendererInfos. It stays -1 until found, and the search is
        /// tried again on each call.
        /// </summary>
        private int index = -1;
        private Material own;
        private Material rinnegan;

        private void Awake() => model = GetComponent<CharacterModel>();

        public void Show(bool on)
        {
            if (!model || !MadaraAssets.rinneganTexture) return;

            if (index < 0)
            {
                for (int i = 0; i < model.baseRendererInfos.Length; i++)
                {
                    Renderer r = model.baseRendererInfos[i].renderer;
                    if (r && r.name == "MadaraEye") { index = i; break; }
                }
                if (index < 0) return;
            }

            // RendererInfo is a struct, so the change only takes effect when written back below.
            CharacterModel.RendererInfo info = model.baseRendererInfos[index];
            if (on)
            {
                Material skin = info.defaultMaterial;
                // The skin already being the copy means the eye is swapped. Returning here keeps
                // own from being overwritten with the copy.
                if (!skin || skin == rinnegan) return;
                own = skin;
                if (!rinnegan)
                {
                    // Made once from the first skin seen and reused after that. It is destroyed
                    // with this component.
                    rinnegan = new Material(skin) { name = "matMadaraEyeRinnegan" };
                    rinnegan.mainTexture = MadaraAssets.rinneganTexture;
                }
                info.defaultMaterial = rinnegan;
            }
            else
            {
                // Restores only while the copy is shown, so a material set by something else is
                // left alone.
                if (!own || info.defaultMaterial != rinnegan) return;
                info.defaultMaterial = own;
            }
            model.baseRendererInfos[index] = info;
        }

        private void OnDestroy()
        {
            if (rinnegan) Destroy(rinnegan);
        }
    }
}
