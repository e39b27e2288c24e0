using HG;
using HG.BlendableTypes;
using System.Collections;
using System.Collections.Generic;
using BepInEx.Configuration;
using EntityStates;
using KizunaMod;
using MadaraMod.Modules;
using R2API;
using RoR2;
using RoR2.CharacterAI;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

namespace MadaraMod.Forms
{
    //
    // One component shared by every character's form: it swaps the skill overrides, renderers,
    // model scale, camera and aura while the shared form buff is active.
    //
    public class FormController : MonoBehaviour
    {
        /// <summary>
        /// Keyed by BodyCatalog body name. A second Register for the same body replaces the earlier
        /// definition.
        /// </summary>
        private static readonly Dictionary<string, FormDefinition> definitions =
            new Dictionary<string, FormDefinition>();

        // The form key cannot end a form sooner than this after it was shown.
        private const float minimumFormAge = 0.6f;

        // How long presentation runs ahead of (or lingers past) the replicated buff after a state
        // calls ShowNow.
        private const float pendingTime = 1.5f;

        // Blend time of the form's camera override.
        private const float cameraBlend = 0.5f;

        public FormDefinition definition;

        private CharacterBody body;
        private EntityStateMachine bodyMachine;
        private EntityStateMachine weaponMachine;
        private Transform model;
        private Animator animator;
        private Vector3 modelScale = Vector3.one;

        private bool shown;
        private float shownAt;
        private float pendingUntil = -1f;
        private float leavingUntil = -1f;
        private int shownPhase;

        // The skills put on as overrides while a form is shown (released on the way out).
        private SkillDef[] overriddenWith;
        private bool cameraOverridden;
        private CameraTargetParams.CameraParamsOverrideHandle cameraHandle;

        private GameObject aura;
        private bool overridden;

        // Recharge state of a slot, saved when an override goes on or off; Restore advances it by
        // the time the slot spent on the other skill.
        private struct SkillState
        {
            public bool saved;
            public int stock;
            public float stopwatch;
            public float time;
        }

        private readonly SkillState[] ownSkills = new SkillState[4];
        private readonly SkillState[] formSkills = new SkillState[4];

        public static void Register(FormDefinition definition)
        {
            definitions[definition.bodyName] = definition;
            KizunaSkillList.Register(definition.bodyName, () => LobbyRows(definition));
        }

        // Profile labels for this body: the form key, then every form skill of every phase.
        private static IEnumerable<KizunaSkillList.Row> LobbyRows(FormDefinition definition)
        {
            // Without a configured key the lobby row shows "X".
            string key = Config.KeyLabel(definition.key != null
                ? definition.key.Value.MainKey.ToString() : "X", true);
            yield return KizunaSkillList.Key(definition.icon, definition.nameToken,
                definition.descriptionToken, definition.color, key);
            // With no phaseSkills only phase 0 is listed. Null slots in a phase are skipped rather
            // than shown as empty rows.
            int phases = definition.phaseSkills != null ? definition.phaseSkills.Length : 1;
            for (int phase = 0; phase < phases; ++phase)
                foreach (var skill in definition.Skills(phase))
                    if (skill) yield return KizunaSkillList.Skill(skill, definition.color);
        }

        public static FormDefinition DefinitionOf(CharacterBody body)
        {
            // Bodies with no catalog index never have a form, even if their name was registered.
            if (!body || body.bodyIndex == BodyIndex.None) return null;
            string name = BodyCatalog.GetBodyName(body.bodyIndex);
            return name != null && definitions.TryGetValue(name, out FormDefinition definition) ? definition : null;
        }

        public static bool Shown(CharacterBody body)
        {
            FormController controller = body ? body.GetComponent<FormController>() : null;
            return controller && controller.shown;
        }

        // One rule for "may this body use its form skill?", shared by the skill states and the AI.
        public static bool CanEnter(CharacterBody body)
        {
            // Reads the gauge buff count, the floored mirror of the gauge, so clients can ask too.
            // With enterThreshold 25, a gauge of 24.9 counts as 24 and entry is refused. The Shown
            // check also blocks re-entry while presentation runs ahead of the buff.
            FormDefinition definition = DefinitionOf(body);
            return definition != null && body.healthComponent && body.healthComponent.alive
                && !body.HasBuff(definition.formBuff) && !Shown(body)
                && body.GetBuffCount(definition.gaugeBuff) >= definition.enterThreshold;
        }

