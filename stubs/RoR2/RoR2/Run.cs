// Stand-in for the game's Run: the run in progress (difficulty); host side StartRun and EndRun(win).
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public partial class Run : NetworkBehaviour
    {
        public static Run instance { get; set; }
        public static event Action<Run> onRunDestroyGlobal;
        public static event Action<Run, RunReport> onClientGameOverGlobal;

        public RuleBook ruleBook = new RuleBook();
        float coefficient = 1f;
        public bool isGameOverServer;
        bool torndown;

        public DifficultyIndex selectedDifficulty { get => ruleBook.difficulty; set => ruleBook.difficulty = value; }
        // Stand-in: setting the coefficient also picks the difficulty whose scaling it matches (3 = Monsoon).
        public float difficultyCoefficient
        {
            get => coefficient;
            set { coefficient = value; selectedDifficulty = value >= 3f ? DifficultyIndex.Hard : value >= 2f ? DifficultyIndex.Normal : DifficultyIndex.Easy; }
        }

        // Host side: a fresh run (the old one ends without a game over).
        public static Run StartRun(float difficultyCoefficient = 1f)
        {
            RoR2Application.Ensure();
            if (instance) instance.Teardown();
            var run = new GameObject("Run").AddComponent<Run>();
            run.difficultyCoefficient = difficultyCoefficient;
            return run;
        }

        public void EndRun(bool win) => BeginGameOver(win ? RoR2Content.GameEndings.MainEnding : RoR2Content.GameEndings.StandardLoss);

        public void BeginGameOver(GameEndingDef gameEndingDef)
        {
            if (isGameOverServer) return;
            isGameOverServer = true;
            AchievementManager.UpdateBodyRequirements();
            onClientGameOverGlobal?.Invoke(this, RunReport.Generate(this, gameEndingDef));
            // Unlike the game, where the run stays in place after a game over, this stub destroys
            // the run object right after raising onClientGameOverGlobal.
            Teardown();
        }

        void Teardown(bool destroy = true)
        {
            if (torndown) return;
            torndown = true;
            if (instance == this) instance = null;
            onRunDestroyGlobal?.Invoke(this);
            if (destroy) Destroy(gameObject);
        }

        void Awake() => instance = this;
        void OnDestroy() => Teardown(false);
    }
}
