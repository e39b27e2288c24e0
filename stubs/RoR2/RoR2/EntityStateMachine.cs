// Stand-in for the game's EntityStateMachine: one state at a time, with next, interrupt and main states.
using System;
using EntityStates;
using UnityEngine;

namespace RoR2
{
    public partial class EntityStateMachine : MonoBehaviour
    {
        public string customName;
        public SerializableEntityStateType initialStateType, mainStateType;
        public EntityState state { get; private set; }
        public EntityState nextState { get; private set; }

        // Host side: every state entered, on any machine.
        public static event Action<EntityStateMachine, EntityState> onStateEntered;

        public void Awake()
        {
            // state stays null until Start, whereas the game's machine begins in an Uninitialized
            // placeholder state.
            state = null;
            nextState = null;
        }

        public void Start()
        {
            if (state != null) return;
            EntityState first = initialStateType.Instantiate() ?? mainStateType.Instantiate();
            if (first != null) SetState(first);
        }

        public void FixedUpdate()
        {
            if (nextState != null) SetState(nextState);
            if (state == null) return;
            // The machine advances the ages itself here and in Update; in the game the base
            // EntityState FixedUpdate and Update do it.
            state.fixedAge += Time.fixedDeltaTime;
            state.FixedUpdate();
        }

        public void Update()
        {
            if (state == null) return;
            state.age += Time.deltaTime;
            state.Update();
        }

        public void OnDestroy()
        {
            if (state == null) return;
            state.OnExit();
            state = null;
        }

        public void SetState(EntityState newState)
        {
            if (newState == null) return;
            nextState = null;
            newState.outer = this;
            state?.OnExit();
            state = newState;
            newState.OnEnter();
            onStateEntered?.Invoke(this, newState);
        }

        public void SetNextState(EntityState newNextState)
        {
            if (newNextState == null) return;
            newNextState.outer = this;
            nextState = newNextState;
        }

        public bool CanInterruptState(InterruptPriority interruptPriority)
        {
            EntityState current = nextState ?? state;
            return current == null || current.GetMinimumInterruptPriority() <= interruptPriority;
        }

        public bool SetInterruptState(EntityState newNextState, InterruptPriority interruptPriority)
        {
            if (!CanInterruptState(interruptPriority)) return false;
            SetNextState(newNextState);
            return true;
        }

        public void SetNextStateToMain() => SetNextState(mainStateType.Instantiate());

        public bool HasPendingState() => nextState != null;

        public bool IsInMainState() => state != null && mainStateType.stateType != null && state.GetType() == mainStateType.stateType;

        public static EntityStateMachine FindByCustomName(GameObject gameObject, string customName)
        {
            if (!gameObject) return null;
            foreach (var machine in gameObject.GetComponents<EntityStateMachine>())
                if (string.CompareOrdinal(machine.customName, customName) == 0) return machine;
            return null;
        }
    }
}
