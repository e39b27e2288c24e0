// Stand-in for the game's CharacterModel: keeps its renderer infos and settings.
using UnityEngine;

namespace RoR2
{
    public partial class CharacterModel : MonoBehaviour
    {
        public CharacterBody body;
        public RendererInfo[] baseRendererInfos = new RendererInfo[0];
        public VisibilityLevel visibility;

        public void Start()
        {
            if (!body) body = GetComponentInParent<CharacterBody>();
        }

        public partial struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
        }
    }
}
