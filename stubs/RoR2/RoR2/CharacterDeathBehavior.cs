// Stand-in for the game's CharacterDeathBehavior: puts the death state on the body's machine when it dies.
using EntityStates;
using UnityEngine;

namespace RoR2
{
    public partial class CharacterDeathBehavior : MonoBehaviour
    {
        public EntityStateMachine deathStateMachine;
        public SerializableEntityStateType deathState = new SerializableEntityStateType(typeof(GenericCharacterDeath));
        public EntityStateMachine[] idleStateMachine = new EntityStateMachine[0];
        bool dead;

        public void Awake() { GlobalEventManager.onCharacterDeathGlobal -= OnDeathGlobal; GlobalEventManager.onCharacterDeathGlobal += OnDeathGlobal; }
        public void OnDestroy() => GlobalEventManager.onCharacterDeathGlobal -= OnDeathGlobal;

        void OnDeathGlobal(DamageReport report)
        {
            if (this && report != null && report.victimBody && report.victimBody.gameObject == gameObject) OnDeath();
        }

        public void OnDeath()
        {
            if (dead) return;
            dead = true;
            EntityStateMachine machine = deathStateMachine ? deathStateMachine : EntityStateMachine.FindByCustomName(gameObject, "Body");
            if (machine)
                machine.SetNextState(deathState.Instantiate() ?? new GenericCharacterDeath());
            if (idleStateMachine != null)
                foreach (var m in idleStateMachine)
                    if (m) m.SetNextState(new Idle());
            var body = GetComponent<CharacterBody>();
            if (body && body.master) body.master.OnBodyDeath(body);
        }
    }
}
