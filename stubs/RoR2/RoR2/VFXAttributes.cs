// Stand-in for the game's VFXAttributes: effect priority and pooling flags, kept as values.
using UnityEngine;

namespace RoR2
{
    public partial class VFXAttributes : MonoBehaviour
    {
        public enum VFXPriority { Low, Medium, Always }
        public enum VFXIntensity { Low, Medium, High }
        public VFXPriority vfxPriority;
        public VFXIntensity vfxIntensity;
        public bool DoNotPool, DoNotCullPool;
        public Light[] optionalLights;
        public ParticleSystem[] secondaryParticleSystem;
    }
}
