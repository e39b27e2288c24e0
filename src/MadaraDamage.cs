/*
 * Reserves twelve modded damage types and hooks server damage events so that hits carrying some of
 * them cause extra effects: a hold, an entangle or a heal. Init must run before any attack uses
 * these fields, since they are only assigned there, and Tag maps a hit to a display label by
 * checking the types in a fixed order.
 */
using MadaraMod.Survivors.Madara.Components;
using R2API;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    public static class MadaraDamage
    {
        public static DamageAPI.ModdedDamageType gust;

        public static DamageAPI.ModdedDamageType fire;

        public static DamageAPI.ModdedDamageType meteor;

        public static DamageAPI.ModdedDamageType reflected;

        public static DamageAPI.ModdedDamageType susanoo;

        public static DamageAPI.ModdedDamageType magatama;

        public static DamageAPI.ModdedDamageType mountainCut;

        public static DamageAPI.ModdedDamageType grab;

        public static DamageAPI.ModdedDamageType wood;

        public static DamageAPI.ModdedDamageType woodBind;

        public static DamageAPI.ModdedDamageType dragon;

        public static DamageAPI.ModdedDamageType dragonDrain;

        public static void Init()
        {
            wood = DamageAPI.ReserveDamageType();
            woodBind = DamageAPI.ReserveDamageType();
            dragon = DamageAPI.ReserveDamageType();
            dragonDrain = DamageAPI.ReserveDamageType();
            gust = DamageAPI.ReserveDamageType();
            fire = DamageAPI.ReserveDamageType();
            meteor = DamageAPI.ReserveDamageType();
            reflected = DamageAPI.ReserveDamageType();
            susanoo = DamageAPI.ReserveDamageType();
            magatama = DamageAPI.ReserveDamageType();
            mountainCut = DamageAPI.ReserveDamageType();
            grab = DamageAPI.ReserveDamageType();
            GlobalEventManager.onServerDamageDealt += OnServerDamageDealt;
        }

        private static void OnServerDamageDealt(DamageReport report)
        {
            // Returns early unless the report has damage info and both bodies, so the checks below
            // can use victimBody and attackerBody freely.
            if (report?.damageInfo == null || !report.victimBody || !report.attackerBody)
            {
                return;
            }
            // Each type is checked on its own, so one hit carrying several types gets every
            // matching effect; the grab skips bosses and dead victims.
            if (Is(report.damageInfo, grab) && report.victim && report.victim.alive && !report.victimBody.isBoss)
            {
                SusanooHold.Seize(report.victimBody, report.attackerBody, MadaraStaticValues.grabHold);
            }
            if (Is(report.damageInfo, woodBind) && report.victim && report.victim.alive)
            {
                report.victimBody.AddTimedBuff(RoR2Content.Buffs.Entangle, MadaraStaticValues.woodBindTime);
            }
            if (Is(report.damageInfo, dragon) && report.victim && report.victim.alive)
            {
                // The dragon entangle uses a fixed 1.3000001 s instead of the woodBindTime used
                // for woodBind.
                report.victimBody.AddTimedBuff(RoR2Content.Buffs.Entangle, 1.3000001f);
            }
            // The drain heals the attacker even when the hit killed the victim, since no alive
            // check is made here.
            if (Is(report.damageInfo, dragonDrain) && report.attackerBody.healthComponent)
            {
                report.attackerBody.healthComponent.HealFraction(MadaraStaticValues.dragonDrainHeal, default(ProcChainMask));
            }
        }

        /// <summary>
        /// Also false for null damage info, so callers may pass a missing DamageInfo.
        /// </summary>
        public static bool Is(DamageInfo damageInfo, DamageAPI.ModdedDamageType type)
        {
            return damageInfo != null && DamageAPI.HasModdedDamageType(damageInfo, type);
        }

        /// <summary>
        /// Returns the label of the first matching type in this order, or null when none match; a
        /// hit tagged both gust and fire reads as the wind label, and grab has no label at all.
        /// </summary>
        public static string Tag(DamageInfo damageInfo)
        {
            if (Is(damageInfo, gust))
            {
                return "Uchiha Gaeshi wind";
            }
            if (Is(damageInfo, fire))
            {
                return "Majestic Destroyer Flame";
            }
            if (Is(damageInfo, meteor))
            {
                return "Tengai Shinsei";
            }
            if (Is(damageInfo, reflected))
            {
                return "Shot turned back";
            }
            if (Is(damageInfo, susanoo))
            {
                return "Susanoo";
            }
            if (Is(damageInfo, magatama))
            {
                return "Yasaka Magatama";
            }
            if (Is(damageInfo, mountainCut))
            {
                return "Mountain cut";
            }
            if (Is(damageInfo, dragon) || Is(damageInfo, dragonDrain))
            {
                return "Wood Dragon";
            }
            if (Is(damageInfo, wood) || Is(damageInfo, woodBind))
            {
                return "Wood Release";
            }
            return null;
        }
    }
}