        public static void RequestEnter(CharacterBody body)
        {
            FormDefinition definition = DefinitionOf(body);
            EntityStateMachine machine = EntityStateMachine.FindByCustomName(body.gameObject, "Body");
            if (definition == null || definition.enterState == null || !machine) return;
            // Entry interrupts at PrioritySkill while exit uses Skill, so entering can cut into
            // states that leaving cannot.
            machine.SetInterruptState(definition.enterState(), InterruptPriority.PrioritySkill);
        }

        public static void RequestExit(CharacterBody body)
        {
            FormDefinition definition = DefinitionOf(body);
            EntityStateMachine machine = EntityStateMachine.FindByCustomName(body.gameObject, "Body");
            if (definition == null || definition.exitState == null || !machine) return;
            machine.SetInterruptState(definition.exitState(), InterruptPriority.Skill);
        }

        // SFX/visuals for entering or leaving a form, driven by the states: presentation follows
        // at once instead of waiting for the buff to replicate.
        public static void ShowNow(GameObject bodyObject, bool on)
        {
            FormController controller = bodyObject ? bodyObject.GetComponent<FormController>() : null;
            if (!controller) return;
            if (on)
            {
                // Starting a show cancels any pending hide, so entering right after leaving is not
                // held back.
                controller.pendingUntil = Time.time + pendingTime;
                controller.leavingUntil = -1f;
            }
            else
            {
                controller.leavingUntil = Time.time + pendingTime;
                controller.pendingUntil = -1f;
            }
            // Applies the change this frame rather than on the next Update.
            controller.Refresh();
        }

        // The server-side halves a state may call.
        public static void ServerEnter(CharacterBody body)
        {
            FormDefinition definition = DefinitionOf(body);
            // The buff check makes a repeated call a no-op, so onServerEnter fires once per form.
            if (!NetworkServer.active || definition == null || body.HasBuff(definition.formBuff)) return;
            body.AddBuff(definition.formBuff);
            definition.onServerEnter?.Invoke(body);
        }

        public static void ServerExit(CharacterBody body)
        {
            FormDefinition definition = DefinitionOf(body);
            if (!NetworkServer.active || definition == null || !body.HasBuff(definition.formBuff)) return;
            body.RemoveBuff(definition.formBuff);
            definition.onServerExit?.Invoke(body);
            FormGauge gauge = FormGauge.Of(body);
            // Only an early exit reaches this; a drained gauge exits at 0. The 0.01 floor skips
            // leftover for float residue. Example: 40 of 100 left gives 0.4.
            if (gauge && gauge.value > 0.01f && body.healthComponent && body.healthComponent.alive)
            {
                float leftover = Mathf.Clamp01(gauge.value / definition.gaugeMax);
                // Zeroed before the callback, so the leftover cannot also be spent on another
                // form.
                gauge.value = 0f;
                definition.onServerLeftover?.Invoke(body, leftover);
            }
        }

        private void Awake()
        {
            body = GetComponent<CharacterBody>();
        }

        private void Start()
        {
            // A null definition leaves this component inert in Update, Refresh and FixedUpdate.
            definition = DefinitionOf(body);
            bodyMachine = EntityStateMachine.FindByCustomName(gameObject, "Body");
            weaponMachine = EntityStateMachine.FindByCustomName(gameObject, "Weapon");
            model = body.modelLocator ? body.modelLocator.modelTransform : null;
            if (model)
            {
                animator = model.GetComponent<Animator>();
                // The base scale is captured once, so the form scale multiplies it instead of
                // compounding. With a base of 1 and modelScale 1.2, showing gives 1.2 and hiding
                // returns to 1.
                modelScale = model.localScale;
            }
        }

        // Refresh and drive the model/animator every frame; the form key is read on the authority.
        private void Update()
        {
            if (definition == null || !body) return;
            Refresh();
            if (shown && definition.phaseOf != null && definition.Phase(body) != shownPhase)
                ChangePhase(definition.Phase(body));
            if (animator && definition.animatorParameter != null)
                animator.SetFloat(definition.animatorParameter, shown ? AnimatorValue() : 0f);

            if (body.hasEffectiveAuthority && KeyPressed())
            {
                if (shown)
                {
                    // A press within 0.6 s of showing is dropped, not queued, so the press that
                    // entered cannot also end the form.
                    if (Time.time - shownAt >= minimumFormAge)
                    {
                        RequestExit(body);
                        return;
                    }
                }
                else if (CanEnter(body)) RequestEnter(body);
            }
        }

