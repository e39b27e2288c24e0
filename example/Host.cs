// The example's host: the loader's part (the plug-in with its config file and a logger that prints) and the
// game's part (content loaded into the catalogs, a run on flat ground, bodies spawned through their masters,
// the player loop stepped, input fed). The tests drive the mod through it too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Logging;
using KizunaMod;
using MadaraMod.Survivors.Madara;
using RoR2;
using RoR2.ContentManagement;
using RoR2.Projectile;
using UnityEngine;

namespace MadaraExample
{
    /// <summary>
    /// Holds one session of the example. bodies keeps every body spawned or made as a shooter, in
    /// order, and Find's numbers index it from 1. The command methods only store input in aimPoint,
    /// move, held and pressed, and Tick copies that input into the player's input bank.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Load sets this once; later Load calls return it unchanged, so the config directory of
        /// the first call is the one used.
        /// </summary>
        public static Host instance;
        /// <summary>
        /// Every line Host writes goes through this delegate, so replacing it redirects all of
        /// Host's output.
        /// </summary>
        public static Action<string> print = Console.WriteLine;
        public BaseUnityPlugin plugin;
        public readonly List<CharacterBody> bodies = new List<CharacterBody>();
        public CharacterBody player;
        public Vector3? aimPoint;
        public Vector3 move;
        /// <summary>
        /// held stays set until Release. pressed lasts only until the next Tick pushes and clears
        /// it, so Press gives a press of one step. Hold adds to both sets, so a button held and
        /// released before the next Tick still counts as down for that step.
        /// </summary>
        readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();

        // Loads the plug-in once per process, as the loader does (after the game's UI assets are at their addresses),
        // and the content into the game's catalogs.
        public static Host Load(string configDir)
        {
            if (instance != null) return instance;
            instance = new Host();
            Directory.CreateDirectory(configDir);
            // The config path is set before the plug-in is created, so the plug-in's config file
            // ends up under configDir.
            Paths.ConfigPath = configDir;
            RoR2Content.RegisterUi();
            // Every ManualLogSource line is printed as "[level:source] message", including the
            // mod's lines that go through Log.
            ManualLogSource.onLog += (source, level, message) => print($"[{level}:{source}] {message}");
            // The plug-in type is the first type in the mod's assembly that carries BepInPlugin;
            // First throws if there is none.
            Type type = typeof(MadaraSurvivor).Assembly.GetTypes().First(t => t.IsDefined(typeof(BepInPlugin), false));
            instance.plugin = (BaseUnityPlugin)new GameObject(type.Name).AddComponent(type);
            // Content is loaded after the plug-in component is added, so whatever the plug-in
            // registered is in the catalogs.
            ContentManager.LoadAll();
            // The event printers are attached only on the first Load, so each event prints once.
            instance.Listen();
            return instance;
        }

        /// <summary>
        /// Subscribes printers to game and mod events. Each handler only writes a line and never
        /// changes state.
        /// </summary>
        void Listen()
        {
            // Prints the body name, the machine's customName and the state type. Melee attack
            // states also show their swingIndex.
            EntityStateMachine.onStateEntered += (machine, state) =>
                print($"{Name(machine.GetComponent<CharacterBody>())} {machine.customName}: {state.GetType().Name}{(state is MadaraMod.Modules.BaseStates.BaseMeleeAttack m ? " " + m.swingIndex : "")}");
            // Prints the damage dealt to two decimals, with a crit flag, the mod's damage tag, and
            // the victim's health after the hit.
            GlobalEventManager.onServerDamageDealt += report =>
                print($"damage {Name(report.attackerBody)} -> {Name(report.victimBody)} {report.damageDealt:0.##}{(report.damageInfo.crit ? " crit" : "")}" +
                    $" [{MadaraDamage.Tag(report.damageInfo)}] health {report.victim.health:0.##}");
            GlobalEventManager.onCharacterDeathGlobal += report => print($"death {Name(report.victimBody)} by {Name(report.attackerBody)}");
            CharacterBody.onBuffCountChanged += (body, buff, count) => print($"buff {Name(body)} {BuffCatalog.GetBuffDef(buff).name} = {count}");
            Kizuna.onRaised += (name, signal) => print($"signal {name} from {Name(signal.source)} value {signal.value}");
            Kizuna.onThread += (from, to) => print($"thread {Name(from)} -> {Name(to)}");
            Util.onSoundPosted += (sound, obj) => print($"sound {sound}");
            AkSoundEngine.onStopped += sound => print($"sound stopped {sound}");
            // A null driver prints as "idle".
            RoR2.CharacterAI.BaseAI.onDriverSelected += (ai, driver) => print($"{Name(ai.body)} AI: {(driver ? driver.customName : "idle")}");
            EffectManager.onEffectSpawned += (effect, data) => print($"effect {effect.name} at {data.origin}");
            AchievementManager.onAchievementGranted += def => print($"achievement {def.identifier} unlocks {def.unlockableRewardIdentifier}");
        }

