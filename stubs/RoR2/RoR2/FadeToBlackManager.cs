// Stand-in for the game's FadeToBlackManager: the screen fade's alpha and the count of fades running (values the host sets).
using UnityEngine;

namespace RoR2
{
    public partial class FadeToBlackManager : MonoBehaviour
    {
        public static float alpha;
        public static int fadeCount { get; set; }
    }
}
