// Stand-in for the game's EntityState: the base of every state, with shortcuts to the machine's components.
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace EntityStates
{
    public partial class EntityState
    {
        public EntityStateMachine outer;
        public float fixedAge { get; set; }
        public float age { get; set; }

        public GameObject gameObject => outer ? outer.gameObject : null;
        public Transform transform => outer ? outer.transform : null;
        /// <summary>
        /// This is fixed to true in the stub; in the game it follows network authority over the
        /// object.
        /// </summary>
        public bool isAuthority => true;
        public CharacterBody characterBody => GetComponent<CharacterBody>();
        public CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        public CharacterDirection characterDirection => GetComponent<CharacterDirection>();
        public InputBankTest inputBank => GetComponent<InputBankTest>();
        public SkillLocator skillLocator => GetComponent<SkillLocator>();
        public ModelLocator modelLocator => GetComponent<ModelLocator>();
        public TeamComponent teamComponent => GetComponent<TeamComponent>();

        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        /// <summary>
        /// These bodies are empty here; in the game, EntityState.FixedUpdate advances fixedAge and
        /// Update advances age.
        /// </summary>
        public virtual void FixedUpdate() { }
        public virtual void Update() { }
        public virtual InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Any;
        public virtual void OnSerialize(NetworkWriter writer) { }
        public virtual void OnDeserialize(NetworkReader reader) { }

        public T GetComponent<T>() where T : Component => outer ? outer.GetComponent<T>() : null;
        public TeamIndex GetTeam() => teamComponent ? teamComponent.teamIndex : TeamIndex.None;

        public Transform GetModelTransform() { var ml = modelLocator; return ml ? ml.modelTransform : null; }
        public ChildLocator GetModelChildLocator() { var m = GetModelTransform(); return m ? m.GetComponent<ChildLocator>() : null; }
        public Transform FindModelChild(string childName) { var cl = GetModelChildLocator(); return cl ? cl.FindChild(childName) : null; }
        public Animator GetModelAnimator() { var m = GetModelTransform(); return m ? m.GetComponent<Animator>() : null; }
        public AimAnimator GetAimAnimator() { var m = GetModelTransform(); return m ? m.GetComponent<AimAnimator>() : null; }

        // Animation calls only name clips; the stand-in plays nothing.
        public void PlayCrossfade(string layerName, string animationStateName, float crossfadeDuration) { }
        public void PlayCrossfade(string layerName, string animationStateName, string playbackRateParam, float duration, float crossfadeDuration) { }
    }
}
