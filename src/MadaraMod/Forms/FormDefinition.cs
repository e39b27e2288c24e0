using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace MadaraMod.Forms
{
    // Describes one character's form; the rest is shared by Forms.FormController. The skill tuple is the
    // base; phaseSkills adds the forms a form upgrades into (still one buff, one gauge), with
    // onPhaseChanged applying whatever else an upgrade changes.
    public class FormDefinition
    {
        /// <summary>
        /// Must match the body's BodyCatalog name; this is the registry key.
        /// </summary>
        public string bodyName;
        public RoR2.BuffDef formBuff;
        public RoR2.BuffDef gaugeBuff;
        public float gaugeMax = 100f;
        /// <summary>
        /// Compared against the gauge buff's whole-unit count. 25 of 100 needs a quarter of the
        /// gauge.
        /// </summary>
        public float enterThreshold = 25f;
        /// <summary>
        /// Units per second before drainMultiplier. At 5, a full 100 gauge lasts 20 s.
        /// </summary>
        public float drainPerSecond = 5f;
        /// <summary>
        /// Indexed by phase; a phase outside the array uses power.
        /// </summary>
        public float[] phasePower;
        // Strength of the form; phasePower overrides it per phase.
        public float power = 1f;
        /// <summary>
        /// Null means a multiplier of 1.
        /// </summary>
        public System.Func<RoR2.CharacterBody, float> drainMultiplier;

        // Toggle key; without it only the states and the AI enter the form. The lobby label shows X when unset.
        public BepInEx.Configuration.ConfigEntry<BepInEx.Configuration.KeyboardShortcut> key;

        // The form's own skills, put on the body's four slots as overrides while the form is shown.
        public RoR2.Skills.SkillDef primary;
        public RoR2.Skills.SkillDef secondary;
        public RoR2.Skills.SkillDef utility;
        public RoR2.Skills.SkillDef special;

        // ChildLocator children shown while the form is active (formRenderers) or while it is not
        // (normalRenderers).
        public string[] formRenderers = new string[0];
        public string[] normalRenderers = new string[0];

        // Skin-dependent visibility: when set, only the listed children of each set are shown.
        public System.Func<RoR2.CharacterBody, string[]> skinRenderers;
        public System.Func<RoR2.CharacterBody, string[]> formSkinRenderers;

        /// <summary>
        /// Multiplies the model scale captured at Start, not the current one.
        /// </summary>
        public float modelScale = 1f;
        public string animatorParameter;

        // Camera position and pivot for the duration of the form; a zero position without cameraOf
        // leaves the camera alone.
        public UnityEngine.Vector3 cameraPosition;
        /// <summary>
        /// Used only when cameraOf is null.
        /// </summary>
        public float cameraPivotOffset = 1.37f;

        // Visual-only aura instantiated under this ChildLocator child while the form is shown.
        public UnityEngine.GameObject auraPrefab;
        public string auraChild = "Chest";

        // Name, description, color and icon of the form's row in the lobby skill list.
        public string nameToken;
        public string descriptionToken;
        public UnityEngine.Color color = UnityEngine.Color.red;
        public UnityEngine.Sprite icon;

        // Enter/exit states, set as interrupts on the body's "Body" state machine.
        public System.Func<EntityStates.EntityState> enterState;
        public System.Func<EntityStates.EntityState> exitState;

        // Server: called when the form buff is added / removed.
        public System.Action<RoR2.CharacterBody> onServerEnter;
        public System.Action<RoR2.CharacterBody> onServerExit;

        // Server, after the buff is removed from a living body with gauge left: the argument is the
        // unspent gauge as a fraction of the maximum.
        public System.Action<RoR2.CharacterBody, float> onServerLeftover;

        // Client: called whenever the form is shown or hidden, with the model transform.
        public System.Action<RoR2.CharacterBody, UnityEngine.Transform, bool> onVisuals;

        // Which phase a body is on, 0 for the first form; FormController re-applies skills,
        // formRenderers and the camera when this changes while the form is shown.
        public System.Func<RoR2.CharacterBody, int> phaseOf;

        // Skill loadout per phase, index by phase: nulls keep the slot's own skill, a missing row
        // falls back to the base four.
        public RoR2.Skills.SkillDef[][] phaseSkills;

        // What FormController sets on animatorParameter while the form is shown; 1 when unset.
        public System.Func<RoR2.CharacterBody, float> animatorValueOf;

        // Overrides cameraPosition and cameraPivotOffset when the form is shown.
        public System.Func<RoR2.CharacterBody, (UnityEngine.Vector3 position, float pivot)> cameraOf;

        // Called on every phase change while the form is shown.
        public System.Action<RoR2.CharacterBody, UnityEngine.Transform, int> onPhaseChanged;

        // Per-phase icon; Icon() prefers a phase's own entry over the base one.
        public UnityEngine.Sprite[] phaseIcons;

        public float PowerOf(RoR2.CharacterBody body)
        {
            int phase = Phase(body);
            return phasePower != null && phase >= 0 && phase < phasePower.Length ? phasePower[phase] : power;
        }

        public int Phase(RoR2.CharacterBody body)
        {
            // A null body is phase 0 even when phaseOf is set.
            return phaseOf == null || !body ? 0 : phaseOf(body);
        }

        public UnityEngine.Sprite Icon(RoR2.CharacterBody body)
        {
            int phase = Phase(body);
            return phaseIcons != null && phase >= 0 && phase < phaseIcons.Length && phaseIcons[phase] ? phaseIcons[phase] : icon;
        }

        public RoR2.Skills.SkillDef[] Skills(int phase)
        {
            // The fallback builds a new array on each call, in slot order primary, secondary,
            // utility, special.
            return phaseSkills != null && phase >= 0 && phase < phaseSkills.Length && phaseSkills[phase] != null
                ? phaseSkills[phase] : new[] { primary, secondary, utility, special };
        }
    }
}
