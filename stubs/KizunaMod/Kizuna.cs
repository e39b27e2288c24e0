// Stand-in for KizunaMod, the shared library of the author's characters: SKELETON
using System;
using System.Collections.Generic;
using R2API;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace KizunaMod
{
    public static class Kizuna
    {
        public class Signal { public CharacterBody source; public Vector3 point; public float value; }
        public static void On(string name, Action<Signal> handler) => throw new NotImplementedException();
        public static void Raise(string name, Signal signal) => throw new NotImplementedException();
        public static string CharacterOf(CharacterBody body) => throw new NotImplementedException();
        public static bool Is(CharacterBody body, string character) => throw new NotImplementedException();
        public static List<CharacterBody> Partners(CharacterBody body, string character) => throw new NotImplementedException();
        public static bool Check(string name, CharacterBody body) => throw new NotImplementedException();
        public static IEnumerable<Vector3> Places(string name, CharacterBody owner) => throw new NotImplementedException();
        public static GameObject Shared(string name) => throw new NotImplementedException();
        public static void Thread(CharacterBody from, CharacterBody to) => throw new NotImplementedException();
        public static Vector3 Level(Vector3 direction, Vector3 fallback) => throw new NotImplementedException();
        public static void ShowWhile(BuffDef buff, Func<GameObject> visual) => throw new NotImplementedException();
        public static GameObject KuramaCloak() => throw new NotImplementedException();
    }
    public static class KizunaKit
    {
        public static DamageAPI.ModdedDamageType echo;
        public static IEnumerable<CharacterBody> PartnersNear(CharacterBody body, string character, Vector3 point, float radius) => throw new NotImplementedException();
        public static CharacterBody PartnerNear(CharacterBody body, string character, Vector3 point, float radius) => throw new NotImplementedException();
        public static bool Ready(CharacterBody a, CharacterBody b, string key, float gap) => throw new NotImplementedException();
        public static bool Alive(CharacterBody body) => throw new NotImplementedException();
        public static TeamIndex TeamOf(CharacterBody body) => throw new NotImplementedException();
        public static bool Burning(CharacterBody body) => throw new NotImplementedException();
        public static bool IsDot(DamageInfo info) => throw new NotImplementedException();
        public static bool IsEcho(DamageInfo info) => throw new NotImplementedException();
        public static void Blast(CharacterBody attacker, Vector3 position, float radius, float coefficient,
            Vector3 force = default, DamageType type = DamageType.Generic, float procCoefficient = 1f, float baseForce = 0f) => throw new NotImplementedException();
        public static void Line(CharacterBody attacker, Vector3 from, Vector3 direction, float length, float radius,
            float coefficient, Vector3 force) => throw new NotImplementedException();
        public static void Recharge(CharacterBody body, SkillSlot slot, float fraction) => throw new NotImplementedException();
        public static void Renew(CharacterBody body, BuffDef buff, float duration) => throw new NotImplementedException();
        public static GameObject GameVisual(string name) => throw new NotImplementedException();
    }
    public static class KizunaMarks
    {
        public static DamageAPI.ModdedDamageType enton, wind;
        public static bool Has(DamageInfo info, DamageAPI.ModdedDamageType mark) => throw new NotImplementedException();
    }
    public static class KizunaReactions
    {
        public static bool Touch(string element, CharacterBody source, Vector3 point, float radius) => throw new NotImplementedException();
    }
    public static class KizunaGifts
    {
        public static IEnumerable<CharacterBody> Givers(string character) => throw new NotImplementedException();
        public static IEnumerable<CharacterBody> Receivers(CharacterBody giver, float range) => throw new NotImplementedException();
        public static bool Receives(CharacterBody giver, CharacterBody receiver) => throw new NotImplementedException();
        public static void Give(CharacterBody giver, CharacterBody receiver, float duration) => throw new NotImplementedException();
        public static void Mark(CharacterBody receiver, string character, float duration) => throw new NotImplementedException();
    }
    public static class KizunaSkillList
    {
        public class Row { }
        public static void Register(string bodyName, Func<IEnumerable<Row>> rows) => throw new NotImplementedException();
        public static Row Key(Sprite icon, string nameToken, string descriptionToken, Color color, string keyLabel) => throw new NotImplementedException();
        public static Row Skill(SkillDef skill, Color color) => throw new NotImplementedException();
    }
    public static class Susanoo { public const int Perfect = 1; }   // or nested in KizunaGifts; see §9
}
