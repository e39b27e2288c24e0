// Stand-in for the game's LayerIndex: named physics layers (world 11, hurt boxes 22, …) and their masks.
using UnityEngine;

namespace RoR2
{
    public partial struct LayerIndex
    {
        public int intVal;
        public LayerIndex(int i) { intVal = i; }
        public LayerMask mask => 1 << intVal;

        public static readonly LayerIndex playerBody = new LayerIndex(8), world = new LayerIndex(11), projectile = new LayerIndex(14),
            ragdoll = new LayerIndex(19), entityPrecise = new LayerIndex(22);
    }
}
