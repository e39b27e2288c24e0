// Stand-in for the game's HealthComponent: health, the damage pipeline (hooks, receivers, armour, reports, death), healing and regen.
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public partial class HealthComponent : NetworkBehaviour
    {
        public CharacterBody body;
        float _health;
        bool started;
        public float shield, barrier;
        public bool godMode;

        public float health { get { Init(); return _health; } set { Init(); if (!started) { started = true; lastFullHealth = fullHealth; } _health = value; } }
        public float fullHealth => body ? body.maxHealth : 100f;
        /// <summary>
        /// fullShield is fixed at zero in this stub, so shield only holds what is set directly,
        /// whereas the game's fullShield follows the body's maxShield.
        /// </summary>
        public float fullShield => 0f;
        public float fullCombinedHealth => fullHealth + fullShield;
        public float combinedHealth => health + shield + barrier;
        public bool alive => health > 0f;

        float lastFullHealth;

        void Init()
        {
            if (!body) body = GetComponent<CharacterBody>();
            if (!started && (!body || body.maxHealth > 0f)) { started = true; _health = lastFullHealth = fullHealth; }
        }

        void FixedUpdate()
        {
            // as the game's RecalculateStats: a raised maximum adds the difference, a lowered one caps
            if (alive && fullHealth != lastFullHealth) { _health = Mathf.Min(fullHealth, _health + Mathf.Max(0f, fullHealth - lastFullHealth)); lastFullHealth = fullHealth; }
            if (alive && body && body.regen > 0f && health < fullHealth) Heal(body.regen * Time.fixedDeltaTime, default, false);
        }

        public virtual void TakeDamage(DamageInfo damageInfo)
        {
            if (damageInfo != null) global::On.RoR2.HealthComponent.Run(this, damageInfo);
        }

        public virtual void TakeDamageProcess(DamageInfo damageInfo)
        {
            var d = damageInfo;
            if (d.rejected || !alive || godMode) return;
            var type = d.damageType.damageType;
            if (body && body.HasBuff(RoR2Content.Buffs.HiddenInvincibility) && (type & (DamageType.OutOfBounds | DamageType.VoidDeath)) == 0) d.rejected = true;
            if ((type & DamageType.FallDamage) != 0 && body && (body.bodyFlags & CharacterBody.BodyFlags.IgnoreFallDamage) != 0) d.rejected = true;
            foreach (var r in GetComponents<IOnIncomingDamageServerReceiver>()) r.OnIncomingDamageServer(d);
            if (d.rejected) return;

            float amount = d.damage;
            if (d.crit) amount *= 2f;
            if (body && (type & DamageType.BypassArmor) == 0)
            {
                float armor = body.armor;
                amount *= armor >= 0f ? 100f / (100f + armor) : 2f - 100f / (100f - armor);
            }
            amount = Mathf.Max(0f, amount);
            if ((type & DamageType.NonLethal) != 0) amount = Mathf.Min(amount, Mathf.Max(0f, combinedHealth - 1f));
            float before = combinedHealth;
            float rest = amount;
            float b = Mathf.Min(barrier, rest); barrier -= b; rest -= b;
            float s = Mathf.Min(shield, rest); shield -= s; rest -= s;
            health = Mathf.Max(0f, health - rest);
            if (d.force != Vector3.zero) TakeDamageForce(d);

            var report = new DamageReport(d, this, amount, before);
            if (d.procCoefficient > 0f && alive)
            {
                if ((type & DamageType.IgniteOnHit) != 0) DotController.InflictDot(gameObject, d.attacker, DotController.DotIndex.Burn, 4f * d.procCoefficient);
                var sosh = GetComponent<SetStateOnHurt>();
                if (sosh && (type & DamageType.Stun1s) != 0) sosh.SetStun(1f);
                if (sosh && (type & DamageType.Freeze2s) != 0) sosh.SetFrozen(2f * d.procCoefficient);
                if (body && (type & DamageType.SlowOnHit) != 0 && RoR2Content.Buffs.Slow50) body.AddTimedBuff(RoR2Content.Buffs.Slow50, 2f);
            }
            if (body) body.OnTakeDamageServer(report);
            GlobalEventManager.ServerDamageDealt(report);
            if (!alive && before > 0f) GlobalEventManager.OnCharacterDeath(report);
        }

        public virtual void TakeDamageForce(DamageInfo damageInfo, bool alwaysApply = false, bool disableAirControlUntilCollision = false)
            => TakeDamageForce(damageInfo.force, alwaysApply, disableAirControlUntilCollision);

        public virtual void TakeDamageForce(Vector3 force, bool alwaysApply = false, bool disableAirControlUntilCollision = false)
        {
            var motor = GetComponent<CharacterMotor>();
            if (motor) motor.ApplyForce(force, alwaysApply, disableAirControlUntilCollision);
        }

        public virtual float Heal(float amount, ProcChainMask procChainMask, bool nonRegen = true)
        {
            if (!alive || amount <= 0f) return 0f;
            float before = health;
            health = Mathf.Min(fullHealth, before + amount);
            return health - before;
        }

        public virtual float HealFraction(float fraction, ProcChainMask procChainMask) => Heal(fraction * fullHealth, procChainMask);
    }
}
