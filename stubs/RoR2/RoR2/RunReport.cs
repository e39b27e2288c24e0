// Stand-in for the game's RunReport and RuleBook: the ending and difficulty of a finished run.
namespace RoR2
{
    public partial class RuleBook
    {
        public DifficultyIndex difficulty = DifficultyIndex.Normal;
    }

    public partial class RunReport
    {
        public GameEndingDef gameEnding;

        public static RunReport Generate(Run run, GameEndingDef gameEnding)
            => new RunReport { gameEnding = gameEnding };
    }
}
