// Stand-in for KizunaMod's Kizuna: the signal bus, character keys, partners and what other characters register.
using System;
using System.Collections.Generic;
using BepInEx.Logging;
using RoR2;
using UnityEngine;

namespace KizunaMod
{
    public static class Kizuna
    {
        public class Signal { public CharacterBody source; public Vector3 point; public float value; }

        internal static readonly ManualLogSource log = BepInEx.Logging.Logger.CreateLogSource("KizunaMod");
        static readonly Dictionary<string, List<Action<Signal>>> handlers = new Dictionary<string, List<Action<Signal>>>();
        static readonly HashSet<(string, CharacterBody)> checks = new HashSet<(string, CharacterBody)>();
        static readonly Dictionary<(string, CharacterBody), List<Vector3>> places = new Dictionary<(string, CharacterBody), List<Vector3>>();
        static readonly Dictionary<string, GameObject> shared = new Dictionary<string, GameObject>();
        static readonly List<(BuffDef buff, Func<GameObject> visual)> shows = new List<(BuffDef, Func<GameObject>)>();
        static readonly Dictionary<(CharacterBody, BuffDef), GameObject> shown = new Dictionary<(CharacterBody, BuffDef), GameObject>();
        public static readonly List<(CharacterBody from, CharacterBody to)> threads = new List<(CharacterBody, CharacterBody)>();
        public static event Action<string, Signal> onRaised;
        public static event Action<CharacterBody, CharacterBody> onThread;
        public const string prefix = "Quanenia";

        static Kizuna() { Run.onRunDestroyGlobal += run => { checks.Clear(); places.Clear(); threads.Clear(); KizunaKit.Forget(); KizunaGifts.Forget(); }; CharacterBody.onBuffCountChanged += Show; }

        public static void On(string name, Action<Signal> handler)
        {
            if (!handlers.TryGetValue(name, out var list)) handlers[name] = list = new List<Action<Signal>>();
            list.Add(handler);
        }

        public static void Raise(string name, Signal signal)
        {
            onRaised?.Invoke(name, signal);
            if (!handlers.TryGetValue(name, out var list)) return;
            foreach (var handler in list.ToArray())
            {
                try { handler(signal); }
                catch (Exception e) { log.LogError($"{name}: {e}"); }
            }
        }

        // Character key: the body's name without "(Clone)" and without the author's prefix, so the
        // registered "QuaneniaMadaraBody" and the "MadaraBody" the bonds ask for meet.
        public static string Key(string name)
        {
            if (name == null) return null;
            name = name.Replace("(Clone)", "").Trim();
            return name.StartsWith(prefix) ? name.Substring(prefix.Length) : name;
        }
        public static string CharacterOf(CharacterBody body) => body ? Key(body.name) : null;
        public static bool Is(CharacterBody body, string character) => body && CharacterOf(body) == Key(character);

        // Other live bodies of the body's team that are that character, in the order the game lists them.
        public static List<CharacterBody> Partners(CharacterBody body, string character)
        {
            var list = new List<CharacterBody>();
            if (!body) return list;
            TeamIndex team = KizunaKit.TeamOf(body);
            foreach (CharacterBody other in CharacterBody.readOnlyInstancesList)
                if (other && other != body && KizunaKit.Alive(other) && KizunaKit.TeamOf(other) == team && Is(other, character)) list.Add(other);
            return list;
        }

        // Host side, as the other characters' mods would call: mark a body under a check name, add a
        // place a body owns under a name, share a prefab under a name.
        public static void SetCheck(string name, CharacterBody body, bool on) { if (on) checks.Add((name, body)); else checks.Remove((name, body)); }
        public static bool Check(string name, CharacterBody body) => body && checks.Contains((name, body));

        public static void AddPlace(string name, CharacterBody owner, Vector3 place)
        {
            if (!places.TryGetValue((name, owner), out var list)) places[(name, owner)] = list = new List<Vector3>();
            list.Add(place);
        }
        public static IEnumerable<Vector3> Places(string name, CharacterBody owner)
            => owner && places.TryGetValue((name, owner), out var list) ? list.ToArray() : new Vector3[0];

        public static void Share(string name, GameObject prefab) => shared[name] = prefab;
        public static GameObject Shared(string name) => shared.TryGetValue(name, out var prefab) && prefab ? prefab : null;

        // The visible link from the partner who lends to the one who benefits: kept for the host.
        public static void Thread(CharacterBody from, CharacterBody to)
        {
            threads.Add((from, to));
            onThread?.Invoke(from, to);
        }

        public static Vector3 Level(Vector3 direction, Vector3 fallback)
        {
            direction.y = 0f;
            if (direction.sqrMagnitude > 0.0001f) return direction.normalized;
            fallback.y = 0f;
            return fallback.sqrMagnitude > 0.0001f ? fallback.normalized : Vector3.forward;
        }

        // Visuals shown while a body holds the buff: when the body gains it, a copy of the visual's prefab
        // (if it gives one) is put on the body; the copy is taken away when the buff goes.
        public static void ShowWhile(BuffDef buff, Func<GameObject> visual) => shows.Add((buff, visual));

        static void Show(CharacterBody body, BuffIndex index, int count)
        {
            foreach (var (buff, visual) in shows)
            {
                if (!buff || buff.buffIndex != index) continue;
                shown.TryGetValue((body, buff), out GameObject copy);
                if (count > 0 && !copy && visual() is GameObject prefab && prefab)
                {
                    shown[(body, buff)] = UnityEngine.Object.Instantiate(prefab, body.transform);
                    log.LogInfo($"showing {prefab.name} on {body.name}");
                }
                else if (count <= 0 && copy)
                {
                    UnityEngine.Object.Destroy(copy);
                    shown.Remove((body, buff));
                }
            }
        }

        public static GameObject KuramaCloak() => Shared("Kizuna.KuramaCloak");
    }
}
