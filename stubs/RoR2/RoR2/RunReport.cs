// Stand-in for the game's RunReport and RuleBook: the ending and difficulty of a finished run.
namespace RoR2
{
    public partial class RuleBook
    {
        public DifficultyIndex difficulty = DifficultyIndex.Normal;
        public DifficultyIndex FindDifficulty() => difficulty;
    }

    public partial class RunReport
    {
        public GameEndingDef gameEnding;
        public RuleBook ruleBook;
        public float runStopwatchValue;
        public int stageClearCount;

        public static RunReport Generate(Run run, GameEndingDef gameEnding)
            => new RunReport { gameEnding = gameEnding, ruleBook = run.ruleBook, runStopwatchValue = run.GetRunStopwatch(), stageClearCount = run.stageClearCount };
    }
}
