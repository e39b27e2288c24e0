// Stand-in for the game's CharacterCameraParams: kept values only.
using UnityEngine;

namespace RoR2
{
    public partial class CharacterCameraParams : ScriptableObject
    {
        public CharacterCameraParamsData data;
    }
}
