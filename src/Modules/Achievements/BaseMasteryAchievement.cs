/*
 * Listens for client game-over events only while the required body is in play, and stops when that
 * requirement breaks. On game over it grants the achievement only if the report's ending is a win
 * or the obliteration ending and the selected difficulty's scaling value reaches the required
 * coefficient. A missing report, ending or difficulty def grants nothing.
 */
using RoR2;
using RoR2.Achievements;

namespace MadaraMod.Modules.Achievements
{
    // Granted when the required body ends a run won (or obliterated) at a difficulty whose
    // coefficient is at least the required one (3 is Monsoon).
    public abstract class BaseMasteryAchievement : BaseAchievement
    {
        public abstract string RequiredCharacterBody { get; }
        public abstract float RequiredDifficultyCoefficient { get; }

        public override BodyIndex LookUpRequiredBodyIndex() => BodyCatalog.FindBodyIndex(RequiredCharacterBody);

        public override void OnBodyRequirementMet()
        {
            base.OnBodyRequirementMet();
            Run.onClientGameOverGlobal += OnClientGameOver;
        }

        public override void OnBodyRequirementBroken()
        {
            Run.onClientGameOverGlobal -= OnClientGameOver;
            base.OnBodyRequirementBroken();
        }

        private void OnClientGameOver(Run run, RunReport report)
        {
            GameEndingDef ending = report != null ? report.gameEnding : null;
            if (!ending || !(ending.isWin || ending == RoR2Content.GameEndings.ObliterationEnding)) return;
            DifficultyDef difficulty = DifficultyCatalog.GetDifficultyDef(run.selectedDifficulty);
            if (difficulty != null && difficulty.scalingValue >= RequiredDifficultyCoefficient) Grant();
        }
    }
}
