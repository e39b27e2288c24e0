using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    /// <summary>
    /// Grows an effect from a fraction of its authored size to the full size,
    /// easing out so the growth is quick at first and settles at the end.
    /// </summary>
    public class ScaleIn : MonoBehaviour
    {
        public float duration = 0.2f;

        /// <summary>What the scale starts from, as a fraction of the prefab's own.</summary>
        public float startScale = 0.35f;

        /// <summary>When the growth starts, so one puff wave can be staggered.</summary>
        public float delay;

        private Vector3 fullScale;
        private float age;

        private void Awake()
        {
            // The full size is taken in Awake, before any Apply shrinks it.
            fullScale = transform.localScale;
        }

        private void OnEnable()
        {
            age = 0f;
            Apply();
        }

        private void Update()
        {
            // Once delay plus duration has passed, the scale is left at full size and no longer
            // written.
            if (age >= duration + delay)
            {
                return;
            }

            age += Time.deltaTime;
            Apply();
        }

        private void Apply()
        {
            // During the delay t is negative and clamps to 0, so the effect holds at its start
            // size.
            var t = Mathf.Clamp01((age - delay) / duration);

            // Ease-out: t 0.5 gives 0.75, which with startScale 0.35 is 0.84 of full size.
            var eased = 1f - (1f - t) * (1f - t);

            transform.localScale = fullScale * Mathf.Lerp(startScale, 1f, eased);
        }
    }
}
