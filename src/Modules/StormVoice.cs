using System.Collections.Generic;
using System.IO;
using System.Linq;
using MadaraMod.Survivors.Madara;
using RoR2;
using UnityEngine;

namespace MadaraMod.Modules
{
    // His voice lines and sound effects, posted by event name on the speaker.
    public static class StormVoice
    {
        // A settled line holds its speaker this long: barks meanwhile are dropped.
        public const float settleTime = 2.5f;

        private static readonly HashSet<string> loaded = new HashSet<string>();
        private static readonly Dictionary<string[], int> turns = new Dictionary<string[], int>();

        // Loads the mod's sound banks from beside the plug-in's dll; a missing one is noted, and for a
        // missing sound-effects bank the stock sounds stand in.
        public static void Init(string[] soundbankFiles)
        {
            string folder = Path.GetDirectoryName(typeof(StormVoice).Assembly.Location);
            foreach (string file in soundbankFiles)
            {
                string path = Path.Combine(folder, file);
                if (File.Exists(path) && AkSoundEngine.LoadBank(path, out uint bank) == AKRESULT.AK_Success) loaded.Add(file);
                else Log.Warning("sound bank " + file + " not found" + (file == MadaraSfx.resource ? "; stock sounds stand in" : ""));
            }
        }

        // One of his own effects when his sfx bank is loaded, else the stock fallback event.
        public static string Sfx(string[] pool, string fallback) =>
            pool != null && pool.Length > 0 && loaded.Contains(MadaraSfx.resource) ? pool[Random.Range(0, pool.Length)] : fallback;

        // With the given chance, one of the lines at random. A settled line cuts off what the speaker
        // is saying and holds it for settleTime; a bark is dropped while a settled line holds.
        public static void Say(GameObject speaker, string[] lines, float chance = 1f, bool settle = false)
        {
            if (!speaker || lines == null || lines.Length == 0 || chance < 1f && Random.value > chance) return;
            VoiceBox.Post(speaker, lines[Random.Range(0, lines.Length)], settle);
        }

        // The lines in turn, each call the next.
        public static void SayInTurn(GameObject speaker, string[] lines)
        {
            if (!speaker || lines == null || lines.Length == 0) return;
            turns.TryGetValue(lines, out int turn);
            turns[lines] = turn + 1;
            VoiceBox.Post(speaker, lines[turn % lines.Length], false);
        }
    }

    // What each speaker is saying now.
    public static class VoiceBox
    {
        private struct Line
        {
            public uint id;
            public float settledUntil;
        }

        private static readonly Dictionary<GameObject, Line> speaking = new Dictionary<GameObject, Line>();

        internal static void Post(GameObject speaker, string line, bool settle)
        {
            if (speaking.Count > 64) foreach (GameObject gone in speaking.Keys.Where(k => !k).ToList()) speaking.Remove(gone);
            speaking.TryGetValue(speaker, out Line now);
            if (!settle && Time.unscaledTime < now.settledUntil) return;
            if (settle) Hush(speaker);
            uint id = Util.PlaySound(line, speaker);
            speaking[speaker] = new Line { id = id, settledUntil = settle ? Time.unscaledTime + StormVoice.settleTime : now.settledUntil };
        }

        // Stops the line the speaker is saying.
        public static void Hush(GameObject speaker)
        {
            if (!speaker || !speaking.TryGetValue(speaker, out Line now)) return;
            if (now.id != 0) AkSoundEngine.StopPlayingID(now.id);
            speaking.Remove(speaker);
        }
    }
}
