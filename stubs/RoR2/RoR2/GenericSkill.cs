// Stand-in for the game's GenericSkill: a skill slot with stock, recharge, execution and prioritised overrides.
using System.Collections.Generic;
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    public partial class GenericSkill : MonoBehaviour
    {
        public string skillName;
        public SkillFamily _skillFamily;
        public bool hideInCharacterSelect;

        public SkillFamily skillFamily => _skillFamily;
        public SkillDef defaultSkillDef => _skillFamily ? _skillFamily.defaultSkillDef : null;
        public SkillDef baseSkill { get; private set; }
        public SkillDef skillDef { get; private set; }
        public SkillDef.BaseSkillInstanceData skillInstanceData { get; set; }
        public CharacterBody characterBody => GetComponent<CharacterBody>();
        public EntityStateMachine stateMachine => skillDef ? EntityStateMachine.FindByCustomName(gameObject, skillDef.activationStateMachineName) : null;

        public int stock { get; set; }
        public int maxStock { get; private set; } = 1;
        public float rechargeStopwatch { get; set; }
        public float cooldownScale = 1f, flatCooldownReduction, temporaryCooldownPenalty;
        public int bonusStockFromBody;

        public float baseRechargeInterval => skillDef ? skillDef.GetRechargeInterval(this) : 0f;
        public float finalRechargeInterval
            => Mathf.Min(baseRechargeInterval, Mathf.Max(0.5f, baseRechargeInterval * cooldownScale - flatCooldownReduction)) + temporaryCooldownPenalty;
        public float cooldownRemaining => stock >= maxStock ? 0f : Mathf.Max(0f, finalRechargeInterval - rechargeStopwatch);
        public int rechargeStock => skillDef ? skillDef.GetRechargeStock(this) : 1;
        public bool isCombatSkill => skillDef && skillDef.isCombatSkill;
        public bool mustKeyPress => skillDef && skillDef.mustKeyPress;
        public bool beginSkillCooldownOnSkillEnd => skillDef && skillDef.beginSkillCooldownOnSkillEnd;
        public Sprite icon => skillDef ? skillDef.GetCurrentIcon(this) : null;

        public enum SkillOverridePriority { Default, Loadout, Upgrade, Contextual, Replacement, Network }

        // One override request; its stock and recharge are kept while another skill holds the slot.
        public class SkillOverride
        {
            public object source;
            public SkillDef skillDef;
            public SkillOverridePriority priority;
            public bool saved;
            public int stock;
            public float rechargeStopwatch;
        }

        List<SkillOverride> skillOverrides = new List<SkillOverride>();
        SkillOverride current, baseState = new SkillOverride();

        public void Awake()
        {
            skillOverrides = new List<SkillOverride>();
            baseState = new SkillOverride();
            current = null;
            baseSkill = null;
            skillDef = null;
            skillInstanceData = null;
            EnsureAssigned();
        }

        public void Start() => EnsureAssigned();

        // A family set after Awake (as the mod's set-up code does) still gives the slot its default skill.
        void EnsureAssigned()
        {
            if (!baseSkill && defaultSkillDef) SetBaseSkill(defaultSkillDef);
        }

        public void FixedUpdate()
        {
            EnsureAssigned();
            if (skillDef) skillDef.OnFixedUpdate(this, Time.fixedDeltaTime);
        }

        public void SetBaseSkill(SkillDef newSkillDef)
        {
            baseSkill = newSkillDef;
            if (current == null) Assign(newSkillDef, baseState);
        }

        public void SetSkillOverride(object source, SkillDef skillDef, SkillOverridePriority priority)
        {
            if (FindOverride(source, skillDef, priority) != null) return;
            skillOverrides.Add(new SkillOverride { source = source, skillDef = skillDef, priority = priority });
            PickCurrentOverride();
        }

        public void UnsetSkillOverride(object source, SkillDef skillDef, SkillOverridePriority priority)
        {
            var o = FindOverride(source, skillDef, priority);
            if (o == null) return;
            skillOverrides.Remove(o);
            PickCurrentOverride();
        }

        SkillOverride FindOverride(object source, SkillDef def, SkillOverridePriority priority)
            => skillOverrides.Find(o => o.source == source && o.skillDef == def && o.priority == priority);

        void PickCurrentOverride()
        {
            SkillOverride best = null;
            foreach (var o in skillOverrides)
                if (best == null || o.priority > best.priority) best = o;
            if (best == current) return;
            Save(current ?? baseState);
            current = best;
            Assign(best != null ? best.skillDef : baseSkill, best ?? baseState);
        }

        void Save(SkillOverride holder)
        {
            holder.saved = true;
            holder.stock = stock;
            holder.rechargeStopwatch = rechargeStopwatch;
        }

        void Assign(SkillDef newSkillDef, SkillOverride holder)
        {
            if (skillDef) skillDef.OnUnassigned(this);
            skillInstanceData = null;
            skillDef = newSkillDef;
            if (skillDef) skillInstanceData = skillDef.OnAssigned(this);
            RecalculateMaxStock();
            if (holder.saved) { stock = Mathf.Min(holder.stock, maxStock); rechargeStopwatch = holder.rechargeStopwatch; }
            else { if (!skillDef || skillDef.fullRestockOnAssign) stock = maxStock; rechargeStopwatch = 0f; }
        }

        public void RecalculateMaxStock()
        {
            maxStock = (skillDef ? skillDef.GetMaxStock(this) : 1) + bonusStockFromBody;
            if (skillDef && skillDef.dontAllowPastMaxStocks) stock = Mathf.Min(stock, maxStock);
        }

        public void RunRecharge(float dt)
        {
            if (stock >= maxStock || (skillDef && skillDef.isCooldownBlockedUntilManuallyReset)) return;
            if (!beginSkillCooldownOnSkillEnd || !skillDef.IsAlreadyInState(this)) rechargeStopwatch += dt;
            if (rechargeStopwatch >= finalRechargeInterval) RestockSteplike();
        }

        void RestockSteplike()
        {
            if (stock < maxStock) stock = Mathf.Min(maxStock, stock + rechargeStock);
            rechargeStopwatch = 0f;
        }

        public void AddOneStock() => stock++;
        public void RemoveAllStocks() { stock = 0; rechargeStopwatch = 0f; }

        public bool IsReady() { EnsureAssigned(); return skillDef && skillDef.IsReady(this); }
        public bool CanExecute() { EnsureAssigned(); return skillDef && skillDef.CanExecute(this); }

        public bool ExecuteIfReady()
        {
            if (!CanExecute()) return false;
            OnExecute();
            return true;
        }

        public void OnExecute() => skillDef.OnExecute(this);
    }
}