        // Presentation tracks the buff, run ahead of it by a pending show and held back by a
        // pending hide until the buff catches up.
        private void Refresh()
        {
            if (definition == null || !body) return;
            bool buff = body.HasBuff(definition.formBuff);
            // The buff arriving ends a pending show, and the buff going ends a pending hide.
            // Either pending window also lapses on its own after 1.5 s if the buff never follows.
            if (buff) pendingUntil = -1f;
            else leavingUntil = -1f;
            // Dead bodies are never shown. A body without a health component counts as alive.
            bool wanted = (body.healthComponent ? body.healthComponent.alive : true)
                && (buff || Time.time < pendingUntil) && !(Time.time < leavingUntil);
            if (wanted != shown) Show(wanted);
        }

        // Drain while the form is active, mirror the gauge into its buff count, and let AI bodies
        // enter their form once the gauge is full in combat.
        private void FixedUpdate()
        {
            // FormGauge.Of returns null off the server, so only the server drains and mirrors.
            if (!NetworkServer.active || definition == null || !body) return;
            FormGauge gauge = FormGauge.Of(body);
            if (!gauge) return;
            bool buff = body.HasBuff(definition.formBuff);
            if (buff)
            {
                // Default 5 per second with a multiplier of 2 drains a full 100 gauge in 10 s.
                float drain = definition.drainPerSecond * (definition.drainMultiplier != null ? definition.drainMultiplier(body) : 1f);
                gauge.value = Mathf.Max(0f, gauge.value - drain * Time.fixedDeltaTime);
                if (gauge.value <= 0f) ServerExit(body);
            }
            // The buff count mirrors the gauge's whole-unit count so every client can draw a bar.
            int count = Mathf.FloorToInt(gauge.value);
            // Written only when the whole-unit count changes; 37.8 and 37.2 both stay at 37.
            if (body.GetBuffCount(definition.gaugeBuff) != count)
                body.SetBuffCount(definition.gaugeBuff.buffIndex, count);

            CharacterMaster master = body.master;
            // buff was read before the drain, so a form that ran out this tick is not re-entered
            // by the AI in the same tick.
            if (!buff && master && !master.playerCharacterMasterController
                && gauge.value >= definition.gaugeMax && !body.outOfCombat && body.hasEffectiveAuthority
                && CanEnter(body) && bodyMachine && bodyMachine.IsInMainState())
            {
                BaseAI ai = master.GetComponent<BaseAI>();
                if (ai && ai.currentEnemy != null && ai.currentEnemy.gameObject)
                    RequestEnter(body);
            }
        }

        // Animator parameter value: 1 unless the definition supplies its own.
        private float AnimatorValue()
        {
            if (definition.animatorValueOf == null) return 1f;
            return definition.animatorValueOf(body);
        }

        // Re-applies the phase's skills, form renderers and camera while the form stays shown.
        private void ChangePhase(int phase)
        {
            // The release uses the skills that were put on, and shownPhase must change before the
            // second call so the new phase's set goes on.
            SwapSkills(false);
            shownPhase = phase;
            SwapSkills(true);
            ChildLocator children = model ? model.GetComponent<ChildLocator>() : null;
            if (children)
            {
                string[] allowed = definition.formSkinRenderers?.Invoke(body);
                // Only the form set is re-evaluated; the normal renderers stay hidden while shown.
                foreach (string name in definition.formRenderers)
                    SetActive(children, name, allowed == null || System.Array.IndexOf(allowed, name) >= 0);
            }
            // The camera is dropped first because UpdateCamera(true) does nothing while an
            // override is active, and that would keep the old phase's camera.
            UpdateCamera(false);
            UpdateCamera(true);
            definition.onPhaseChanged?.Invoke(body, model, phase);
            // Ends any form state still running on the previous phase's skills.
            if (body.hasEffectiveAuthority) EndFormStates();
        }

