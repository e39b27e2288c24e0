/*
 * Dims a Light linearly from the intensity it had at Awake down to zero, and starts again from
 * full each time the object is enabled; AddTo puts one on every light of a prefab.
 */
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    /// <summary>
    /// Fades an attached Light from its authored intensity to nothing over
    /// <see cref="duration"/>.
    /// </summary>
    public class LightFade : MonoBehaviour
    {
        public float duration = 0.3f;

        private Light lightSource;
        private float intensity;
        private float age;

        private void Awake()
        {
            lightSource = GetComponent<Light>();
            intensity = lightSource ? lightSource.intensity : 0f;
        }

        private void OnEnable()
        {
            age = 0f;
            if (lightSource) lightSource.intensity = intensity;
        }

        private void Update()
        {
            age += Time.deltaTime;
            if (lightSource)
            {
                // With duration 0.3, at age 0.15 the light is at half intensity, and from 0.3 on
                // the clamp holds it at zero instead of going negative.
                lightSource.intensity = intensity * Mathf.Clamp01(1f - age / duration);
            }
        }

        /// <summary>
        /// Every light in <paramref name="prefab"/> gets the fade.
        /// </summary>
        public static void AddTo(GameObject prefab, float duration)
        {
            if (!prefab)
            {
                return;
            }

            // The true flag includes inactive children, so lights switched off in the prefab get a
            // fade too.
            foreach (var light in prefab.GetComponentsInChildren<Light>(true))
            {
                light.gameObject.AddComponent<LightFade>().duration = duration;
            }
        }
    }
}
