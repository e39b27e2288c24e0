/*
 * Makes Madara's risen Susanoo shield nearby bodies and strike for them, all on the server. Init
 * registers two hidden buffs and wires four callbacks. Every half second, Tick buffs each receiver
 * near a risen Madara. The damage hook reads those buffs to scale incoming damage. Slash reads the
 * attacker's buffs to fire a blast from the nearest risen Madara. Looks runs every frame and
 * attaches a SusanooArmorLook to any body wearing the armor buff.
 */
using KizunaMod;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using static KizunaMod.KizunaGifts;

namespace MadaraMod.Survivors.Madara.Bonds
{
    // While Madara's Susanoo is up, allies near him take 40% less damage, and
    // when one of them hits something, the nearest Madara's Susanoo slashes
    // at what was hit.
    public static class MadaraGift
    {
        public const float range = 40f;
        /// <summary>
        /// Multiplier on incoming damage, so a 100 damage hit lands as 60.
        /// </summary>
        public const float damageTaken = 0.6f;
        public const float slashCoefficient = 1.5f;
        public const float slashRadius = 4f;
        public const float slashGap = 0.6f;

        // His perfect Susanoo: allies take less damage again, and the slashes
        // are stronger, wider and more frequent.
        public const float perfectDamageTaken = 0.45f;
        public const float perfectSlashCoefficient = 2.5f;
        public const float perfectSlashRadius = 6f;
        public const float perfectSlashGap = 0.5f;

        /// <summary>
        /// Buffs last three ticks, so a receiver still gets them even if two consecutive renewals
        /// are missed.
        /// </summary>
        private const float tick = 0.5f;
        private const float linger = 1.5f;

        public static BuffDef armorBuff;
        public static BuffDef perfectBuff;
        /// <summary>
        /// One countdown shared by every Madara in the run; it starts at zero, so the first fixed
        /// update after a run begins already grants buffs.
        /// </summary>
        private static float timer;

        public static void Init()
        {
            armorBuff = MadaraMod.Modules.Content.CreateAndAddBuff("QuaneniaMadaraSusanooArmor", null, new Color(0.3f, 0.55f, 1f), false, false);
            armorBuff.isHidden = true;
            perfectBuff = MadaraMod.Modules.Content.CreateAndAddBuff("MadaraPerfectSusanooArmor", null, new Color(0.3f, 0.55f, 1f), false, false);
            perfectBuff.isHidden = true;

            RoR2Application.onFixedUpdate += Tick;
            RoR2Application.onUpdate += Looks;
            On.RoR2.HealthComponent.TakeDamageProcess += (orig, self, damageInfo) =>
            {
                // The perfect buff only counts alongside the armor buff; with both, 100 damage
                // becomes 45. The scaling happens before orig, so the reduced value is what gets
                // applied.
                if (NetworkServer.active && self && self.body && damageInfo != null && armorBuff && self.body.HasBuff(armorBuff))
                    damageInfo.damage *= perfectBuff && self.body.HasBuff(perfectBuff)
                        ? perfectDamageTaken : damageTaken;
                orig(self, damageInfo);
            };
            GlobalEventManager.onServerDamageDealt += Slash;
        }

        private static void Tick()
        {
            if (!NetworkServer.active || !Run.instance) return;
            timer -= Time.fixedDeltaTime;
            if (timer > 0f) return;
            timer = tick;

            foreach (CharacterBody giver in Givers("MadaraBody"))
            {
                if (!MadaraSusanoo.IsRisen(giver)) continue;
                bool perfect = MadaraSusanoo.Stage(giver) == Susanoo.Perfect;
                foreach (CharacterBody ally in Receivers(giver, range))
                {
                    // The perfect buff is granted next to the armor buff, not instead of it. Once
                    // his Susanoo falls below perfect it stops being renewed and wears off within
                    // the linger time.
                    if (perfect)
                    {
                        if (ally.HasBuff(perfectBuff)) KizunaKit.Renew(ally, perfectBuff, linger);
                        else ally.AddTimedBuff(perfectBuff, linger);
                    }
                    // Read before the armor buff is granted, so it tells a body that is newly in
                    // range (given through Give and logged) from one already in range (only
                    // re-marked).
                    bool held = ally.HasBuff(armorBuff);
                    if (held) KizunaKit.Renew(ally, armorBuff, linger); else ally.AddTimedBuff(armorBuff, linger);
                    if (held) Mark(ally, "MadaraBody", linger);
                    else { Give(giver, ally, linger); Log.Info($"[MadaraGift] {ally.name} in Madara's Susanoo"); }
                }
            }
        }

        private static void Slash(DamageReport report)
        {
            CharacterBody attacker = report?.attackerBody;
            // Whether a slash fires, and how strong it is, depends on the attacker's buffs, not on
            // Madara's current stage.
            if (!attacker || !armorBuff || !attacker.HasBuff(armorBuff) || report.damageInfo == null || !report.victimBody) return;
            // Echo hits, damage-over-time ticks and hits with no proc coefficient never trigger a
            // slash.
            if (KizunaKit.IsEcho(report.damageInfo) || KizunaKit.IsDot(report.damageInfo) || report.damageInfo.procCoefficient <= 0f) return;
            CharacterBody madara = Nearest(attacker);
            bool perfect = perfectBuff && attacker.HasBuff(perfectBuff);
            // Ready limits slashes per attacker and Madara pair to one every 0.6 s, or every 0.5 s
            // when perfect.
            if (!madara || !KizunaKit.Ready(attacker, madara, "MadaraSlash", perfect ? perfectSlashGap : slashGap)) return;

            Vector3 at = report.victimBody.corePosition;
            // Turns the effect to face away from the attacker. If the two positions are within 0.1
            // units of each other, it faces world forward instead.
            Vector3 outward = at - attacker.corePosition;
            KizunaKit.Blast(madara, at, perfect ? perfectSlashRadius : slashRadius,
                perfect ? perfectSlashCoefficient : slashCoefficient);
            if (MadaraAssets.susanooSlash)
                EffectManager.SpawnEffect(MadaraAssets.susanooSlash, new EffectData
                {
                    origin = at,
                    rotation = Util.QuaternionSafeLookRotation(outward.sqrMagnitude > 0.01f ? outward : Vector3.forward),
                    scale = perfect ? 8f : 5f
                }, true);
        }

        /// <summary>
        /// Among the risen Madaras that Receives accepts for this body, picks the one with the
        /// smallest squared distance. Returns null if none qualifies.
        /// </summary>
        private static CharacterBody Nearest(CharacterBody ally)
        {
            CharacterBody nearest = null;
            float best = float.MaxValue;
            foreach (CharacterBody body in Givers("MadaraBody"))
            {
                if (!MadaraSusanoo.IsRisen(body) || !Receives(body, ally)) continue;
                float d = (body.corePosition - ally.corePosition).sqrMagnitude;
                if (d < best) { best = d; nearest = body; }
            }
            return nearest;
        }

        // Every body under the ward wears his blue ribcage.
        private static void Looks()
        {
            // Skips the work until the buff holds a real index and the ribcage prefab has loaded.
            if (!armorBuff || armorBuff.buffIndex == BuffIndex.None || !MadaraAssets.susanooRibsPrefab) return;
            // Each buffed body gets one SusanooArmorLook, and that component removes itself once
            // the buff has faded out.
            foreach (CharacterBody body in CharacterBody.readOnlyInstancesList)
                if (body && body.HasBuff(armorBuff) && !body.GetComponent<SusanooArmorLook>())
                    body.gameObject.AddComponent<SusanooArmorLook>();
        }
    }
}
