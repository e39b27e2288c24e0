// Stand-in for the game's ShakeEmitter: keeps the shake's values and removes itself when it has run out.
using UnityEngine;

namespace RoR2
{
    public partial class ShakeEmitter : MonoBehaviour
    {
        public Wave wave;
        public float duration, radius, age;
        public bool amplitudeTimeDecay, scaleShakeRadiusWithLocalScale, shakeOnStart = true;

        public static ShakeEmitter CreateSimpleShakeEmitter(Vector3 position, Wave wave, float duration, float radius, bool amplitudeTimeDecay)
        {
            var go = new GameObject("ShakeEmitter");
            go.transform.position = position;
            var s = go.AddComponent<ShakeEmitter>();
            s.wave = wave; s.duration = duration; s.radius = radius; s.amplitudeTimeDecay = amplitudeTimeDecay;
            return s;
        }

        void Update()
        {
            age += Time.deltaTime;
            if (age >= duration) Destroy(gameObject);
        }
    }
}
