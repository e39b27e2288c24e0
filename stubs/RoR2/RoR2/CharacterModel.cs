// Stand-in for the game's CharacterModel: keeps its renderer infos and settings.
using UnityEngine;
using UnityEngine.Rendering;

namespace RoR2
{
    public partial class CharacterModel : MonoBehaviour
    {
        public CharacterBody body;
        public RendererInfo[] baseRendererInfos = new RendererInfo[0];
        public LightInfo[] baseLightInfos = new LightInfo[0];
        public Object itemDisplayRuleSet;
        public bool autoPopulateLightInfos = true;
        public SkinnedMeshRenderer mainSkinnedMeshRenderer;
        public int invisibilityCount;
        public bool isGhost, isDoppelganger;
        public VisibilityLevel visibility;

        public void Start()
        {
            if (!body) body = GetComponentInParent<CharacterBody>();
        }

        public partial struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays, hideOnDeath, ignoresMaterialOverrides;
        }

        public partial struct LightInfo
        {
            public Light light;
            public Color defaultColor;
        }
    }
}
