// Stand-in for the game's GameEndingDef: how a run ended, and whether that counts as a win.
using UnityEngine;

namespace RoR2
{
    public partial class GameEndingDef : ScriptableObject
    {
        public bool isWin;
    }
}
