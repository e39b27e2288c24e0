/*
 * Dims effects that belong to a body no local player controls. Prefabs get the component through
 * AddTo; on Start each spawned instance asks ForOthers whether a local user's body owns it, and if
 * not, Soften fades particle start colours and trail and line colours, scales lights down, tints
 * transparent materials through property blocks and swaps opaque ones for cached copies of the
 * shared ghost material made by Ghost.
 */
using System.Collections.Generic;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    //an effect that belongs to a body no local player is playing is softened - its colours faded,
    //its lights dimmed and its opaque materials swapped for a ghost copy
    public class OthersDim : MonoBehaviour
    {
        /// <summary>
        /// name prefix used when the effect has no owner body: any local body whose name starts
        /// with it counts as the owner
        /// </summary>
        public const string bodyName = "QuaneniaMadaraBody";
        /// <summary>
        /// multiplier for alpha and intensity, so a faded colour keeps 36% of its alpha
        /// </summary>
        public const float fade = 0.36f;
        public const float lightLeft = 0.22f;

        /// <summary>
        /// template for ghost copies; while unset, Ghost returns null and opaque materials are left
        /// as they are
        /// </summary>
        public static Material ghost;

        /// <summary>
        /// one ghost per source material, shared by every effect; an entry whose copy was destroyed
        /// is made again
        /// </summary>
        private static readonly Dictionary<Material, Material> ghosts = new Dictionary<Material, Material>();

        //false when a local player is playing the owner
        public static bool ForOthers(CharacterBody owner)
        {
            foreach (var user in LocalUserManager.readOnlyLocalUsersList)
                if (user != null && user.cachedBody && user.cachedBody == owner) return false;
            return true;
        }

        private void Start()
        {
            // the GameObject overload is chosen here, which finds the owner through the effect
            // data's root object
            if (ForOthers(gameObject)) Soften(gameObject);
        }

        public static bool ForOthers(GameObject effect)
        {
            var ec = effect ? effect.GetComponent<EffectComponent>() : null;
            var root = ec && ec.effectData != null ? ec.effectData.rootObject : null;
            var owner = root ? root.GetComponent<CharacterBody>() : null;
            foreach (var user in LocalUserManager.readOnlyLocalUsersList)
            {
                var mine = user != null ? user.cachedBody : null;
                // with a known owner it must be that exact body; without one, any local body of
                // this survivor keeps the effect bright
                if (mine && (owner ? mine == owner : mine.name.StartsWith(bodyName)))
                    return false;
            }
            return true;
        }

        public static void Soften(GameObject effect)
        {
            foreach (var particles in effect.GetComponentsInChildren<ParticleSystem>(true))
            {
                var main = particles.main;
                var color = main.startColor;
                // only constant and two-constant start colours are faded; gradient modes pass
                // through unchanged
                switch (color.mode)
                {
                    case ParticleSystemGradientMode.Color: main.startColor = Faded(color.color); break;
                    case ParticleSystemGradientMode.TwoColors:
                        main.startColor = new ParticleSystem.MinMaxGradient(Faded(color.colorMin),
                            Faded(color.colorMax));
                        break;
                }
            }
            foreach (var light in effect.GetComponentsInChildren<Light>(true)) light.intensity *= lightLeft;
            foreach (var trail in effect.GetComponentsInChildren<TrailRenderer>(true))
            {
                trail.startColor = Faded(trail.startColor);
                trail.endColor = Faded(trail.endColor);
            }
            foreach (var line in effect.GetComponentsInChildren<LineRenderer>(true))
            {
                line.startColor = Faded(line.startColor);
                line.endColor = Faded(line.endColor);
            }
            var block = new MaterialPropertyBlock();
            foreach (var renderer in effect.GetComponentsInChildren<Renderer>(true))
            {
                // these were already faded through their own colours above
                if (renderer is ParticleSystemRenderer || renderer is TrailRenderer || renderer is LineRenderer)
                    continue;
                var shared = renderer.sharedMaterials;
                var swapped = false;
                for (var i = 0; i < shared.Length; i++)
                {
                    var material = shared[i];
                    if (!material) continue;
                    // a render queue below 3000 is treated as opaque and ghosted, the rest as
                    // transparent and tinted
                    if (material.renderQueue < 3000)
                    {
                        var ghosted = Ghost(material);
                        if (ghosted)
                        {
                            shared[i] = ghosted;
                            swapped = true;
                        }
                        continue;
                    }
                    // the block is read first so overrides already set on that slot survive
                    renderer.GetPropertyBlock(block, i);
                    if (material.HasProperty("_TintColor"))
                        block.SetColor("_TintColor", Faded(material.GetColor("_TintColor")));
                    if (material.HasProperty("_Color"))
                        block.SetColor("_Color", Faded(material.GetColor("_Color")));
                    if (material.HasProperty("_Intensity"))
                        block.SetFloat("_Intensity", material.GetFloat("_Intensity") * fade);
                    if (material.HasProperty("_Alpha"))
                        block.SetFloat("_Alpha", material.GetFloat("_Alpha") * fade);
                    renderer.SetPropertyBlock(block, i);
                }
                // sharedMaterials hands back a copy, so the swap only takes effect once the array
                // is written back, and shadows are turned off with it
                if (!swapped) continue;
                renderer.sharedMaterials = shared;
                renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }

        private static Color Faded(Color color)
        {
            color.a *= fade;
            return color;
        }

        //a copy of the ghost material for each opaque material, carrying its texture and colour
        internal static Material Ghost(Material solid)
        {
            if (!ghost) return null;
            if (ghosts.TryGetValue(solid, out var made) && made) return made;
            made = new Material(ghost) { name = solid.name + " (ghost)" };
            if (solid.HasProperty("_MainTex") && solid.mainTexture)
            {
                made.SetTexture("_MainTex", solid.mainTexture);
                made.SetTextureScale("_MainTex", solid.mainTextureScale);
                made.SetTextureOffset("_MainTex", solid.mainTextureOffset);
            }
            var color = solid.HasProperty("_Color") ? solid.color : Color.white;
            // alpha is forced to 1, e.g. a source colour of (1, 0.5, 0.5, 0.2) becomes (1, 0.5,
            // 0.5, 1)
            color.a = 1f;
            made.SetColor("_Color", color);
            // the cutoff is carried only from materials at queue 2400 or later that have one; all
            // others get 0
            made.SetFloat("_Cutoff",
                solid.HasProperty("_Cutoff") && solid.renderQueue >= 2400 ? solid.GetFloat("_Cutoff") : 0f);
            ghosts[solid] = made;
            return made;
        }

        public static void AddTo(params GameObject[] prefabs)
        {
            foreach (var prefab in prefabs)
                if (prefab && !prefab.GetComponent<OthersDim>()) prefab.AddComponent<OthersDim>();
        }
    }
}
