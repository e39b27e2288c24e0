// Stand-in for KizunaMod's KizunaKit, KizunaMarks and KizunaReactions: partner searches, gates, echo attacks, marks.
using System;
using System.Collections.Generic;
using System.Linq;
using R2API;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace KizunaMod
{
    public static class KizunaKit
    {
        public static DamageAPI.ModdedDamageType echo = DamageAPI.ReserveDamageType();
        static readonly Dictionary<(CharacterBody, CharacterBody, string), float> stamps = new Dictionary<(CharacterBody, CharacterBody, string), float>();
        internal static void Forget() => stamps.Clear();

        public static IEnumerable<CharacterBody> PartnersNear(CharacterBody body, string character, Vector3 point, float radius)
            => Kizuna.Partners(body, character).Where(b => (b.corePosition - point).sqrMagnitude <= radius * radius)
                .OrderBy(b => (b.corePosition - point).sqrMagnitude).ToList();
        public static CharacterBody PartnerNear(CharacterBody body, string character, Vector3 point, float radius)
            => PartnersNear(body, character, point, radius).FirstOrDefault();

        // True at most once per gap seconds for each (a, b, key); half a fixed step of slack, so a float clock
        // late in a run still counts exactly gap later as ready.
        public static bool Ready(CharacterBody a, CharacterBody b, string key, float gap)
        {
            float now = Time.fixedTime;
            if (stamps.TryGetValue((a, b, key), out float last) && now - last < gap - 0.01f) return false;
            stamps[(a, b, key)] = now;
            return true;
        }

        public static bool Alive(CharacterBody body) => body && body.healthComponent && body.healthComponent.alive;
        public static TeamIndex TeamOf(CharacterBody body) => body && body.teamComponent ? body.teamComponent.teamIndex : TeamIndex.None;
        public static bool Burning(CharacterBody body) => body && RoR2Content.Buffs.OnFire && body.HasBuff(RoR2Content.Buffs.OnFire);
        public static bool IsDot(DamageInfo info) => info != null && (info.damageType.damageType & DamageType.DoT) != 0;
        public static bool IsEcho(DamageInfo info) => info != null && info.HasModdedDamageType(echo);

        public static void Blast(CharacterBody attacker, Vector3 position, float radius, float coefficient,
            Vector3 force = default, DamageType type = DamageType.Generic, float procCoefficient = 1f, float baseForce = 0f)
        {
            if (!attacker) return;
            var blast = new BlastAttack
            {
                attacker = attacker.gameObject, inflictor = attacker.gameObject, teamIndex = TeamOf(attacker),
                attackerFiltering = AttackerFiltering.NeverHitSelf, position = position, radius = radius,
                falloffModel = BlastAttack.FalloffModel.None, baseDamage = coefficient * attacker.damage, crit = attacker.RollCrit(),
                bonusForce = force, baseForce = baseForce, damageType = type, procCoefficient = procCoefficient,
            };
            blast.AddModdedDamageType(echo);
            blast.Fire();
        }

        // A box radius*2 wide and high, length long, from `from` along `direction`; each target is hit once.
        public static void Line(CharacterBody attacker, Vector3 from, Vector3 direction, float length, float radius,
            float coefficient, Vector3 force)
        {
            if (!attacker || direction.sqrMagnitude < 0.0001f) return;
            direction.Normalize();
            var holder = new GameObject("KizunaLine");
            holder.transform.position = from + direction * (length * 0.5f);
            holder.transform.rotation = Quaternion.LookRotation(direction);
            holder.transform.localScale = new Vector3(radius * 2f, radius * 2f, length);
            var group = holder.AddComponent<HitBoxGroup>();
            group.hitBoxes = new[] { holder.AddComponent<HitBox>() };
            var attack = new OverlapAttack
            {
                attacker = attacker.gameObject, inflictor = attacker.gameObject, teamIndex = TeamOf(attacker),
                damage = coefficient * attacker.damage, isCrit = attacker.RollCrit(), forceVector = force,
                procCoefficient = 1f, hitBoxGroup = group, damageType = DamageType.Generic,
            };
            attack.AddModdedDamageType(echo);
            attack.Fire();
            UnityEngine.Object.Destroy(holder);
        }

        // `amount` whole charges of the skill now in that slot (1 = one stock).
        public static void Recharge(CharacterBody body, SkillSlot slot, float amount)
        {
            GenericSkill skill = body && body.skillLocator ? body.skillLocator.GetSkill(slot) : null;
            if (skill) skill.RunRecharge(amount * skill.finalRechargeInterval);
        }

        public static void Renew(CharacterBody body, BuffDef buff, float duration)
        {
            if (!body || !buff) return;
            bool held = false;
            foreach (var t in body.timedBuffsList)
                if (t.buffIndex == buff.buffIndex) { t.timer = t.totalDuration = duration; held = true; }
            if (!held) body.AddTimedBuff(buff, duration);
        }

        public static GameObject GameVisual(string name) => Addressables.LoadAssetAsync<GameObject>(name).WaitForCompletion();
    }

    public static class KizunaMarks
    {
        public static DamageAPI.ModdedDamageType enton = DamageAPI.ReserveDamageType(), wind = DamageAPI.ReserveDamageType();
        public static bool Has(DamageInfo info, DamageAPI.ModdedDamageType mark) => info != null && info.HasModdedDamageType(mark);
    }

    public static class KizunaReactions
    {
        static readonly Dictionary<string, List<Func<CharacterBody, Vector3, float, bool>>> reactors = new Dictionary<string, List<Func<CharacterBody, Vector3, float, bool>>>();

        // Another character's mod registers what reacts to an element (Haku's ice, a wind technique, …).
        public static void Register(string element, Func<CharacterBody, Vector3, float, bool> reactor)
        {
            if (!reactors.TryGetValue(element, out var list)) reactors[element] = list = new List<Func<CharacterBody, Vector3, float, bool>>();
            list.Add(reactor);
        }

        public static bool Touch(string element, CharacterBody source, Vector3 point, float radius)
        {
            if (!reactors.TryGetValue(element, out var list)) return false;
            bool reacted = false;
            foreach (var reactor in list.ToArray())
            {
                try { reacted |= reactor(source, point, radius); }
                catch (Exception e) { Kizuna.log.LogError($"{element}: {e}"); }
            }
            return reacted;
        }
    }
}
