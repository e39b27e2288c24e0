using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Bonds
{
    // The mark an ally wears in Madara's Susanoo: his ribcage, stood at the
    // ally's feet, turned the ally's way, scaled to the ally's height and
    // faded in and out with the armor buff.
    public class SusanooArmorLook : MonoBehaviour
    {
        private const float ribsHeight = 1.75f;     // his ribcage, in world units
        private const float fade = 0.25f;
        // the _Intensity the ribcage's materials show at full
        private const float intensity = 0.3f;

        private CharacterBody body;
        private GameObject ribs;
        private Material[] materials;
        private float shown;
        private bool leaving;

        private void Start()
        {
            body = GetComponent<CharacterBody>();
            ribs = Object.Instantiate(MadaraAssets.susanooRibsPrefab);
            materials = SusanooPieces.OwnMaterials(ribs);
            Place();
            // Starts hidden and fades in.
            Fade(0f);
        }

        private void Place()
        {
            if (!body || !ribs) return;
            // The body's height is taken as twice its core-to-foot distance, at least 0.5. For
            // example, a core 0.9 above the feet gives 1.8, scale 1.8 / 1.75 ≈ 1.03, clamped to
            // 0.6–3.
            float height = Mathf.Max(0.5f, (body.corePosition.y - body.footPosition.y) * 2f);
            ribs.transform.position = body.footPosition;

            // level with the ground, turned to face his way
            Vector3 ahead = body.characterDirection ? body.characterDirection.forward : transform.forward;
            // Flattened so the ribcage stays upright.
            ahead.y = 0f;
            ribs.transform.rotation = Quaternion.LookRotation(ahead.sqrMagnitude > 0.01f ? ahead.normalized : Vector3.forward);
            ribs.transform.localScale = Vector3.one * Mathf.Clamp(height / ribsHeight, 0.6f, 3f);
        }

        private void Fade(float alpha)
        {
            if (materials == null) return;
            foreach (Material mat in materials)
                if (mat && mat.HasProperty("_Intensity")) mat.SetFloat("_Intensity", alpha * intensity);
            // Hidden outright once nearly faded.
            if (ribs) ribs.SetActive(alpha > 0.01f);
        }

        private void LateUpdate()
        {
            bool wanted = body && body.healthComponent && body.healthComponent.alive
                && MadaraGift.armorBuff && body.HasBuff(MadaraGift.armorBuff);
            // A full fade in or out takes 0.25 s.
            shown = Mathf.MoveTowards(shown, wanted ? 1f : 0f, Time.deltaTime / fade);
            Place();
            Fade(shown);
            // Removed only once fully faded out. OnDestroy then takes the ribs, and Looks adds a
            // fresh look if the buff returns.
            if (!wanted && shown <= 0f)
            {
                Destroy(this);
            }
        }

        private void OnDestroy()
        {
            if (ribs) Destroy(ribs);
        }
    }
}
