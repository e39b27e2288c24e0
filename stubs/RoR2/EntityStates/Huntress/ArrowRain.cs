// Stand-in for the game's Huntress ArrowRain: only its area indicator prefab (null unless the host sets one).
using UnityEngine;

namespace EntityStates.Huntress
{
    public partial class ArrowRain : BaseState
    {
        public static GameObject areaIndicatorPrefab;
    }
}
