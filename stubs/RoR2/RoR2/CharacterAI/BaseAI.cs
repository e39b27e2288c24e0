// Stand-in for the game's BaseAI: picks the nearest enemy and the first skill driver whose conditions hold, then drives the body's inputs.
using System;
using UnityEngine;
using static RoR2.CharacterAI.AISkillDriver;

namespace RoR2.CharacterAI
{
    // Runs before the body's states read their inputs.
    [DefaultExecutionOrder(-50)]
    public partial class BaseAI : MonoBehaviour
    {
        public float aimVectorDampTime = 0.2f, aimVectorMaxSpeed = 180f;
        public Target currentEnemy, leader, buddy, customTarget;
        public SkillDriverEvaluation skillDriverEvaluation;
        public string selectedSkilldriverName;
        float driverTimer;
        AISkillDriver priorityOverride;

        // Host side: a driver was chosen (or the AI went idle: null).
        public static event Action<BaseAI, AISkillDriver> onDriverSelected;

        public CharacterMaster master => GetComponent<CharacterMaster>();
        public CharacterBody body { get { var m = master; return m ? m.GetBody() : null; } }
        public AISkillDriver[] skillDrivers => GetComponents<AISkillDriver>();

        public struct SkillDriverEvaluation
        {
            public AISkillDriver dominantSkillDriver;
            public Target target, aimTarget;
        }

        public void Awake()
        {
            currentEnemy = new Target(this);
            leader = new Target(this);
            buddy = new Target(this);
            customTarget = new Target(this);
        }

        public void FixedUpdate()
        {
            CharacterBody self = body;
            if (!self || !self.healthComponent || !self.healthComponent.alive) return;
            currentEnemy.gameObject = FindEnemy(self);
            var owner = master.minionOwnership ? master.minionOwnership.ownerMaster : null;
            leader.gameObject = owner ? owner.GetBodyObject() : null;

            driverTimer -= Time.fixedDeltaTime;
            var held = skillDriverEvaluation.dominantSkillDriver;
            if (!(held && driverTimer > 0f && Qualifies(self, held, out _)))
                Select(self);
            Drive(self);
        }

        /// <summary>
        /// The nearest living enemy is picked every tick, with no sight or angle check; the game
        /// searches with a BullseyeSearch.
        /// </summary>
        GameObject FindEnemy(CharacterBody self)
        {
            TeamIndex team = self.teamComponent ? self.teamComponent.teamIndex : TeamIndex.None;
            TeamMask enemies = TeamMask.GetEnemyTeams(team);
            CharacterBody best = null;
            float bestSqr = float.PositiveInfinity;
            foreach (var other in CharacterBody.readOnlyInstancesList)
            {
                if (!other || other == self || !other.healthComponent || !other.healthComponent.alive) continue;
                if (!other.teamComponent || !enemies.HasTeam(other.teamComponent.teamIndex)) continue;
                float sqr = (other.corePosition - self.corePosition).sqrMagnitude;
                if (sqr < bestSqr) { bestSqr = sqr; best = other; }
            }
            return best ? best.gameObject : null;
        }

        void Select(CharacterBody self)
        {
            AISkillDriver previous = skillDriverEvaluation.dominantSkillDriver, chosen = null;
            Target target = null;
            if (priorityOverride && Qualifies(self, priorityOverride, out target)) chosen = priorityOverride;
            priorityOverride = null;
            if (!chosen)
                foreach (var driver in skillDrivers)
                    if (driver.enabled && Qualifies(self, driver, out target)) { chosen = driver; break; }
            skillDriverEvaluation = new SkillDriverEvaluation
            {
                dominantSkillDriver = chosen,
                target = target,
                aimTarget = chosen ? AimTarget(chosen, target) : null,
            };
            selectedSkilldriverName = chosen ? chosen.customName : null;
            if (chosen)
            {
                // Without an override the timer is zero, so the driver is re-evaluated on the next
                // tick; the game waits a short interval between evaluations.
                driverTimer = chosen.driverUpdateTimerOverride >= 0f ? chosen.driverUpdateTimerOverride : 0f;
                priorityOverride = chosen.nextHighPriorityOverride;
            }
            if (chosen == previous) return;
            if (chosen) chosen.timesSelected++;
            onDriverSelected?.Invoke(this, chosen);
        }

        bool Qualifies(CharacterBody self, AISkillDriver d, out Target target)
        {
            target = null;
            if (d.noRepeat && d == skillDriverEvaluation.dominantSkillDriver) return false;
            if (d.maxTimesSelected >= 0 && d.timesSelected >= d.maxTimesSelected) return false;
            GenericSkill skill = self.skillLocator ? self.skillLocator.GetSkill(d.skillSlot) : null;
            if (d.requiredSkill && (!skill || skill.skillDef != d.requiredSkill)) return false;
            if (d.requireSkillReady && (!skill || !skill.IsReady())) return false;
            float health = Fraction(self.healthComponent);
            if (health < d.minUserHealthFraction || health > d.maxUserHealthFraction) return false;
            if (d.selectionRequiresOnGround && !(self.characterMotor && self.characterMotor.isGrounded)) return false;
            target = MoveTarget(self, d);
            if (target == null || !target.gameObject) return false;
            float targetHealth = Fraction(target.healthComponent);
            if (targetHealth < d.minTargetHealthFraction || targetHealth > d.maxTargetHealthFraction) return false;
            float distance = Vector3.Distance(self.corePosition, target.position);
            if (distance < d.minDistance || distance > d.maxDistance) return false;
            if (d.selectionRequiresTargetLoS && !LineOfSight(self, target)) return false;
            if (d.selectionRequiresAimTarget && (AimTarget(d, target) == null || !AimTarget(d, target).gameObject)) return false;
            return true;
        }

