// Stand-in for the game's False Son SkyJumpDeathState: raises falseSonDeathEvent when entered.
using System;

namespace EntityStates.FalseSonBoss
{
    public partial class SkyJumpDeathState : BaseState
    {
        public static event Action falseSonDeathEvent;

        // Host side: the boss's defeat without a boss.
        public static void RaiseDeathEvent() => falseSonDeathEvent?.Invoke();

        public override void OnEnter()
        {
            base.OnEnter();
            RaiseDeathEvent();
        }

        public override InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Death;
    }
}
