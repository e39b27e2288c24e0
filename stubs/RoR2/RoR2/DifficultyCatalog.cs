// Stand-in for the game's difficulties: DifficultyIndex, DifficultyDef (scaling value) and DifficultyCatalog.
using UnityEngine;

namespace RoR2
{
    public enum DifficultyIndex { Invalid = -1, Easy, Normal, Hard, Eclipse1, Eclipse2, Eclipse3, Eclipse4, Eclipse5, Eclipse6, Eclipse7, Eclipse8, Count }

    public partial class DifficultyDef
    {
        public float scalingValue;

        /// <summary>
        /// Only scalingValue is kept; the game's DifficultyDef also stores the tokens, icon path,
        /// colour, server tag and hard-mode flag.
        /// </summary>
        public DifficultyDef(float scalingValue, string nameToken, string iconPath, string descriptionToken, Color color, string serverTag, bool countsAsHardMode)
        {
            this.scalingValue = scalingValue;
        }
    }

    public static partial class DifficultyCatalog
    {
        static readonly DifficultyDef[] defs = Build();

        static DifficultyDef[] Build()
        {
            var d = new DifficultyDef[(int)DifficultyIndex.Count];
            d[0] = new DifficultyDef(1f, "DIFFICULTY_EASY_NAME", null, "DIFFICULTY_EASY_DESCRIPTION", Color.cyan, "dz", false);
            d[1] = new DifficultyDef(2f, "DIFFICULTY_NORMAL_NAME", null, "DIFFICULTY_NORMAL_DESCRIPTION", Color.yellow, "rs", false);
            d[2] = new DifficultyDef(3f, "DIFFICULTY_HARD_NAME", null, "DIFFICULTY_HARD_DESCRIPTION", Color.red, "mn", true);
            for (int i = 1; i <= 8; i++) d[2 + i] = new DifficultyDef(3f, "ECLIPSE_" + i + "_NAME", null, "ECLIPSE_" + i + "_DESCRIPTION", Color.magenta, "e" + i, true);
            return d;
        }

        public static DifficultyDef GetDifficultyDef(DifficultyIndex difficultyIndex) => difficultyIndex >= 0 && difficultyIndex < DifficultyIndex.Count ? defs[(int)difficultyIndex] : null;
    }
}
