// The example: loads the mod as the loader does, starts a run, and runs a script of commands, one a line
// (from the file named on the command line, else standard input; '#' starts a comment). See README.md.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace MadaraExample
{
    /// <summary>
    /// Reads a script one line at a time. Run dispatches each line's tokens to a Host method or a
    /// Kizuna call, and Show prints a body's state.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The config folder sits under the program's own base directory.
            var host = Host.Load(Path.Combine(AppContext.BaseDirectory, "config"));
            Registered();
            host.NewRun();
            // The random state is seeded after the run starts, so the same script draws the same
            // random numbers on every run.
            UnityEngine.Random.InitState(1);
            TextReader script = args.Length > 0 ? new StringReader(File.ReadAllText(args[0])) : Console.In;
            string line;
            while ((line = script.ReadLine()) != null)
            {
                // Text after the first '#' is dropped and the rest trimmed. Blank lines are
                // skipped.
                line = line.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                Console.WriteLine($"> {line}   (t={Time.time:0.00})");
                // Tokens are split on spaces, so runs of spaces collapse. A failing command prints
                // its error and the script goes on.
                try { Run(host, line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
                catch (Exception e) { Console.WriteLine($"error: {e.GetType().Name}: {e.Message}"); }
            }
            return 0;
        }

        static void Registered()
        {
            // Lists what the catalogs hold. States are limited to the MadaraMod namespaces, and
            // buffs to names with Madara, Susanoo or Form.
            Console.WriteLine($"registered bodies: {string.Join(", ", BodyCatalog.allBodyPrefabs.Select(b => $"{b.name} (crosshair {b.GetComponent<CharacterBody>().defaultCrosshairPrefab?.name ?? "none"})"))}");
            Console.WriteLine($"registered masters: {string.Join(", ", MasterCatalog.allMasters.Select(m => m.name))}");
            Console.WriteLine($"registered survivors: {string.Join(", ", SurvivorCatalog.allSurvivorDefs.Select(s => s.cachedName))}");
            Console.WriteLine($"registered skill families: {string.Join(", ", SkillCatalog.allSkillFamilies.Select(f => $"{f.name} ({string.Join(" ", f.variants.Select(v => v.skillDef.skillName))})"))}");
            Console.WriteLine($"registered states: {string.Join(", ", EntityStateCatalog.stateTypes.Where(t => t.Namespace?.StartsWith("MadaraMod") == true).Select(t => t.Name))}");
            Console.WriteLine($"registered buffs: {string.Join(", ", BuffCatalog.buffDefs.Where(b => b.name.StartsWith("Madara") || b.name.Contains("Susanoo") || b.name.Contains("Form")).Select(b => b.name))}");
        }

        /// <summary>
        /// Invariant culture makes "1.5" parse the same way in every locale.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        /// <summary>
        /// Reads a vector from the three tokens starting at a[i].
        /// </summary>
        static Vector3 V(string[] a, int i) => new Vector3(F(a[i]), F(a[i + 1]), F(a[i + 2]));

        /// <summary>
        /// An unknown body throws ArgumentException, which Main prints as an error.
        /// </summary>
        static CharacterBody Body(Host host, string what) =>
            host.Find(what) ?? throw new ArgumentException($"no body '{what}'");

        static void Run(Host host, string[] a)
        {
            switch (a[0])
            {
                case "spawn":
                    // The third token is taken as a team only when it is not a number. "spawn
                    // dummy monster 0 0 5 300" gives team monster, position (0,0,5) and health
                    // 300. "spawn dummy 0 0 5" gives no team, the same position and health 0,
                    // which Spawn turns into 200.
                    string team = a.Length > 2 && !float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? a[2] : null;
                    int at = team == null ? 2 : 3;
                    host.Spawn(a[1], team, a.Length > at + 2 ? V(a, at) : Vector3.zero, a.Length > at + 3 ? F(a[at + 3]) : 0f);
                    break;
                case "aim": host.Aim(V(a, 1)); break;
                case "move": host.Move(F(a[1]), F(a[2])); break;
                case "hold": host.Hold(a[1]); break;
                // Ticks right away, so the press lands in exactly one step.
                case "press": host.Press(a[1]); host.Tick(); break;
                case "release": host.Release(a[1]); break;
                // The key name is matched to KeyCode ignoring case.
                case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); host.Tick(); break;
                case "wait": host.Wait(F(a[1])); break;
                case "ticks": for (int i = 0; i < int.Parse(a[1]); i++) host.Tick(); break;
                // Damage is a[2]; the point is read from a[4] on, so the token between them is not
                // read.
                case "hit": host.Hit(Body(host, a[1]), F(a[2]), V(a, 4)); break;
                case "shoot": host.Shoot(Body(host, a[1]), V(a, 3), a.Length > 6 ? F(a[6]) : 20f); break;
                case "share": host.Share(a[1]); break;
                // Tokens are x y z, then width, height and an optional tilt.
                case "wall": host.Wall(V(a, 1), F(a[4]), F(a[5]), a.Length > 6 ? F(a[6]) : 0f); break;
                case "deal": host.Deal(Body(host, a[1]), Body(host, a[2]), F(a[3]), a.Skip(4).ToArray()); break;
                // The point is used only when all three coordinates are given. The value is a[6],
                // or 0 without it.
                case "signal": host.Signal(a[1], Body(host, a[2]), a.Length > 5 ? V(a, 3) : (Vector3?)null, a.Length > 6 ? F(a[6]) : 0f); break;
                // The check is turned on unless the fourth token is "off".
                case "check": KizunaMod.Kizuna.SetCheck(a[1], Body(host, a[2]), a.Length < 4 || a[3] != "off"); break;
                case "react": host.React(a[1], V(a, 2), a.Length > 5 ? F(a[5]) : 1f); break;
                case "place": KizunaMod.Kizuna.AddPlace(a[1], Body(host, a[2]), V(a, 3)); break;
                case "skin": host.Skin(int.Parse(a[1])); break;
                case "lobby": host.Lobby(a.Length < 2 || a[1] != "off"); break;
                case "win": host.Win(F(a[1])); break;
                case "falseson": EntityStates.FalseSonBoss.SkyJumpDeathState.RaiseDeathEvent(); host.Tick(); break;
                case "hud": host.Hud(); break;
                // Shows the named body, or every live body when no name is given.
                case "show": foreach (var b in a.Length > 1 ? new[] { Body(host, a[1]) } : host.bodies.Where(b => b).ToArray()) Show(b); break;
                default: Console.WriteLine($"unknown command '{a[0]}'"); break;
            }
        }

        static void Show(CharacterBody body)
        {
            Console.WriteLine($"  {Host.Name(body)}: health {body.healthComponent.health:0.##}/{body.healthComponent.fullHealth:0.##} armor {body.armor:0.##} damage {body.damage:0.##}" +
                $" speed {body.moveSpeed:0.##} at {body.transform.position} velocity {(body.characterMotor ? body.characterMotor.velocity : Vector3.zero)}" +
                $" gravity {(body.characterMotor && !body.characterMotor.useGravity ? "off" : "on")}" +
                $"{(body.characterDirection ? $" facing {body.characterDirection.forward}" : "")}{(body.isSprinting ? " sprinting" : "")}");
            // Prints one line per state machine on the body, with its current state.
            foreach (var machine in body.GetComponents<EntityStateMachine>())
                Console.WriteLine($"    {machine.customName}: {machine.state?.GetType().Name}");
            // Lists only buffs with a count above zero.
            var buffs = BuffCatalog.buffDefs.Where(b => body.GetBuffCount(b) > 0).Select(b => $"{b.name} {body.GetBuffCount(b)}");
            Console.WriteLine($"    buffs: {string.Join(", ", buffs)}");
            if (body.skillLocator)
                foreach (var skill in body.skillLocator.allSkills)
                    Console.WriteLine($"    {skill.skillName}: {skill.skillDef?.skillName} stock {skill.stock}/{skill.maxStock} cooldown {skill.cooldownRemaining:0.##} icon {(skill.icon ? skill.icon.name : "none")}");
            var gauge = FormGauge.Of(body);
            // The form line appears only for Madara bodies that have a gauge.
            if (gauge && MadaraSurvivor.IsMadara(body))
                Console.WriteLine($"    form gauge {gauge.value:0.##}, mastery level {FormMastery.Level(body)}, stage {MadaraSusanoo.Stage(body)}, risen {MadaraSusanoo.IsRisen(body)}");
        }
    }
}
