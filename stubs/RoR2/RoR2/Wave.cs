// Stand-in for the game's Wave: a sine wave's amplitude, frequency and offset.
using UnityEngine;

namespace RoR2
{
    public partial struct Wave
    {
        public float amplitude, frequency, cycleOffset;
        public float Evaluate(float t) => Mathf.Sin(2f * Mathf.PI * (frequency * t + cycleOffset)) * amplitude;
    }
}
