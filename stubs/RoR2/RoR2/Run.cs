// Stand-in for the game's Run: the run in progress (time, difficulty, stages); host side StartRun and EndRun(win).
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public partial class Run : NetworkBehaviour
    {
        public static Run instance { get; set; }
        public static event Action<Run> onRunStartGlobal, onRunDestroyGlobal;
        public static event Action<Run, RunReport> onClientGameOverGlobal;
        public static event Action<Run, GameEndingDef> onServerGameOver;

        public RuleBook ruleBook = new RuleBook();
        float coefficient = 1f;
        public int stageClearCount, participatingPlayerCount = 1;
        public float fixedTime, time;
        public bool isGameOverServer;
        bool torndown;

        public DifficultyIndex selectedDifficulty { get => ruleBook.difficulty; set => ruleBook.difficulty = value; }
        // Stand-in: setting the coefficient also picks the difficulty whose scaling it matches (3 = Monsoon).
        public float difficultyCoefficient
        {
            get => coefficient;
            set { coefficient = value; selectedDifficulty = value >= 3f ? DifficultyIndex.Hard : value >= 2f ? DifficultyIndex.Normal : DifficultyIndex.Easy; }
        }
        public float compensatedDifficultyCoefficient => difficultyCoefficient;
        public float GetRunStopwatch() => fixedTime;

        // Host side: a fresh run (the old one ends without a game over).
        public static Run StartRun(float difficultyCoefficient = 1f)
        {
            RoR2Application.Ensure();
            if (instance) instance.Teardown();
            var run = new GameObject("Run").AddComponent<Run>();
            run.difficultyCoefficient = difficultyCoefficient;
            onRunStartGlobal?.Invoke(run);
            return run;
        }

        public void EndRun(bool win) => BeginGameOver(win ? RoR2Content.GameEndings.MainEnding : RoR2Content.GameEndings.StandardLoss);

        public void BeginGameOver(GameEndingDef gameEndingDef)
        {
            if (isGameOverServer) return;
            isGameOverServer = true;
            AchievementManager.UpdateBodyRequirements();
            onServerGameOver?.Invoke(this, gameEndingDef);
            onClientGameOverGlobal?.Invoke(this, RunReport.Generate(this, gameEndingDef));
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
        void FixedUpdate() => fixedTime += Time.fixedDeltaTime;
        void Update() => time += Time.deltaTime;
        void OnDestroy() => Teardown(false);
    }
}
