// Stand-in for KizunaMod's KizunaGifts (who gives a ward to whom) and KizunaSkillList (lobby rows per body).
using System;
using System.Collections.Generic;
using System.Linq;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace KizunaMod
{
    public static class KizunaGifts
    {
        public static class Susanoo { public const int Perfect = 1; }
        public const float defaultRange = 40f;
        static readonly Dictionary<CharacterBody, float> reach = new Dictionary<CharacterBody, float>();
        static readonly Dictionary<(CharacterBody, string), float> held = new Dictionary<(CharacterBody, string), float>();
        internal static void Forget() { reach.Clear(); held.Clear(); }

        public static IEnumerable<CharacterBody> Givers(string character)
            => CharacterBody.readOnlyInstancesList.Where(b => KizunaKit.Alive(b) && Kizuna.Is(b, character)).ToList();

        public static IEnumerable<CharacterBody> Receivers(CharacterBody giver, float range)
        {
            if (!giver) return new CharacterBody[0];
            reach[giver] = range;
            return CharacterBody.readOnlyInstancesList.Where(b => Receives(giver, b)).ToList();
        }

        // Within the range the giver last handed out to (40 before any).
        public static bool Receives(CharacterBody giver, CharacterBody receiver)
        {
            if (!giver || !receiver || receiver == giver || !KizunaKit.Alive(receiver) || KizunaKit.TeamOf(receiver) != KizunaKit.TeamOf(giver)) return false;
            float range = reach.TryGetValue(giver, out float r) ? r : defaultRange;
            return (receiver.corePosition - giver.corePosition).sqrMagnitude <= range * range;
        }

        public static void Give(CharacterBody giver, CharacterBody receiver, float duration)
        {
            Mark(receiver, Kizuna.CharacterOf(giver), duration);
            Kizuna.Thread(giver, receiver);
        }

        public static void Mark(CharacterBody receiver, string character, float duration) => held[(receiver, Kizuna.Key(character))] = Time.fixedTime + duration;
    }

    public static class KizunaSkillList
    {
        public class Row
        {
            public string keyLabel;
            public SkillDef skill;
        }
        static readonly Dictionary<string, Func<IEnumerable<Row>>> lists = new Dictionary<string, Func<IEnumerable<Row>>>();

        public static void Register(string bodyName, Func<IEnumerable<Row>> rows) => lists[bodyName] = rows;
        public static Row Key(Sprite icon, string nameToken, string descriptionToken, Color color, string keyLabel)
            => new Row { keyLabel = keyLabel };
        public static Row Skill(SkillDef skill, Color color)
            => new Row { skill = skill };

        // Host side: the rows of a body's lobby list, built now.
        public static List<Row> Rows(string bodyName) => lists.TryGetValue(bodyName, out var rows) ? rows().ToList() : new List<Row>();
    }
}
