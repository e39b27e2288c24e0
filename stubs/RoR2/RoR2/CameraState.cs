// Stand-in for the game's CameraState: kept values only.
using UnityEngine;

namespace RoR2
{
    public partial struct CameraState
    {
        public Vector3 position;
        public Quaternion rotation;
        public float fov;
    }
}
