/*
 * Sets up a body's skills. ClearGenericSkills removes existing slots.
 * CreateGenericSkillWithSkillFamily adds a GenericSkill with a new empty SkillFamily and, for the
 * four main slots, binds it into the SkillLocator. The Add helpers then append variants to those
 * families. CreateSkillDef copies a SkillDefInfo onto a new SkillDef and registers it in Content,
 * so slots must exist before defs are added to their families. SlotSteppedSkillDef keeps one combo
 * state per slot.
 */
using System;
using System.Runtime.CompilerServices;
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace MadaraMod.Modules
{
    public static class Skills
    {
        // The body's own skill slots go; its SkillLocator stays.
        public static void ClearGenericSkills(GameObject bodyPrefab)
        {
            // Children are searched too, and DestroyImmediate removes the slots before new ones
            // are added during the same load.
            foreach (GenericSkill skill in bodyPrefab.GetComponentsInChildren<GenericSkill>()) UnityEngine.Object.DestroyImmediate(skill);
        }

        // A slot with an empty family of its own, bound to the SkillLocator's slot.
        public static GenericSkill CreateGenericSkillWithSkillFamily(GameObject bodyPrefab, SkillSlot slot)
        {
            SkillLocator locator = bodyPrefab.GetComponent<SkillLocator>();
            // The enum's name is the family name, so Primary on a prefab named "XBody" gives the
            // family "XBodyPrimaryFamily"; this overload always lists the slot in the loadout.
            GenericSkill skill = CreateGenericSkillWithSkillFamily(bodyPrefab, slot.ToString(), true);
            // Slots other than the four main ones are left unbound on the locator.
            switch (slot)
            {
                case SkillSlot.Primary: locator.primary = skill; break;
                case SkillSlot.Secondary: locator.secondary = skill; break;
                case SkillSlot.Utility: locator.utility = skill; break;
                case SkillSlot.Special: locator.special = skill; break;
            }
            return skill;
        }

        // A slot of its own, not bound to the SkillLocator; listed in the loadout when loadout is true.
        public static GenericSkill CreateGenericSkillWithSkillFamily(GameObject bodyPrefab, string familyName, bool loadout)
        {
            SkillFamily family = ScriptableObject.CreateInstance<SkillFamily>();
            family.name = bodyPrefab.name + familyName + "Family";
            // Starts empty; variants arrive through AddSkillsToFamily.
            family.variants = new SkillFamily.Variant[0];
            Content.skillFamilies.Add(family);
            GenericSkill skill = bodyPrefab.AddComponent<GenericSkill>();
            skill.skillName = bodyPrefab.name + familyName;
            skill.hideInCharacterSelect = !loadout;
            skill._skillFamily = family;
            return skill;
        }

        public static void AddSkillsToFamily(SkillFamily family, params SkillDef[] defs)
        {
            foreach (SkillDef def in defs)
            {
                // The array grows by one per def, in argument order, so variants added earlier
                // keep their indices; a null array counts as empty.
                Array.Resize(ref family.variants, (family.variants?.Length ?? 0) + 1);
                family.variants[family.variants.Length - 1] = new SkillFamily.Variant { skillDef = def };
            }
        }

        /// <summary>
        /// These need the slot to exist first through CreateGenericSkillWithSkillFamily; otherwise
        /// the locator's field is null.
        /// </summary>
        public static void AddPrimarySkills(GameObject bodyPrefab, params SkillDef[] defs) => AddSkillsToFamily(bodyPrefab.GetComponent<SkillLocator>().primary.skillFamily, defs);
        public static void AddSecondarySkills(GameObject bodyPrefab, params SkillDef[] defs) => AddSkillsToFamily(bodyPrefab.GetComponent<SkillLocator>().secondary.skillFamily, defs);
        public static void AddUtilitySkills(GameObject bodyPrefab, params SkillDef[] defs) => AddSkillsToFamily(bodyPrefab.GetComponent<SkillLocator>().utility.skillFamily, defs);
        public static void AddSpecialSkills(GameObject bodyPrefab, params SkillDef[] defs) => AddSkillsToFamily(bodyPrefab.GetComponent<SkillLocator>().special.skillFamily, defs);

        public static SkillDef CreateSkillDef(SkillDefInfo info) => CreateSkillDef<SkillDef>(info);

        public static T CreateSkillDef<T>(SkillDefInfo info) where T : SkillDef
        {
            // Works for any SkillDef subtype, such as SlotSteppedSkillDef, by creating T and
            // filling only the base SkillDef fields.
            T def = ScriptableObject.CreateInstance<T>();
            def.name = info.skillName;
            def.skillName = info.skillName;
            def.skillNameToken = info.skillNameToken;
            def.skillDescriptionToken = info.skillDescriptionToken;
            def.keywordTokens = info.keywordTokens;
            def.icon = info.skillIcon;
            def.activationState = info.activationState;
            def.activationStateMachineName = info.activationStateMachineName;
            def.interruptPriority = info.interruptPriority;
            def.baseRechargeInterval = info.baseRechargeInterval;
            def.baseMaxStock = info.baseMaxStock;
            def.rechargeStock = info.rechargeStock;
            def.requiredStock = info.requiredStock;
            def.stockToConsume = info.stockToConsume;
            def.beginSkillCooldownOnSkillEnd = info.beginSkillCooldownOnSkillEnd;
            def.isCombatSkill = info.isCombatSkill;
            def.mustKeyPress = info.mustKeyPress;
            def.canceledFromSprinting = info.canceledFromSprinting;
            def.cancelSprintingOnActivation = info.cancelSprintingOnActivation;
            // Registered in Content here; the returned def can be picked only after it is also
            // added to a family.
            Content.skillDefs.Add(def);
            return def;
        }
    }

    // A combo whose step belongs to the slot: a slot given the skill back (after a form's override)
    // resumes the combo where it stood, within the grace time.
    public class SlotSteppedSkillDef : SteppedSkillDef
    {
        /// <summary>
        /// Weakly keyed by slot, so each slot's entry lasts as long as the slot does and is found
        /// again when the skill is reassigned.
        /// </summary>
        private readonly ConditionalWeakTable<GenericSkill, InstanceData> steps = new ConditionalWeakTable<GenericSkill, InstanceData>();

        /// <summary>
        /// GetValue returns the stored data for a known slot and creates new data only the first
        /// time, so the step index survives reassignment.
        /// </summary>
        public override BaseSkillInstanceData OnAssigned(GenericSkill skillSlot) => steps.GetValue(skillSlot, slot => new InstanceData());
    }

    // What CreateSkillDef copies onto a new SkillDef; the defaults are a one-charge combat skill.
    public class SkillDefInfo
    {
        public string skillName;
        public string skillNameToken;
        public string skillDescriptionToken;
        /// <summary>
        /// Empty rather than null, so a default SkillDefInfo never hands null keywords to the
        /// SkillDef.
        /// </summary>
        public string[] keywordTokens = new string[0];
        public Sprite skillIcon;
        public SerializableEntityStateType activationState;
        /// <summary>
        /// Defaults to the machine named "Weapon"; the body needs a machine with that name for the
        /// skill to run.
        /// </summary>
        public string activationStateMachineName = "Weapon";
        public InterruptPriority interruptPriority = InterruptPriority.Any;
        public float baseRechargeInterval;
        public int baseMaxStock = 1;
        public int rechargeStock = 1;
        public int requiredStock = 1;
        public int stockToConsume = 1;
        public bool beginSkillCooldownOnSkillEnd;
        public bool isCombatSkill = true;
        public bool mustKeyPress;
        public bool canceledFromSprinting;
        public bool cancelSprintingOnActivation = true;

        public SkillDefInfo() { }

        // A primary: no cooldown and no stock spent, so holding the button repeats it; an agile one
        // is used while sprinting without stopping the sprint.
        public SkillDefInfo(string skillName, string skillNameToken, string skillDescriptionToken, Sprite skillIcon,
            SerializableEntityStateType activationState, string activationStateMachineName, bool agile)
        {
            this.skillName = skillName;
            this.skillNameToken = skillNameToken;
            this.skillDescriptionToken = skillDescriptionToken;
            this.skillIcon = skillIcon;
            this.activationState = activationState;
            this.activationStateMachineName = activationStateMachineName;
            // baseMaxStock and rechargeStock keep their default of 1; only the required and spent
            // stock are zeroed.
            requiredStock = 0;
            stockToConsume = 0;
            cancelSprintingOnActivation = !agile;
            // Only an agile skill gets the keyword; otherwise the empty default list stays.
            if (agile) keywordTokens = new[] { "KEYWORD_AGILE" };
        }
    }
}
