using RoR2;
using System.Collections.Generic;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // One of the form's own prefabs played where he is: parented to his model, scaled up,
    // its animation played at the given speed, its materials faded in and out, and gone
    // after its length. Playing the same prefab again while a copy is still going restarts
    // that copy instead of making another.
    public class SusanooPieces : MonoBehaviour
    {
        private const float fadeIn = 0.08f, fadeOut = 0.25f;

        // copies of the renderers' materials, faded by this one and destroyed with it
        private Material[] owned;
        /// <summary>
        /// age runs at speed, so length and the fades are in animation time: length 2 at speed 2
        /// lasts 1 s.
        /// </summary>
        private float length = 1f, speed = 1f, age;
        private GameObject source;
        private Animator animator;

        // a copy of the same prefab that isn't fading out yet
        private static SusanooPieces Live(Transform model, GameObject prefab)
        {
            foreach (SusanooPieces piece in model.GetComponentsInChildren<SusanooPieces>())
                if (piece.source == prefab && piece.age < piece.length - fadeOut / 2) return piece;
            return null;
        }

        private void Restart(string take, float newSpeed, float newLength)
        {
            // the floor keeps age moving, so a piece ends within ten times its length.
            speed = Mathf.Max(0.1f, newSpeed);
            length = newLength;
            // starting past the fade-in shows the restarted copy at full intensity at once.
            age = fadeIn;
            if (animator && !string.IsNullOrEmpty(take))
            {
                animator.speed = speed;
                animator.Play(take, 0, 0f);
                // applies the newly played state now rather than next frame.
                animator.Update(0f);
            }
            Apply(1f);
        }

        // every material of every renderer under the piece, as its own copy
        public static Material[] OwnMaterials(GameObject piece)
        {
            List<Material> copies = new List<Material>();
            foreach (Renderer renderer in piece.GetComponentsInChildren<Renderer>(true))
            {
                // reading materials gives each renderer its own copies, which OnDestroy destroys.
                copies.AddRange(renderer.materials);
            }
            return copies.ToArray();
        }

        // the copy of one of the form's own prefabs played on the body; null if there
        // wasn't a prefab or a body.
        public static GameObject Play(GameObject prefab, CharacterBody body, string take, float speed, float length)
        {
            if (!prefab || !body) return null;
            Transform model = body.modelLocator && body.modelLocator.modelTransform ? body.modelLocator.modelTransform : body.transform;
            SusanooPieces live = model ? Live(model, prefab) : null;
            if (live)
            {
                live.Restart(take, speed, length);
                return live.gameObject;
            }

            GameObject copy = Object.Instantiate(prefab, body.footPosition, model.rotation);
            copy.transform.localScale = prefab.transform.localScale * MadaraStaticValues.modelScale;
            // world position and scale are kept, so the 1.17 holds in world space under the model.
            copy.transform.SetParent(model, true);
            SusanooPieces piece = copy.AddComponent<SusanooPieces>();
            piece.source = prefab;
            piece.owned = OwnMaterials(copy);
            piece.speed = Mathf.Max(0.1f, speed);
            piece.length = length;
            Animator own = copy.GetComponent<Animator>();
            piece.animator = own;
            if (own && !string.IsNullOrEmpty(take))
            {
                own.speed = piece.speed;
                own.Play(take, 0, 0f);
                own.Update(0f);
            }
            // starts invisible and fades in.
            piece.Apply(0f);
            return copy;
        }

        private void Update()
        {
            age += Time.deltaTime * speed;
            // for length 1: rising over the first 0.08, full until 0.75, half at 0.875, 0 at 1.
            float intensity = age < fadeIn ? age / fadeIn : 1f - Mathf.Clamp01((age - (length - fadeOut)) / fadeOut);
            Apply(Mathf.Clamp01(intensity));
            if (age >= length) Destroy(gameObject);
        }

        private void Apply(float intensity)
        {
            if (owned == null) return;
            foreach (Material own in owned) if (own) own.SetFloat("_Intensity", intensity);
        }

        private void OnDestroy()
        {
            if (owned == null) return;
            foreach (Material own in owned) if (own) Destroy(own);
        }
    }
}
