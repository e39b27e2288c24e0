// Stand-in for the game's LayerIndex: named physics layers (world 11, hurt boxes 22, …) and their masks.
using UnityEngine;

namespace RoR2
{
    public partial struct LayerIndex
    {
        public int intVal;
        public LayerIndex(int i) { intVal = i; }
        public LayerMask mask => 1 << intVal;
        public LayerMask collisionMask => world.mask | defaultLayer.mask;

        public static readonly LayerIndex defaultLayer = new LayerIndex(0), transparentFX = new LayerIndex(1), ignoreRaycast = new LayerIndex(2),
            water = new LayerIndex(4), ui = new LayerIndex(5), playerBody = new LayerIndex(8), enemyBody = new LayerIndex(9),
            fakeActor = new LayerIndex(10), world = new LayerIndex(11), collideWithCharacterHullOnly = new LayerIndex(12),
            projectile = new LayerIndex(14), noCollision = new LayerIndex(15), pickups = new LayerIndex(16), triggerZone = new LayerIndex(18),
            ragdoll = new LayerIndex(19), debris = new LayerIndex(20), entityPrecise = new LayerIndex(22);

        public static class CommonMasks
        {
            public static readonly LayerMask bullet = world.mask | entityPrecise.mask;
            public static readonly LayerMask characterBodiesOrDefault = playerBody.mask | enemyBody.mask | defaultLayer.mask;
        }
    }
}
