// Stand-in for R2API.RecalculateStatsAPI: stat handlers run inside CharacterBody.RecalculateStats and fold into the stats.
using System;
using RoR2;

namespace R2API
{
    public static partial class RecalculateStatsAPI
    {
        public delegate void StatHookEventHandler(CharacterBody sender, StatHookEventArgs args);
        static StatHookEventHandler handlers;
        public static event StatHookEventHandler GetStatCoefficients { add => handlers += value; remove => handlers -= value; }
        static readonly BepInEx.Logging.ManualLogSource log = BepInEx.Logging.Logger.CreateLogSource("R2API.RecalculateStats");
        static RecalculateStatsAPI() { CharacterBody.onRecalculateStatsModifiers += Apply; }

        public partial class StatHookEventArgs
        {
            /// <summary>
            /// These args lack the shield, cooldown, jump power and crit damage terms that R2API's
            /// StatHookEventArgs carries, and Apply folds none of those into the body.
            /// </summary>
            public float baseHealthAdd, levelHealthAdd, healthMultAdd;
            public float baseRegenAdd, levelRegenAdd, regenMultAdd;
            public float baseMoveSpeedAdd, levelMoveSpeedAdd, moveSpeedMultAdd, moveSpeedReductionMultAdd;
            public int moveSpeedRootCount;
            public float baseDamageAdd, levelDamageAdd, damageMultAdd;
            public float baseAttackSpeedAdd, levelAttackSpeedAdd, attackSpeedMultAdd, attackSpeedReductionMultAdd;
            public float critAdd, levelCritAdd;
            public float armorAdd, levelArmorAdd, armorMultAdd;
        }

        // Raised after the body's base and level stats (times any multiplier of its own): R2API adds to the
        // base and level parts and, additively, to that multiplier, then divides by the reduction.
        static float Fold(float now, float basis, float add, float mult, float reduction = 0f)
        {
            float own = basis != 0f ? now / basis : 1f;
            return (basis != 0f ? basis + add : now + add) * (own + mult) / (1f + reduction);
        }

        static void Apply(CharacterBody b)
        {
            if (handlers == null) return;
            var a = new StatHookEventArgs();
            foreach (StatHookEventHandler h in handlers.GetInvocationList())
            {
                try { h(b, a); }
                catch (Exception e) { log.LogError(e); }
            }
            float up = Math.Max(0f, b.level - 1f);
            b.maxHealth = Fold(b.maxHealth, b.baseMaxHealth + b.levelMaxHealth * up, a.baseHealthAdd + a.levelHealthAdd * up, a.healthMultAdd);
            b.regen = Fold(b.regen, b.baseRegen + b.levelRegen * up, a.baseRegenAdd + a.levelRegenAdd * up, a.regenMultAdd);
            b.moveSpeed = a.moveSpeedRootCount > 0 ? 0f : Fold(b.moveSpeed, b.baseMoveSpeed + b.levelMoveSpeed * up,
                a.baseMoveSpeedAdd + a.levelMoveSpeedAdd * up, a.moveSpeedMultAdd, a.moveSpeedReductionMultAdd);
            b.damage = Fold(b.damage, b.baseDamage + b.levelDamage * up, a.baseDamageAdd + a.levelDamageAdd * up, a.damageMultAdd);
            b.attackSpeed = Fold(b.attackSpeed, b.baseAttackSpeed + b.levelAttackSpeed * up,
                a.baseAttackSpeedAdd + a.levelAttackSpeedAdd * up, a.attackSpeedMultAdd, a.attackSpeedReductionMultAdd);
            b.crit += a.critAdd + a.levelCritAdd * up;
            b.armor = (b.armor + a.armorAdd + a.levelArmorAdd * up) * (1f + a.armorMultAdd);
        }
    }
}