        // A fresh run on flat ground: every body, shot and effect of the last one is gone.
        public void NewRun(float difficulty = 1f)
        {
            // The previous run is ended as a loss before its bodies are cleared.
            if (Run.instance) Run.instance.EndRun(false);
            // Bodies that are already destroyed fail the Unity truth test and are skipped. Masters
            // are removed along with their bodies.
            foreach (var body in bodies) if (body) Despawn(body);
            bodies.Clear();
            player = null;
            aimPoint = null;
            move = Vector3.zero;
            held.Clear();
            // Ground and Wall objects from earlier runs are found through their colliders and
            // removed by name.
            foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider>()) if (c.gameObject.name == "Ground" || c.gameObject.name == "Wall") UnityEngine.Object.Destroy(c.gameObject);
            // Unity defers Destroy, so one loop step runs before the new ground is built, leaving
            // no old Ground next to it.
            PlayerLoop.Tick();
            // The box is 2000 × 1 × 2000 and centred at y = -0.5, so its top surface is at y = 0.
            var ground = new GameObject("Ground") { layer = LayerIndex.world.intVal };
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.AddComponent<BoxCollider>().size = new Vector3(2000f, 1f, 2000f);
            Run.StartRun(difficulty);
        }

        /// <summary>
        /// The body's master is removed too, so no master is left to respawn it or keep it
        /// registered.
        /// </summary>
        static void Despawn(CharacterBody body)
        {
            if (body.master) UnityEngine.Object.Destroy(body.master.gameObject);
            UnityEngine.Object.Destroy(body.gameObject);
        }

        /// <summary>
        /// Strips the "(Clone)" suffix that Unity adds to instantiated copies. A null or destroyed
        /// body gives "nobody".
        /// </summary>
        public static string Name(CharacterBody body) => body ? body.name.Replace("(Clone)", "") : "nobody";

        // madara: the local player; madara-ai: his monster master; dummy: a plain enemy; else a body under a character key.
        public CharacterBody Spawn(string what, string team, Vector3 at, float health)
        {
            CharacterBody body;
            // health is used only for plain bodies. Madara bodies take their stats from their
            // prefab.
            if (what == "madara" || what == "madara-ai")
            {
                GameObject master = what == "madara"
                    ? PlayerMaster()
                    : UnityEngine.Object.Instantiate(MasterCatalog.FindMasterPrefab("QuaneniaMadaraMonsterMaster"));
                var characterMaster = master.GetComponent<CharacterMaster>();
                // Only "player" or "monster" changes the team. Otherwise Madara is on Player and
                // the AI master on Monster.
                characterMaster.teamIndex = Team(team, what == "madara" ? TeamIndex.Player : TeamIndex.Monster);
                body = characterMaster.SpawnBody(at, Quaternion.identity).GetComponent<CharacterBody>();
                // Only "madara" becomes the player, so "madara-ai" never receives scripted input.
                if (what == "madara") player = body;
            }
            else
            {
                // Health of 0 or less means 200. For example, Spawn("dummy", null, at, 0) gives a
                // 200-health DummyBody on the Monster team.
                body = Plain(what == "dummy" ? "DummyBody" : what, at, health > 0f ? health : 200f);
                body.teamComponent.teamIndex = Team(team, what == "dummy" ? TeamIndex.Monster : TeamIndex.Player);
            }
            bodies.Add(body);
            // One step lets the new body's components start before its position and team are
            // reported.
            PlayerLoop.Tick();
            // The #n shown here is the number Find accepts.
            print($"spawned #{bodies.Count} {Name(body)} ({body.teamComponent.teamIndex}) at {body.transform.position}");
            return body;
        }

        static TeamIndex Team(string team, TeamIndex fallback) =>
            team == "player" ? TeamIndex.Player : team == "monster" ? TeamIndex.Monster : fallback;

        /// <summary>
        /// Builds a master for the local player, with Madara's body prefab looked up by name. The
        /// local user it adds is the one Display later reads.
        /// </summary>
        static GameObject PlayerMaster()
        {
            var master = new GameObject("PlayerMaster");
            var characterMaster = master.AddComponent<CharacterMaster>();
            characterMaster.bodyPrefab = BodyCatalog.FindBodyPrefab("QuaneniaMadaraBody");
            LocalUserManager.AddLocalPlayer(characterMaster);
            return master;
        }

        // A body as another character's mod or the game would register it: enough to be hit, aimed at and found.
        static CharacterBody Plain(string name, Vector3 at, float health)
        {
            var obj = new GameObject(name);
            // Components added to an inactive object do not start until it is activated, so all of
            // them start together when SetActive(true) runs at the end.
            obj.SetActive(false);
            obj.transform.position = at;
            obj.AddComponent<TeamComponent>();
            var body = obj.AddComponent<CharacterBody>();
            body.baseMaxHealth = health;
            body.baseMoveSpeed = 7f;
            body.baseDamage = 12f;
            obj.AddComponent<HealthComponent>();
            obj.AddComponent<InputBankTest>();
            obj.AddComponent<CharacterDirection>();
            obj.AddComponent<CharacterMotor>();
            obj.AddComponent<SkillLocator>();
            var capsule = obj.AddComponent<CapsuleCollider>();
            capsule.radius = 0.5f;
            capsule.height = 2f;
            capsule.center = new Vector3(0f, 1f, 0f);
            // The hurt box is a child on the entityPrecise layer with the same capsule as the
            // body, tied to the body's HealthComponent and marked as its bullseye.
            var hurt = new GameObject("HurtBox") { layer = LayerIndex.entityPrecise.intVal };
            hurt.transform.SetParent(obj.transform, false);
            var hurtCollider = hurt.AddComponent<CapsuleCollider>();
            hurtCollider.radius = 0.5f;
            hurtCollider.height = 2f;
            hurtCollider.center = new Vector3(0f, 1f, 0f);
            var hurtBox = hurt.AddComponent<HurtBox>();
            hurtBox.healthComponent = obj.GetComponent<HealthComponent>();
            hurtBox.collider = hurtCollider;
            hurtBox.isBullseye = true;
            var machine = obj.AddComponent<EntityStateMachine>();
            machine.customName = "Body";
            // The body's machine starts in Idle and returns to Idle.
            machine.initialStateType = machine.mainStateType = new EntityStates.SerializableEntityStateType(typeof(EntityStates.Idle));
            obj.SetActive(true);
            return body;
        }

        public CharacterBody Find(string what)
        {
            // Numbers are 1-based positions in bodies, so "2" gives bodies[1]. Out-of-range
            // numbers give null.
            if (int.TryParse(what, out int n)) return n >= 1 && n <= bodies.Count ? bodies[n - 1] : null;
            if (what == "madara" && player) return player;
            // Gives the last live body with a matching name. Any name starting with "madara"
            // matches the Madara body, so "madara-ai" finds the player if the player was spawned
            // after the AI.
            return bodies.LastOrDefault(b => b && (Name(b) == what || Name(b) == "QuaneniaMadaraBody" && what.StartsWith("madara")));
        }

        public void Aim(Vector3 point) => aimPoint = point;
        public void Move(float x, float z) => move = new Vector3(x, 0f, z);
        public void Hold(string button) { held.Add(button); pressed.Add(button); }
        public void Press(string button) => pressed.Add(button);
        /// <summary>
        /// Removes the button only from held. A press already queued still counts on the next Tick.
        /// </summary>
        public void Release(string button) => held.Remove(button);

        // Steps the loop: the player's input goes into his input bank before each fixed step.
        public void Wait(float seconds)
        {
            // Ticks ceil(seconds / step - 0.001) times. The small margin stops float error from
            // adding a step: a ratio that comes out as 30.0000004 runs 30 ticks, not 31.
            for (int i = 0; i < Mathf.CeilToInt(seconds / PlayerLoop.step - 0.001f); i++) Tick();
        }

        public void Tick()
        {
            // With no player or no input bank, only the loop is stepped and pressed is not
            // cleared, so presses wait for a player.
            if (player && player.inputBank)
            {
                InputBankTest bank = player.inputBank;
                // Aims from the bank's aimOrigin toward the point. With no point set, the previous
                // aim direction is kept.
                if (aimPoint.HasValue) bank.aimDirection = (aimPoint.Value - bank.aimOrigin).normalized;
                // Vectors longer than 1 are scaled down: (3,0,4) becomes (0.6,0,0.8), while
                // (0.5,0,0) is left unchanged.
                bank.moveVector = move.sqrMagnitude > 1f ? move.normalized : move;
                Push(ref bank.skill1, "primary");
                Push(ref bank.skill2, "secondary");
                Push(ref bank.skill3, "utility");
                Push(ref bank.skill4, "special");
                Push(ref bank.jump, "jump");
                Push(ref bank.sprint, "sprint");
                // Presses are cleared after all six buttons have been pushed, so each press is
                // seen for exactly one fixed step.
                pressed.Clear();
            }
            PlayerLoop.Tick();
        }

        /// <summary>
        /// A button is down this step if it is held or was pressed since the last Tick.
        /// </summary>
        void Push(ref InputBankTest.ButtonState button, string name) => button.PushState(held.Contains(name) || pressed.Contains(name));

        // An enemy blow on a body, struck from a point: by the enemy standing within 2 m of it, else by no one.
        public void Hit(CharacterBody victim, float damage, Vector3 from)
        {
            // The attacker is the nearest live body of another team whose core is within 2 m of
            // the point (squared distance under 4). If none qualifies, the hit has no attacker.
            var attacker = bodies.Where(b => b && b.teamComponent.teamIndex != victim.teamComponent.teamIndex && (b.corePosition - from).sqrMagnitude < 4f)
                .OrderBy(b => (b.corePosition - from).sqrMagnitude).FirstOrDefault();
            victim.healthComponent.TakeDamage(new DamageInfo
            {
                attacker = attacker ? attacker.gameObject : null,
                damage = damage,
                position = from,
                force = (victim.corePosition - from).normalized * 100f,
                procCoefficient = 1f,
                damageType = DamageType.Generic,
            });
        }

        // A stock enemy projectile (the game's Fireball) fired at a body from a point, by the enemy standing within 2 m of it
        // (a shooter stands there if none).
        public void Shoot(CharacterBody victim, Vector3 from, float damage = 20f)
        {
            // This takes the first qualifying body in spawn order, not the nearest one as Hit
            // does.
            var owner = bodies.FirstOrDefault(b => b && b.teamComponent.teamIndex != victim.teamComponent.teamIndex && (b.corePosition - from).sqrMagnitude < 4f);
            if (!owner)
            {
                // The shooter has 100 health and is on Player when the victim is on Monster, and
                // on Monster otherwise. It is added to bodies, so later shots from that point
                // reuse it and Find's numbers count it.
                owner = Plain("ShooterBody", from, 100f);
                owner.teamComponent.teamIndex = victim.teamComponent.teamIndex == TeamIndex.Monster ? TeamIndex.Player : TeamIndex.Monster;
                bodies.Add(owner);
            }
            ProjectileManager.instance.FireProjectile(new FireProjectileInfo
            {
                projectilePrefab = ProjectileCatalog.GetProjectilePrefab(ProjectileCatalog.FindProjectileIndex("Fireball")),
                owner = owner.gameObject,
                position = from,
                rotation = Quaternion.LookRotation(victim.corePosition - from),
                damage = damage,
                force = 100f,
            });
        }

        public void Wall(Vector3 at, float width, float height, float tilt = 0f)
        {
            var wall = new GameObject("Wall") { layer = LayerIndex.world.intVal };
            // The box is raised by half its height, so its bottom edge sits at the given point.
            // tilt rotates it about the x axis. Its "Wall" name lets NewRun remove it.
            wall.transform.position = at + Vector3.up * (height / 2f);
            wall.transform.rotation = Quaternion.Euler(tilt, 0f, 0f);
            wall.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
        }

        // A hit from one body on another; marks are game damage types (IgniteOnHit, DoT, …) or the modded ones
        // other mods put on their damage, by field name (KizunaMarks wind/enton, KizunaKit echo, MadaraDamage fire/…).
        public void Deal(CharacterBody attacker, CharacterBody victim, float damage, params string[] marks)
        {
            var info = new DamageInfo
            {
                attacker = attacker.gameObject,
                damage = damage,
                position = victim.corePosition,
                procCoefficient = 1f,
                damageType = DamageType.Generic,
            };
            // A mark that parses as a DamageType member, including a numeric string, is OR'd into
            // the damage type. Any other mark is looked up as a static field on KizunaMarks, then
            // KizunaKit, then MadaraDamage, and the first match is used. An unknown name makes
            // First throw.
            foreach (string mark in marks)
                if (Enum.TryParse(mark, out DamageType type)) info.damageType |= type;
                else R2API.DamageAPI.AddModdedDamageType(info, (R2API.DamageAPI.ModdedDamageType)new[] { typeof(KizunaMarks), typeof(KizunaKit), typeof(MadaraDamage) }
                    .Select(t => t.GetField(mark)).First(f => f != null).GetValue(null));
            victim.healthComponent.TakeDamage(info);
        }

        /// <summary>
        /// Display creates these once and keeps them for later Skin and Lobby calls.
        /// </summary>
        GameObject display, mannequin;

        // The survivor's display as the selection screen shows it for the local player, with a skin applied.
        GameObject Display()
        {
            if (display) return display;
            mannequin = new GameObject("MannequinSlot");
            var slot = mannequin.AddComponent<RoR2.SurvivorMannequins.SurvivorMannequinSlotController>();
            // The first local user's network user, or null when there is no local user.
            slot.networkUser = LocalUserManager.GetFirstLocalUser()?.currentNetworkUser;
            // The slot starts inactive, so the display stays hidden until Lobby turns it on.
            mannequin.SetActive(false);
            // The survivor def is found through Madara's body prefab, and its display is
            // instantiated under the mannequin slot.
            display = UnityEngine.Object.Instantiate(SurvivorCatalog.FindSurvivorDefFromBody(BodyCatalog.FindBodyPrefab("QuaneniaMadaraBody")).displayPrefab, mannequin.transform);
            return display;
        }

        public void Skin(int index)
        {
            var skins = Display().GetComponentInChildren<ModelSkinController>(true);
            skins.ApplySkin(index);
            // Lists the active descendants whose names start with "Madara", leaving out the skin
            // controller itself, so the output shows which model parts the skin turned on.
            var shown = skins.GetComponentsInChildren<Transform>(true).Where(t => t != skins.transform && t.gameObject.activeSelf && t.name.StartsWith("Madara")).Select(t => t.name);
            print($"skin {index} ({skins.skins[index].nameToken}, unlock {skins.skins[index].unlockableDef?.cachedName ?? "none"}): {string.Join(" ", shown)}");
        }

        public void Lobby(bool on)
        {
            Display();
            mannequin.SetActive(on);
            // Half a second of steps lets the slot react to being shown or hidden before the next
            // command.
            Wait(0.5f);
        }

        // The run is cleared as the current survivor at a difficulty coefficient; a new run follows, the bodies stay.
        public void Win(float difficulty)
        {
            // The coefficient is set before EndRun(true), so the win is recorded at that
            // difficulty.
            Run.instance.difficultyCoefficient = difficulty;
            Run.instance.EndRun(true);
            Run.StartRun();
            Tick();
        }

        RoR2.UI.HUD hud;

        // The game's HUD for the local player (made once), and what the form's slot on it shows.
        public Transform Hud()
        {
            // The HUD is made once and retargeted on each call, to the player's master or to null
            // when there is no player. The Tick lets it refresh.
            if (!hud) hud = new GameObject("HUD").AddComponent<RoR2.UI.HUD>();
            hud.targetMaster = player ? player.master : null;
            Tick();
            var slot = hud.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == "FormSlot");
            // Returns null when the form slot is missing or hidden.
            if (!slot || !slot.gameObject.activeSelf) { print("hud: no form slot"); return null; }
            // Finds a named component anywhere under the slot, including inactive ones; First
            // throws if the name is absent.
            T Part<T>(string name) where T : Component => slot.GetComponentsInChildren<T>(true).First(c => c.name == name);
            var icon = Part<UnityEngine.UI.Image>("IconImage");
            var glow = Part<UnityEngine.UI.Image>("FormGlow");
            // The icon reads "lit" only when its colour is exactly white. The glow shows its
            // alpha, or 0 while disabled.
            print($"hud slot: icon {icon.sprite?.name} {(icon.color == Color.white ? "lit" : "grey")} gauge {Part<TMPro.TextMeshProUGUI>("CooldownText").text}%" +
                $" key '{Part<TMPro.TextMeshProUGUI>("SkillKeyText").text}' ready {Part<Transform>("IsReadyPanel").gameObject.activeSelf}" +
                $" flash {Part<Transform>("FlashPanel").gameObject.activeSelf} glow {(glow.enabled ? glow.color.a : 0f):0.##}");
            // The flash panel is switched off after it is reported, so the next Hud call shows a
            // flash only if one was raised since.
            Part<Transform>("FlashPanel").gameObject.SetActive(false);
            return slot;
        }

        // Something another character's mod placed that reacts to an element touching it (e.g. ice to Madara.Fire).
        public void React(string element, Vector3 at, float radius) =>
            KizunaReactions.Register(element, (source, point, reach) =>
            {
                // Reacts when the point lies within radius + reach of the placed spot. With radius
                // 1 and reach 0.5, a point 1.4 m away reacts and one 1.6 m away does not;
                // returning false means no reaction.
                if ((point - at).magnitude > radius + reach) return false;
                print($"reaction {element} from {Name(source)} at {point}");
                return true;
            });

        // A blank prefab shared under a name, as another character's mod shares its effects.
        public void Share(string name)
        {
            var prefab = new GameObject(name);
            // The object is marked as a prefab before Kizuna.Share registers it under the name.
            GameObject.MarkAsPrefab(prefab);
            Kizuna.Share(name, prefab);
        }

        /// <summary>
        /// With no point given, the signal uses the source body's core position.
        /// </summary>
        public void Signal(string name, CharacterBody source, Vector3? point, float value) =>
            Kizuna.Raise(name, new Kizuna.Signal { source = source, point = point ?? source.corePosition, value = value });
    }
}