        private void Show(bool on)
        {
            shown = on;
            // Also stamped on hide; it is only read while shown.
            shownAt = Time.time;
            if (on) shownPhase = definition.Phase(body);
            ChildLocator children = model ? model.GetComponent<ChildLocator>() : null;
            if (children)
            {
                string[] formAllowed = definition.formSkinRenderers?.Invoke(body);
                foreach (string name in definition.formRenderers)
                    SetActive(children, name, on && (formAllowed == null || System.Array.IndexOf(formAllowed, name) >= 0));
                string[] normalAllowed = definition.skinRenderers?.Invoke(body);
                foreach (string name in definition.normalRenderers)
                    SetActive(children, name, !on && (normalAllowed == null || System.Array.IndexOf(normalAllowed, name) >= 0));
            }
            if (model)
                model.localScale = on ? modelScale * definition.modelScale : modelScale;
            if (animator && definition.animatorParameter != null)
                animator.SetFloat(definition.animatorParameter, on ? AnimatorValue() : 0f);
            SwapSkills(on);
            UpdateCamera(on);
            UpdateAura(on, children);
            definition.onVisuals?.Invoke(body, model, on);
            // Form-only states are sent back to main so none keeps running on the restored base
            // skills.
            if (!on && body.hasEffectiveAuthority) EndFormStates();
        }

        private static void SetActive(ChildLocator children, string name, bool active)
        {
            Transform child = children.FindChild(name);
            if (child) child.gameObject.SetActive(active);
        }

        // Takes or releases the base set's slots (each GenericSkill carries an override while a
        // form is shown); each side's recharge is saved on the way out and restored on the way in.
        private void SwapSkills(bool on)
        {
            SkillLocator locator = body.skillLocator;
            // Repeated calls are no-ops. A second save would overwrite ownSkills with the form
            // skill's recharge.
            if (!locator || overridden == on) return;
            overridden = on;
            GenericSkill[] slots = { locator.primary, locator.secondary, locator.utility, locator.special };
            SkillDef[] target = on ? definition.Skills(shownPhase)
                                   : (overriddenWith ?? definition.Skills(shownPhase));
            overriddenWith = on ? target : null;
            for (int index = 0; index < slots.Length; ++index)
            {
                GenericSkill skill = slots[index];
                // Every skill array must hold at least four entries, one per slot.
                SkillDef form = target[index];
                // A null form skill leaves that slot on its own skill, with nothing saved or
                // restored.
                if (!skill || !form) continue;
                if (on)
                {
                    // Saved before the override and restored after it, because SetSkillOverride
                    // rebuilds the skill's recharge.
                    ownSkills[index] = Save(skill);
                    skill.SetSkillOverride(this, form, GenericSkill.SkillOverridePriority.Replacement);
                    Restore(skill, formSkills[index]);
                }
                else
                {
                    // The form skill's recharge is saved before the release, for the next time the
                    // form is shown.
                    formSkills[index] = Save(skill);
                    skill.UnsetSkillOverride(this, form, GenericSkill.SkillOverridePriority.Replacement);
                    Restore(skill, ownSkills[index]);
                }
            }
        }

        // Advances the saved recharge of the base skills a form is covering. Returns false when no
        // form currently holds the slots.
        public static bool RunSavedRecharge(CharacterBody body, float seconds, params int[] slots)
        {
            FormController controller = body ? body.GetComponent<FormController>() : null;
            // Slots out of range or never saved are skipped. Only the stopwatch grows here;
            // Restore turns it into stock.
            if (!controller || !controller.overridden) return false;
            foreach (int index in slots)
            {
                if (index >= 0 && index < controller.ownSkills.Length && controller.ownSkills[index].saved)
                    controller.ownSkills[index].stopwatch += seconds;
            }
            return true;
        }

        // Save/restore a skill's recharge so each skill's stock rides through the override. SetSkillOverride
        // reconstructs the skill from the SkillDef, so nothing may persist across it on the instance itself.
        private static SkillState Save(GenericSkill skill)
        {
            return new SkillState
            {
                saved = true,
                stock = skill.stock,
                stopwatch = skill.rechargeStopwatch,
                time = Time.time
            };
        }

