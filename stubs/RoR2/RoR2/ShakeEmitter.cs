// Stand-in for the game's ShakeEmitter: removes itself when its duration has run out.
using UnityEngine;

namespace RoR2
{
    public partial class ShakeEmitter : MonoBehaviour
    {
        public float duration, age;

        /// <summary>
        /// Drops wave, radius and decay, which the game's emitter shakes cameras with.
        /// </summary>
        public static ShakeEmitter CreateSimpleShakeEmitter(Vector3 position, Wave wave, float duration, float radius, bool amplitudeTimeDecay)
        {
            var go = new GameObject("ShakeEmitter");
            go.transform.position = position;
            var s = go.AddComponent<ShakeEmitter>();
            s.duration = duration;
            return s;
        }

        void Update()
        {
            age += Time.deltaTime;
            if (age >= duration) Destroy(gameObject);
        }
    }
}
