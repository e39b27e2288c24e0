using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    /// <summary>
    /// Fades every renderer under this object to nothing over
    /// <see cref="duration"/> and removes the object.
    /// </summary>
    public class Dissolve : MonoBehaviour
    {
        public float duration = 0.8f;

        private Renderer[] renderers;
        /// <summary>
        /// A property block sets the fade per renderer without altering the shared material.
        /// </summary>
        private MaterialPropertyBlock block;
        private float age;

        /// <summary>The shader's fade amount.</summary>
        private static readonly int fadeProperty = Shader.PropertyToID("_Fade");

        private void Start()
        {
            // Collected once: a burst does not change while it is running.
            renderers = GetComponentsInChildren<Renderer>();
            block = new MaterialPropertyBlock();
        }

        private void Update()
        {
            age += Time.deltaTime;

            // With duration 0.8 at age 0.2, the fade is 0.75.
            var remaining = 1f - Mathf.Clamp01(age / duration);

            foreach (var renderer in renderers)
            {
                // Renderers destroyed while the burst runs are skipped.
                if (!renderer)
                {
                    continue;
                }

                // Reading the block first keeps any other values already set on the renderer.
                renderer.GetPropertyBlock(block);
                block.SetFloat(fadeProperty, remaining);
                renderer.SetPropertyBlock(block);
            }

            if (remaining <= 0f)
            {
                // The whole object goes, children included.
                Destroy(gameObject);
            }
        }
    }
}