        // Restore a saved recharge, advancing it by the seconds the slot spent on the other skill: that
        // time counts as recharge.
        private static void Restore(GenericSkill skill, SkillState state)
        {
            if (!state.saved) return;
            int full = skill.maxStock;
            // Capped because maxStock may differ from when the state was saved.
            int gained = Mathf.Min(state.stock, full);
            float stopwatch = state.stopwatch + (Time.time - state.time);
            float interval = skill.finalRechargeInterval;
            int per = Mathf.Max(1, skill.rechargeStock);
            // With a zero or negative interval no stock is regained from elapsed time.
            if (interval > 0f)
            {
                // Example: interval 4, stock 0 of 2, stopwatch 1, away 10 s gives 11. That grants
                // two charges with 3 s left over, which is dropped because the slot is full.
                while (gained < full && stopwatch >= interval)
                {
                    stopwatch -= interval;
                    gained = Mathf.Min(full, gained + per);
                }
            }
            if (gained >= full) stopwatch = 0f;
            skill.stock = gained;
            skill.rechargeStopwatch = stopwatch;
        }

        // Sends the body and weapon machines back to main if they are running a form state.
        private void EndFormStates()
        {
            foreach (EntityStateMachine machine in new[] { bodyMachine, weaponMachine })
            {
                // Only states marked IFormState are ended; other states keep running.
                if (machine && machine.state is IFormState) machine.SetNextStateToMain();
            }
        }

        private void UpdateCamera(bool on)
        {
            CameraTargetParams cameraTarget = body.GetComponent<CameraTargetParams>();
            // && binds before ||, so the camera is touched only when cameraPosition is non-zero or
            // cameraOf is set.
            if (!cameraTarget || definition.cameraPosition == Vector3.zero && definition.cameraOf == null) return;
            // Only the authority gets the override, and the flag stops overrides from stacking.
            if (on && !cameraOverridden && body.hasEffectiveAuthority && cameraTarget.cameraParams)
            {
                CharacterCameraParamsData data = cameraTarget.cameraParams.data;
                Vector3 position;
                float pivot;
                if (definition.cameraOf == null)
                {
                    position = definition.cameraPosition;
                    pivot = definition.cameraPivotOffset;
                }
                else
                {
                    (position, pivot) = definition.cameraOf(body);
                }
                data.idealLocalCameraPos = position;
                data.pivotVerticalOffset = pivot;
                cameraHandle = cameraTarget.AddParamsOverride(new CameraTargetParams.CameraParamsOverrideRequest
                {
                    cameraParamsData = data,
                    priority = 0.5f
                }, cameraBlend);
                cameraOverridden = true;
                return;
            }
            if (!on && cameraOverridden)
            {
                cameraTarget.RemoveParamsOverride(cameraHandle, cameraBlend);
                cameraOverridden = false;
            }
        }

        private void UpdateAura(bool on, ChildLocator children)
        {
            if (on && !aura && definition.auraPrefab)
            {
                Transform parent = children ? children.FindChild(definition.auraChild) : null;
                // Falls back to the body's own transform when the child or ChildLocator is
                // missing.
                aura = Instantiate(definition.auraPrefab, parent ? parent : transform);
                aura.transform.localPosition = Vector3.zero;
                aura.transform.localRotation = Quaternion.identity;
                return;
            }
            if (!on && aura)
            {
                // Emission stops and the object lives 1 s more so live particles fade out. The
                // field clears at once so a new show gets a fresh aura.
                foreach (ParticleSystem particles in aura.GetComponentsInChildren<ParticleSystem>())
                    particles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
                Destroy(aura, 1f);
                aura = null;
            }
        }

        // The form key (or the d-pad) of the local player driving this body, ignored while a UI
        // element has focus or the pause screen is open.
        private bool KeyPressed()
        {
            if (definition.key == null) return false;
            CharacterMaster master = body.master;
            PlayerCharacterMasterController player = master ? master.playerCharacterMasterController : null;
            LocalUser user = player && player.networkUser ? player.networkUser.localUser : null;
            // Bodies without a local user, such as AI or remote players, never read the key.
            if (user == null) return false;
            if (!Config.GetKeyPressed(definition.key.Value) && !Config.DPadPressed(user, true)) return false;
            // Suppressed while a UI element holds focus, so typing does not toggle the form.
            if (user.eventSystem && user.eventSystem.currentSelectedGameObject) return false;
            return !PauseManager.PauseScreenIsOpen();
        }

        private void OnDestroy()
        {
            if (aura) Destroy(aura);
            if (cameraOverridden)
            {
                CameraTargetParams cameraTarget = body ? body.GetComponent<CameraTargetParams>() : null;
                // Removed with no blend because the body is going away.
                if (cameraTarget) cameraTarget.RemoveParamsOverride(cameraHandle, 0f);
            }
        }
    }
}
