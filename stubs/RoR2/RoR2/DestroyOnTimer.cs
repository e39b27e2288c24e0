// Stand-in for the game's DestroyOnTimer: destroys its GameObject once it has lived `duration` seconds.
using UnityEngine;

namespace RoR2
{
    public partial class DestroyOnTimer : MonoBehaviour
    {
        public float duration, age;
        public bool resetAgeOnDisable;

        void FixedUpdate()
        {
            age += Time.fixedDeltaTime;
            if (age >= duration) Destroy(gameObject);
        }

        void OnDisable() { if (resetAgeOnDisable) age = 0f; }
    }
}
