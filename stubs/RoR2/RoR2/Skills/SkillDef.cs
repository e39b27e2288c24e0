// Stand-in for the game's SkillDef: a skill's data, readiness, execution and per-step upkeep.
using EntityStates;
using UnityEngine;

namespace RoR2.Skills
{
    public partial class SkillDef : ScriptableObject
    {
        public string skillName, skillNameToken, skillDescriptionToken;
        public string[] keywordTokens = new string[0];
        public Sprite icon;
        public string activationStateMachineName = "Weapon";
        public SerializableEntityStateType activationState;
        public InterruptPriority interruptPriority = InterruptPriority.Any;
        public float baseRechargeInterval = 1f;
        public int baseMaxStock = 1, rechargeStock = 1, requiredStock = 1, stockToConsume = 1;
        public bool resetCooldownTimerOnUse, fullRestockOnAssign = true, dontAllowPastMaxStocks, beginSkillCooldownOnSkillEnd,
            isCooldownBlockedUntilManuallyReset, cancelSprintingOnActivation = true, forceSprintDuringState, canceledFromSprinting,
            isCombatSkill = true, mustKeyPress;

        public class BaseSkillInstanceData { }

        public virtual BaseSkillInstanceData OnAssigned(GenericSkill skillSlot) => null;
        public virtual void OnUnassigned(GenericSkill skillSlot) { }
        public virtual Sprite GetCurrentIcon(GenericSkill skillSlot) => icon;
        public virtual int GetMaxStock(GenericSkill skillSlot) => baseMaxStock;
        public virtual float GetRechargeInterval(GenericSkill skillSlot) => baseRechargeInterval;
        public virtual int GetRechargeStock(GenericSkill skillSlot) => rechargeStock;
        public virtual int GetRequiredStock(GenericSkill skillSlot) => requiredStock;
        public virtual int GetStockToConsume(GenericSkill skillSlot) => stockToConsume;

        public virtual bool HasRequiredStockAndDelay(GenericSkill skillSlot) => skillSlot.stock >= GetRequiredStock(skillSlot);
        public virtual bool IsReady(GenericSkill skillSlot) => HasRequiredStockAndDelay(skillSlot);

        public virtual bool CanExecute(GenericSkill skillSlot)
        {
            var machine = skillSlot.stateMachine;
            return IsReady(skillSlot) && machine && !machine.HasPendingState() && machine.CanInterruptState(interruptPriority);
        }

        public virtual EntityState InstantiateNextState(GenericSkill skillSlot)
        {
            EntityState state = activationState.Instantiate();
            if (state is ISkillState skillState) skillState.activatorSkillSlot = skillSlot;
            return state;
        }

        public virtual void OnExecute(GenericSkill skillSlot)
        {
            skillSlot.stateMachine.SetInterruptState(InstantiateNextState(skillSlot), interruptPriority);
            var body = skillSlot.characterBody;
            if (cancelSprintingOnActivation && body) body.isSprinting = false;
            skillSlot.stock -= GetStockToConsume(skillSlot);
            if (resetCooldownTimerOnUse) skillSlot.rechargeStopwatch = 0f;
            if (body) body.OnSkillActivated(skillSlot);
        }

        public bool IsAlreadyInState(GenericSkill skillSlot)
        {
            var state = skillSlot.stateMachine ? skillSlot.stateMachine.state : null;
            return state != null && state.GetType() == activationState.stateType;
        }

        public virtual void OnFixedUpdate(GenericSkill skillSlot, float deltaTime)
        {
            skillSlot.RunRecharge(deltaTime);
            var body = skillSlot.characterBody;
            if (!body || !IsAlreadyInState(skillSlot)) return;
            if (canceledFromSprinting && body.isSprinting) skillSlot.stateMachine.SetNextStateToMain();
            else if (forceSprintDuringState) body.isSprinting = true;
        }
    }
}