        static float Fraction(HealthComponent h) => h && h.fullCombinedHealth > 0f ? h.combinedHealth / h.fullCombinedHealth : 1f;

        Target MoveTarget(CharacterBody self, AISkillDriver d)
        {
            switch (d.moveTargetType)
            {
                case TargetType.CurrentEnemy: return currentEnemy;
                case TargetType.CurrentLeader: return leader;
                case TargetType.Custom: return customTarget;
                default:
                    TeamIndex team = self.teamComponent ? self.teamComponent.teamIndex : TeamIndex.None;
                    CharacterBody best = null;
                    float bestDistance = d.maxDistance;
                    foreach (var other in CharacterBody.readOnlyInstancesList)
                    {
                        if (!other || other == self || !other.teamComponent || other.teamComponent.teamIndex != team) continue;
                        float distance = Vector3.Distance(other.corePosition, self.corePosition);
                        if (distance <= bestDistance) { bestDistance = distance; best = other; }
                    }
                    buddy.gameObject = best ? best.gameObject : null;
                    return buddy;
            }
        }

        Target AimTarget(AISkillDriver d, Target moveTarget)
        {
            switch (d.aimType)
            {
                case AimType.AtMoveTarget: return moveTarget;
                case AimType.AtCurrentEnemy: return currentEnemy;
                case AimType.AtCurrentLeader: return leader;
                default: return null;
            }
        }

        static bool LineOfSight(CharacterBody self, Target target)
        {
            Vector3 from = self.aimOrigin, to = target.position - from;
            return !Physics.Raycast(from, to.normalized, to.magnitude, LayerIndex.world.mask, QueryTriggerInteraction.Ignore);
        }

        void Drive(CharacterBody self)
        {
            InputBankTest bank = self.inputBank;
            if (!bank) return;
            bank.skill1.down = bank.skill2.down = bank.skill3.down = bank.skill4.down = bank.sprint.down = bank.jump.down = false;
            var e = skillDriverEvaluation;
            AISkillDriver d = e.dominantSkillDriver;
            if (!d || e.target == null || !e.target.gameObject)
            {
                bank.moveVector = Vector3.zero;
                return;
            }
            // The body moves straight toward the target on the flat plane; the game steers along a
            // navigation path.
            Vector3 flat = e.target.position - self.corePosition;
            flat.y = 0f;
            flat = flat.sqrMagnitude > 1e-6f ? flat.normalized : Vector3.zero;
            switch (d.movementType)
            {
                case MovementType.ChaseMoveTarget: bank.moveVector = flat * d.moveInputScale; break;
                case MovementType.FleeMoveTarget: bank.moveVector = -flat * d.moveInputScale; break;
                case MovementType.StrafeMovetarget: bank.moveVector = Vector3.Cross(Vector3.up, flat) * d.moveInputScale; break;
                default: bank.moveVector = Vector3.zero; break;
            }
            Target aim = e.aimTarget;
            // Aim snaps to the target at once; the game smooths it with aimVectorDampTime and
            // aimVectorMaxSpeed, which nothing here reads.
            if (aim != null && aim.gameObject) bank.aimDirection = aim.position - self.aimOrigin;
            else if (d.aimType == AimType.MoveDirection && bank.moveVector.sqrMagnitude > 0f) bank.aimDirection = bank.moveVector;

            bool press = d.skillSlot != SkillSlot.None && d.buttonPressType != ButtonPressType.Abstain;
            if (press && d.activationRequiresTargetLoS && !LineOfSight(self, e.target)) press = false;
            if (press && d.activationRequiresAimTargetLoS && (aim == null || !aim.gameObject || !LineOfSight(self, aim))) press = false;
            if (press && d.activationRequiresAimConfirmation && aim != null && aim.gameObject
                && Vector3.Dot(bank.aimDirection, (aim.position - self.aimOrigin).normalized) < 0.95f) press = false;
            if (press)
            {
                ref InputBankTest.ButtonState button = ref Button(bank, d.skillSlot);
                button.down = d.buttonPressType == ButtonPressType.Hold || !button.wasDown;
            }
            bank.sprint.down = d.shouldSprint;
        }

        static ref InputBankTest.ButtonState Button(InputBankTest bank, SkillSlot slot)
        {
            switch (slot)
            {
                case SkillSlot.Primary: return ref bank.skill1;
                case SkillSlot.Secondary: return ref bank.skill2;
                case SkillSlot.Utility: return ref bank.skill3;
                default: return ref bank.skill4;
            }
        }

        public partial class Target
        {
            GameObject _gameObject;

            public Target(BaseAI owner) { }

            public GameObject gameObject
            {
                get => _gameObject ? _gameObject : null;
                set
                {
                    _gameObject = value;
                    characterBody = value ? value.GetComponent<CharacterBody>() : null;
                    healthComponent = characterBody ? characterBody.healthComponent : null;
                }
            }

            public CharacterBody characterBody { get; private set; }
            public HealthComponent healthComponent { get; private set; }
            public Vector3 position => characterBody ? characterBody.corePosition : _gameObject ? _gameObject.transform.position : Vector3.zero;
        }
    }
}
