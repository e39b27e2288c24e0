// Stand-in for the game's CharacterCameraParamsData: blendable camera values.
using HG.BlendableTypes;
using UnityEngine;

namespace RoR2
{
    public partial struct CharacterCameraParamsData
    {
        public BlendableFloat minPitch, maxPitch, wallCushion, pivotVerticalOffset, fov;
        public BlendableVector3 idealLocalCameraPos;

        static BlendableFloat B(BlendableFloat a, BlendableFloat b) => b.alpha > 0f ? new BlendableFloat { value = Mathf.Lerp(a.value, b.value, b.alpha), alpha = 1f } : a;

        public static CharacterCameraParamsData Blend(CharacterCameraParamsData a, CharacterCameraParamsData b)
        {
            a.minPitch = B(a.minPitch, b.minPitch);
            a.maxPitch = B(a.maxPitch, b.maxPitch);
            a.wallCushion = B(a.wallCushion, b.wallCushion);
            a.pivotVerticalOffset = B(a.pivotVerticalOffset, b.pivotVerticalOffset);
            a.fov = B(a.fov, b.fov);
            if (b.idealLocalCameraPos.alpha > 0f)
                a.idealLocalCameraPos = new BlendableVector3 { value = Vector3.Lerp(a.idealLocalCameraPos.value, b.idealLocalCameraPos.value, b.idealLocalCameraPos.alpha), alpha = 1f };
            return a;
        }
    }
}
