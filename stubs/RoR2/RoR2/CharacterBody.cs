// Stand-in for the game's CharacterBody: base and level stats, buffs and timed buffs, positions, flags and links.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EntityStates;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public partial class CharacterBody : NetworkBehaviour
    {
        static readonly List<CharacterBody> instancesList = new List<CharacterBody>();
        public uint skinIndex;
        static readonly ReadOnlyCollection<CharacterBody> readOnlyList = instancesList.AsReadOnly();
        // Bodies that stopped running (destroyed, disabled, or turned into prefabs) are dropped when the list is read.
        public static ReadOnlyCollection<CharacterBody> readOnlyInstancesList { get { instancesList.RemoveAll(b => !b || !b.isActiveAndEnabled); return readOnlyList; } }

        // R2API's stat hook: raised in RecalculateStats after the base and level stats, before sprint and clamps.
        public static event Action<CharacterBody> onRecalculateStatsModifiers;
        // Host side: a buff's count changed (body, buff, new count).
        public static event Action<CharacterBody, BuffIndex, int> onBuffCountChanged;

        public string baseNameToken, subtitleNameToken;
        public Texture portraitIcon;
        public Color bodyColor = Color.white;
        public GameObject preferredPodPrefab, defaultCrosshairPrefab;
        public SerializableEntityStateType preferredInitialStateType;
        public BodyFlags bodyFlags;
        public Transform coreTransform, aimOriginTransform;

        public float baseMaxHealth = 100f, baseRegen = 1f, baseMoveSpeed = 7f, baseAcceleration = 80f,
            baseJumpPower = 15f, baseDamage = 12f, baseAttackSpeed = 1f, baseCrit = 1f, baseArmor;
        public float levelMaxHealth = 30f, levelRegen = 0.2f, levelMoveSpeed, levelJumpPower,
            levelDamage = 2.4f, levelAttackSpeed, levelCrit, levelArmor;
        public int baseJumpCount = 1;
        public float sprintingSpeedMultiplier = 1.45f;

        float _level = 1f;
        public float level { get => _level; set { _level = value; statsDirty = true; } }
        public float maxHealth { get; set; }
        public float regen { get; set; }
        public float moveSpeed { get; set; }
        public float acceleration { get; set; }
        public float jumpPower { get; set; }
        public int maxJumpCount { get; set; }
        public float damage { get; set; }
        public float attackSpeed { get; set; } = 1f;
        public float crit { get; set; }
        public float armor { get; set; }
        public bool statsDirty;

        public BodyIndex bodyIndex { get; set; } = BodyIndex.None;
        public GameObject masterObject { get; set; }
        public CharacterMaster master => masterObject ? masterObject.GetComponent<CharacterMaster>() : null;
        public HealthComponent healthComponent => GetComponent<HealthComponent>();
        public TeamComponent teamComponent => GetComponent<TeamComponent>();
        public InputBankTest inputBank => GetComponent<InputBankTest>();
        public CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        public CharacterDirection characterDirection => GetComponent<CharacterDirection>();
        public ModelLocator modelLocator => GetComponent<ModelLocator>();
        public SkillLocator skillLocator => GetComponent<SkillLocator>();
        public bool isPlayerControlled { get { var m = master; return m && m.playerCharacterMasterController; } }
        public bool isBoss { get { var m = master; return m && m.isBoss; } }
        /// <summary>
        /// Always true in this stub; in the game this follows the body's network authority, so it
        /// is false on a client that does not control the body.
        /// </summary>
        public bool hasEffectiveAuthority => true;

        int[] buffs = new int[0];
        List<TimedBuff> timedBuffs = new List<TimedBuff>();
        bool sprinting;
        public float aimTimer, outOfCombatStopwatch = 100f;

        public bool isSprinting
        {
            get => sprinting;
            set { if (sprinting == value) return; sprinting = value; RecalculateStats(); }
        }
        public bool shouldAim => aimTimer > 0f && !sprinting;
        public bool outOfCombat => outOfCombatStopwatch >= 5f;
        public void SetAimTimer(float duration) => aimTimer = duration;

        CapsuleCollider capsule => GetComponent<CapsuleCollider>();
        public float radius { get { var c = capsule; return c ? c.radius * Mathf.Max(transform.lossyScale.x, transform.lossyScale.z) : 1f; } }
        public float bestFitRadius { get { var c = capsule; return Mathf.Max(radius, c ? c.height * 0.5f * transform.lossyScale.y : 0f); } }
        public Vector3 corePosition => coreTransform ? coreTransform.position : capsule ? transform.TransformPoint(capsule.center) : transform.position;
        public Vector3 footPosition
        {
            get
            {
                var c = capsule;
                if (!c) return transform.position;
                return transform.TransformPoint(c.center) - new Vector3(0f, c.height * 0.5f * transform.lossyScale.y, 0f);
            }
        }
        public Vector3 aimOrigin => aimOriginTransform ? aimOriginTransform.position : corePosition;

        static CharacterBody()
        {
            GlobalEventManager.onServerDamageDealt += report =>
            {
                if (report == null) return;
                if (report.attackerBody) report.attackerBody.outOfCombatStopwatch = 0f;
                if (report.victimBody) report.victimBody.OnTakeDamageServer(report);
            };
        }

        public void Awake()
        {
            buffs = new int[0];
            timedBuffs = new List<TimedBuff>();
            BaseStats();
            FinishStats();
        }

        public void Start()
        {
            RecalculateStats();
        }

        public void OnEnable() { if (!instancesList.Contains(this)) instancesList.Add(this); }
        public void OnDisable() => instancesList.Remove(this);

        public void OnDestroy()
        {
            instancesList.Remove(this);
            var m = master;
            if (m) m.OnBodyDestroyed(this);
        }

        public void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            aimTimer = Mathf.Max(0f, aimTimer - dt);
            outOfCombatStopwatch += dt;
            for (int i = timedBuffs.Count - 1; i >= 0; i--)
            {
                if (i >= timedBuffs.Count) continue;
                TimedBuff t = timedBuffs[i];
                t.timer -= dt;
                if (t.timer > 0f) continue;
                timedBuffs.RemoveAt(i);
                RemoveBuff(t.buffIndex);
            }
            if (statsDirty) RecalculateStats();
        }

        public void OnTakeDamageServer(DamageReport damageReport)
        {
            outOfCombatStopwatch = 0f;
        }

        public void OnSkillActivated(GenericSkill skill)
        {
            if (skill && skill.isCombatSkill) outOfCombatStopwatch = 0f;
        }

        public bool RollCrit() => crit >= 100f || (crit > 0f && UnityEngine.Random.value * 100f < crit);

        /// <summary>
        /// Only the base and level stats and the hook's changes apply here; in the game
        /// RecalculateStats also folds in the body's items and buffs, so in this stub buff counts
        /// alone change no stat.
        /// </summary>
        public void RecalculateStats()
        {
            statsDirty = false;
            BaseStats();
            onRecalculateStatsModifiers?.Invoke(this);
            FinishStats();
        }

        void BaseStats()
        {
            float l = Mathf.Max(0f, level - 1f);
            maxHealth = baseMaxHealth + levelMaxHealth * l;
            regen = baseRegen + levelRegen * l;
            moveSpeed = baseMoveSpeed + levelMoveSpeed * l;
            jumpPower = baseJumpPower + levelJumpPower * l;
            maxJumpCount = baseJumpCount;
            damage = baseDamage + levelDamage * l;
            attackSpeed = baseAttackSpeed + levelAttackSpeed * l;
            crit = baseCrit + levelCrit * l;
            armor = baseArmor + levelArmor * l;
        }

        void FinishStats()
        {
            acceleration = baseMoveSpeed > 0f ? baseAcceleration * moveSpeed / baseMoveSpeed : baseAcceleration;
            if (sprinting) moveSpeed *= sprintingSpeedMultiplier;
            maxHealth = Mathf.Max(1f, maxHealth);
            moveSpeed = Mathf.Max(0f, moveSpeed);
            attackSpeed = Mathf.Max(0.1f, attackSpeed);
            maxJumpCount = Mathf.Max(0, maxJumpCount);
        }

        // Buffs, counted by index.
        public int GetBuffCount(BuffIndex buffType) => buffType >= 0 && (int)buffType < buffs.Length ? buffs[(int)buffType] : 0;
        public int GetBuffCount(BuffDef buffDef) => buffDef ? GetBuffCount(buffDef.buffIndex) : 0;
        public bool HasBuff(BuffIndex buffType) => GetBuffCount(buffType) > 0;
        public bool HasBuff(BuffDef buffDef) => buffDef && HasBuff(buffDef.buffIndex);
        public void AddBuff(BuffIndex buffType) => SetBuffCount(buffType, GetBuffCount(buffType) + 1);
        public void AddBuff(BuffDef buffDef) { if (buffDef) AddBuff(buffDef.buffIndex); }
        public void RemoveBuff(BuffIndex buffType) { if (GetBuffCount(buffType) > 0) SetBuffCount(buffType, GetBuffCount(buffType) - 1); }
        public void RemoveBuff(BuffDef buffDef) { if (buffDef) RemoveBuff(buffDef.buffIndex); }

        /// <summary>
        /// This stub has no server check and no network sync; in the game buff counts are changed
        /// on the server and sent to clients.
        /// </summary>
        public void SetBuffCount(BuffIndex buffType, int newCount)
        {
            if (buffType < 0) return;
            newCount = Mathf.Max(0, newCount);
            if (GetBuffCount(buffType) == newCount) return;
            if ((int)buffType >= buffs.Length) Array.Resize(ref buffs, (int)buffType + 1);
            buffs[(int)buffType] = newCount;
            RecalculateStats();
            onBuffCountChanged?.Invoke(this, buffType, newCount);
        }

        public void AddTimedBuff(BuffDef buffDef, float duration)
        {
            if (!buffDef || buffDef.buffIndex < 0) return;
            BuffIndex index = buffDef.buffIndex;
            if (!buffDef.canStack)
            {
                foreach (var t in timedBuffs)
                    if (t.buffIndex == index) { t.timer = Mathf.Max(t.timer, duration); t.totalDuration = Mathf.Max(t.totalDuration, duration); return; }
                if (HasBuff(index)) return;
            }
            timedBuffs.Add(new TimedBuff { buffIndex = index, timer = duration, totalDuration = duration });
            AddBuff(index);
        }

        public void ClearTimedBuffs(BuffIndex buffType)
        {
            for (int i = timedBuffs.Count - 1; i >= 0; i--)
            {
                if (i >= timedBuffs.Count || timedBuffs[i].buffIndex != buffType) continue;
                timedBuffs.RemoveAt(i);
                RemoveBuff(buffType);
            }
        }

        public void ClearTimedBuffs(BuffDef buffDef) { if (buffDef) ClearTimedBuffs(buffDef.buffIndex); }

        public ReadOnlyCollection<TimedBuff> timedBuffsList => timedBuffs.AsReadOnly();

        public class TimedBuff
        {
            public BuffIndex buffIndex;
            public float timer, totalDuration;
        }

        [Flags]
        public enum BodyFlags : uint
        {
            None = 0, IgnoreFallDamage = 1, Mechanical = 2, Masterless = 4, ImmuneToGoo = 8, ImmuneToExecutes = 16,
            SprintAnyDirection = 32, ResistantToAOE = 64, HasBackstabPassive = 128, HasBackstabImmunity = 256, OverheatImmune = 512,
            Void = 1024, ImmuneToVoidDeath = 2048, IgnoreItemUpdates = 4096, Devotion = 8192, IgnoreKnockup = 16384,
        }
    }
}
