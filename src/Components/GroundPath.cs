using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // the ground under a point, and a stride that follows it
    public static class GroundPath
    {
        // searched above the given point itself so the ray also answers from inside a rising slope's own surface
        public static float GroundY(Vector3 point)
        {
            // The ray covers 4 above the point down to 6 below it. With no hit, the point's own
            // height is kept.
            if (Physics.Raycast(point + Vector3.up * 4f, Vector3.down, out RaycastHit hit, 10f,
                    LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
            {
                return hit.point.y;
            }
            return point.y;
        }

        // each stride advances along the direction and then eases toward the ground,
        // by at most one and a half strides (never less than 0.1)
        public static Vector3 Step(Vector3 position, Vector3 direction, float distance)
        {
            Vector3 next = position + direction * distance;
            float ground = GroundY(next);
            // A stride of 0.4 may move at most 0.6 vertically. Small strides may still move 0.1.
            next.y = Mathf.MoveTowards(next.y, ground, Mathf.Max(0.1f, distance * 1.5f));
            return next;
        }
    }
}
