using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    /// <summary>
    /// A short sine over the spot, decaying, so a hit reads as the world
    /// answering rather than the prefab changing. It owns rotation only while it
    /// runs and leaves it as it found it.
    /// </summary>
    public class Quiver : MonoBehaviour
    {
        public float strength = 1f;

        /// <summary>How long the shake runs before it hands rotation back.</summary>
        private const float length = 0.6f;

        private Quaternion rest;
        private float age;

        private void Start()
        {
            // The rotation at the first frame is what is handed back at the end.
            rest = transform.rotation;
        }

        private void Update()
        {
            age += Time.deltaTime;

            var envelope = 1f - Mathf.Clamp01(age / length);
            // The peak is 4 degrees times strength, squared-decayed. At 0.3 s the envelope is 0.5,
            // so the peak is 1 degree. 55 is in radians per second.
            var shake = Mathf.Sin(age * 55f) * 4f * strength * envelope * envelope;

            transform.rotation = Quaternion.AngleAxis(shake, transform.right) * rest;

            // At 0.6 s the rotation is restored exactly. Only this component is removed, not the
            // object.
            if (envelope <= 0f)
            {
                transform.rotation = rest;
                Destroy(this);
            }
        }
    }
}
