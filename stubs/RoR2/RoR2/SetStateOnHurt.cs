// Stand-in for the game's SetStateOnHurt: a stun or freeze puts the target machine in a plain idle state (idle machines too) until it runs out.
using EntityStates;
using UnityEngine;

namespace RoR2
{
    public partial class SetStateOnHurt : MonoBehaviour
    {
        public bool canBeStunned = true, canBeFrozen = true;
        public EntityStateMachine targetStateMachine;
        public EntityStateMachine[] idleStateMachine = new EntityStateMachine[0];
        public float stunTimer, frozenTimer;
        EntityState held;

        public virtual void SetStun(float duration)
        {
            if (!canBeStunned || !Hold(InterruptPriority.Stun)) return;
            stunTimer = Mathf.Max(stunTimer, duration);
        }

        public virtual void SetFrozen(float duration)
        {
            if (!canBeFrozen || !Hold(InterruptPriority.Frozen)) return;
            frozenTimer = Mathf.Max(frozenTimer, duration);
        }

        bool Hold(InterruptPriority priority)
        {
            if (!targetStateMachine) return true;
            if (held != null && targetStateMachine.state == held) return true;
            var idle = new Idle();
            if (!targetStateMachine.SetInterruptState(idle, priority)) return false;
            held = idle;
            foreach (var m in idleStateMachine) if (m) m.SetInterruptState(new Idle(), priority);
            return true;
        }

        void FixedUpdate()
        {
            if (stunTimer <= 0f && frozenTimer <= 0f) return;
            stunTimer = Mathf.Max(0f, stunTimer - Time.fixedDeltaTime);
            frozenTimer = Mathf.Max(0f, frozenTimer - Time.fixedDeltaTime);
            if (stunTimer > 0f || frozenTimer > 0f) return;
            var hc = GetComponent<HealthComponent>();
            if (held != null && targetStateMachine && targetStateMachine.state == held && hc && hc.alive) targetStateMachine.SetNextStateToMain();
            held = null;
        }
    }
}
