// Stand-in for the game's PauseManager: never paused unless the host says so.
using UnityEngine;

namespace RoR2
{
    public partial class PauseManager : MonoBehaviour
    {
        public static bool isPaused;
        public static bool PauseScreenIsOpen() => isPaused;
    }
}
