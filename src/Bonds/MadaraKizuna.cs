/*
 * Connects Madara to other characters' bond effects. Init subscribes handlers to named partner
 * signals, to server damage events, to the pre-damage hook, to fixed update and to stat
 * recalculation. Each signal handler finds Madara bodies near the partner that sent the signal,
 * gates repeats through KizunaKit.Ready keys, applies one effect such as dance stacks, a recharge,
 * the form gauge, a fire wall or a blast, and calls Kizuna.Thread to link the pair. Tick keeps the
 * kurama and shelter buff counts on Naruto bodies current every half second on the server, and
 * Stats turns kurama stacks into speed. Both damage hooks run only on the server and log
 * exceptions instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using MadaraMod.Forms;
using MadaraMod.Survivors.Madara;
using MadaraMod.Survivors.Madara.Components;
using MadaraMod.Survivors.Madara.SkillStates;
using KizunaMod;
using R2API;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Bonds
{
    internal static class MadaraKizuna
    {
        /// <summary>
        /// Upper bound on the vertical part of the Susanoo blow direction in OnSusanooBlow; the
        /// lower bound there is -0.35.
        /// </summary>
        public const float flashFall = 0.35f;

        /// <summary>
        /// Countdown shared by every Tick call; it starts at zero, so the first server fixed update
        /// runs a pass at once.
        /// </summary>
        private static float timer;
        /// <summary>
        /// Seconds between buff passes in Tick.
        /// </summary>
        private const float tick = 0.5f;

        /// <summary>
        /// The += subscriptions below have no guard, so a second call would attach each of those
        /// handlers again.
        /// </summary>
        public static void Init()
        {
            Kizuna.On("NarutoShippuden.Rasengan", OnRasengan);
            Kizuna.On("SasukeShippuden.Finisher", OnFinisher);
            Kizuna.On("SasukeShippuden.Kirin", OnKirin);
            Kizuna.On("Minato.Arrived", OnMinatoArrived);
            Kizuna.On("NarutoSixPaths.Volley", OnVolley);
            Kizuna.On("SasukeRinnegan.SusanooBlow", OnSusanooBlow);
            Kizuna.On("SasukeRinnegan.Chibaku", OnChibaku);

            GlobalEventManager.onServerDamageDealt += OnServerDamageDealt;
            On.RoR2.HealthComponent.TakeDamageProcess += TakeDamageProcess;

            RoR2Application.onFixedUpdate += Tick;
            RecalculateStatsAPI.GetStatCoefficients += Stats;

            Kizuna.ShowWhile(MadaraBuffs.kuramaBuff, Kizuna.KuramaCloak);
            Kizuna.ShowWhile(MadaraBuffs.shelterBuff, () => KizunaKit.GameVisual("ElephantDefense"));
        }

        // Kurama and shelter buffs for Narutos near Madara
        private static void Tick()
        {
            // Buff counts are only changed on the server, and outside a run there is nothing to
            // scan.
            if (!UnityEngine.Networking.NetworkServer.active || !Run.instance) return;
            timer -= Time.fixedDeltaTime;
            // The timer is reset to tick, not incremented, so any overshoot is dropped; at a 0.02
            // s fixed step a pass runs every 25 steps.
            if (timer > 0f) return;
            timer = tick;

            foreach (CharacterBody body in CharacterBody.readOnlyInstancesList)
            {
                if (!body || !KizunaKit.Alive(body)) continue;
                string side = Kizuna.CharacterOf(body);
                // A Shippuden Naruto is handled only by Kurama, a Six Paths Naruto only by
                // Shelter, and other characters are skipped.
                if (side == "NarutoShippudenBody") { Kurama(body); continue; }
                if (side == "NarutoSixPathsBody") Shelter(body);
            }
        }

        private static void Kurama(CharacterBody naruto)
        {
            // want becomes the best level among Madaras within 30 units, where level is dance
            // count divided by 10 with integer division, capped at 6. For example, 37 dance gives
            // 3 stacks, and 80 dance gives the cap of 6.
            int want = 0;
            CharacterBody giver = null;
            foreach (CharacterBody madara in KizunaKit.PartnersNear(naruto, "MadaraBody", naruto.corePosition, 30f))
            {
                int level = Mathf.Min(6, Dance.Count(madara) / 10);
                // Strict greater-than keeps the first Madara found on ties, and giver stays null
                // when every level is 0.
                if (level > want) { want = level; giver = madara; }
            }

            int have = naruto.GetBuffCount(MadaraBuffs.kuramaBuff);
            // Returning on no change avoids rewriting the count and re-threading each pass; with
            // no Madara near, want is 0 and the buff is cleared.
            if (have == want) return;
            naruto.SetBuffCount(MadaraBuffs.kuramaBuff.buffIndex, want);
            // The thread only shows when stacks rise, not when they fall.
            if (want > have && giver) Kizuna.Thread(giver, naruto);
        }

        private static void Shelter(CharacterBody naruto)
        {
            CharacterBody madara = null;
            foreach (CharacterBody other in KizunaKit.PartnersNear(naruto, "MadaraBody", naruto.corePosition, 30f))
            {
                // The first Madara within 30 units whose Susanoo is risen supplies the shelter.
                if (MadaraSusanoo.IsRisen(other)) { madara = other; break; }
            }
            // Continues only when buff presence differs from whether a risen Susanoo was found, so
            // only gaining or losing the shelter does any work.
            if (naruto.HasBuff(MadaraBuffs.shelterBuff) == (madara != null)) return;
            naruto.SetBuffCount(MadaraBuffs.shelterBuff.buffIndex, madara ? 1 : 0);
            if (madara) Kizuna.Thread(madara, naruto);
        }

        private static void Stats(CharacterBody sender, RecalculateStatsAPI.StatHookEventArgs args)
        {
            // Returns early while the buff asset is not set.
            if (!sender || !MadaraBuffs.kuramaBuff) return;
            int count = sender.GetBuffCount(MadaraBuffs.kuramaBuff);
            if (count <= 0) return;
            // Each stack adds 5% to both additive multipliers, so the 6-stack cap from Kurama
            // gives 30% attack and move speed.
            args.attackSpeedMultAdd += 0.05f * count;
            args.moveSpeedMultAdd += 0.05f * count;
        }

        // Naruto's Rasengan loads every partner's dance
        private static void OnRasengan(Kizuna.Signal signal)
        {
            CharacterBody naruto = signal.source;
            if (!naruto) return;
            foreach (CharacterBody madara in KizunaKit.PartnersNear(naruto, "MadaraBody", naruto.corePosition, 30f))
            {
                // The key is checked per Naruto and Madara pair, so a Madara still waiting does
                // not stop the others from gaining.
                if (!KizunaKit.Ready(naruto, madara, "madara.naruto", 0.5f)) continue;
                Dance.Add(madara, 1);
                // Susanoo is told about the gain right after the dance stack is added.
                MadaraSusanoo.OnDanceGained(madara);
                Kizuna.Thread(naruto, madara);
            }
        }

        // Naruto's Six Paths Volley refills Madara's special
        private static void OnVolley(Kizuna.Signal signal)
        {
            CharacterBody naruto = signal.source;
            if (!naruto) return;
            foreach (CharacterBody madara in KizunaKit.PartnersNear(naruto, "MadaraBody", naruto.corePosition, 40f))
            {
                // Gated per Naruto and Madara pair like OnRasengan, but the search radius here is
                // 40 units.
                if (!KizunaKit.Ready(naruto, madara, "madara.sixpaths", 0.5f)) continue;
                KizunaKit.Recharge(madara, SkillSlot.Special, 1f);
                Kizuna.Thread(naruto, madara);
            }
        }

        //the finisher raises Madara's fire wall, the Kirin fills his form gauge
        private static void OnFinisher(Kizuna.Signal signal)
        {
            CharacterBody sasuke = signal.source;
            if (!sasuke) return;
            CharacterBody madara = KizunaKit.PartnerNear(sasuke, "MadaraBody", sasuke.corePosition, 40f);
            // Ready is passed a null partner, so the gate is per Sasuke: one wall per window
            // however many Madaras are near.
            if (!madara || !KizunaKit.Ready(sasuke, null, "madara.sasuke", 0.5f)) return;

            // The direction starts from the aim when Sasuke has an input bank and from his facing
            // otherwise, and Level receives facing as its second argument.
            Vector3 direction = Kizuna.Level(sasuke.inputBank ? sasuke.inputBank.aimDirection : sasuke.transform.forward, sasuke.transform.forward);
            Vector3 at = sasuke.footPosition + direction * 2f;
            // The spawn point is 2 units ahead of Sasuke's feet, with its height snapped to the
            // ground below.
            at.y = GroundPath.GroundY(at);
            // The wall is credited to Sasuke, hits for 2 times his damage with his own crit roll
            // and team, and is tagged as Secondary.
            FireWallSweep.Launch(sasuke.gameObject, at, direction, 2f * sasuke.damage, sasuke.RollCrit(), KizunaKit.TeamOf(sasuke), DamageSource.Secondary);
            GokaMekkyaku.ShowWall(at, direction, 0);
            Util.PlaySound(MadaraSounds.fire, sasuke.gameObject);
            Kizuna.Thread(madara, sasuke);
        }

        private static void OnKirin(Kizuna.Signal signal)
        {
            CharacterBody sasuke = signal.source;
            if (!sasuke) return;
            // Range is measured from the signal's point, not from Sasuke's position.
            foreach (CharacterBody madara in KizunaKit.PartnersNear(sasuke, "MadaraBody", signal.point, 40f))
            {
                // A risen Susanoo receives 15 through Lend, which clamps the value; otherwise
                // FormGauge.Add gives 20.
                if (MadaraSusanoo.IsRisen(madara)) Lend(madara, 15f);
                else FormGauge.Add(madara, 20f);
                Kizuna.Thread(sasuke, madara);
            }
        }

        private static void Lend(CharacterBody body, float amount)
        {
            FormGauge gauge = FormGauge.Of(body);
            // A body without a gauge gets nothing. The value is clamped to 0 to 100, so 90 plus 15
            // gives 100.
            if (gauge) gauge.value = Mathf.Clamp(gauge.value + amount, 0f, 100f);
        }

        // walls of other owners are echoes; Madara's own carry the enton mark beside Sasuke
        public static void MarkWall(GameObject owner, OverlapAttack attack)
        {
            CharacterBody body = owner ? owner.GetComponent<CharacterBody>() : null;
            if (!body || attack == null) return;

            // A wall owned by anyone but Madara gets only the echo mark and never enton.
            if (!Kizuna.Is(body, "MadaraBody"))
            {
                DamageAPI.AddModdedDamageType(attack, KizunaKit.echo);
                return;
            }
            // The enton mark needs a Mangekyou Sasuke within 30 units; MadaraHit later threads to
            // that Sasuke when enton fire lands.
            if (KizunaKit.PartnerNear(body, "SasukeMangekyouBody", body.corePosition, 30f))
                DamageAPI.AddModdedDamageType(attack, KizunaMarks.enton);
        }

        //Minato's arrival beside Madara bursts outward
        private static void OnMinatoArrived(Kizuna.Signal signal)
        {
            CharacterBody minato = signal.source;
            if (!minato) return;
            CharacterBody madara = KizunaKit.PartnerNear(minato, "MadaraBody", minato.corePosition, 40f);
            // The gate is per Minato alone, with a 0.4 window, so only one burst fires even if
            // several Madaras are near.
            if (!madara || !KizunaKit.Ready(minato, null, "madara.minato", 0.4f)) return;

            Vector3 at = minato.corePosition;
            // The blast is credited to Minato and centred on his core, with upward force.
            KizunaKit.Blast(minato, at, 8f, 1.5f, Vector3.up * 400f, DamageType.Generic, 1f, 1800f);

            //gusts around the arrival point
            if (MadaraAssets.gustEffect)
            {
                Vector3 facing = Kizuna.Level(minato.transform.forward, Vector3.forward);
                for (int i = 0; i < 4; i++)
                {
                    // Steps of 90 degrees about the vertical axis give four gusts: ahead, to each
                    // side and behind, each spawned 0.8 units out from the arrival point.
                    Vector3 direction = Quaternion.AngleAxis(i * 90f, Vector3.up) * facing;
                    EffectManager.SpawnEffect(MadaraAssets.gustEffect,
                        new EffectData { origin = at + direction * 0.8f, rotation = Util.QuaternionSafeLookRotation(direction), scale = 8f }, true);
                }
            }
            Util.PlaySound(MadaraSounds.gust, minato.gameObject);
            Kizuna.Thread(madara, minato);
        }

        //with Minato in the party, the point moves to a marked enemy near it
        public static bool Formula(CharacterBody madara, Vector3 point, out Vector3 at)
        {
            at = point;
            // Without a Minato partner, at stays at the given point and the method returns false.
            if (!madara || Kizuna.Partners(madara, "MinatoBody").Count == 0) return false;

            // The first hurt box returned whose body is marked by Minato wins; unmarked bodies and
            // boxes without a health component are skipped.
            foreach (HurtBox box in Targets.Near(KizunaKit.TeamOf(madara), point, 15f))
            {
                CharacterBody victim = box.healthComponent ? box.healthComponent.body : null;
                if (!victim || !Kizuna.Check("Minato.Marked", victim)) continue;
                // The point moves to the ground found below the marked victim's feet, searching
                // down to 200 units.
                at = Targets.Ground(victim.footPosition, 200f);

                GameObject shared = Kizuna.Shared("Minato.Flash");
                if (shared) EffectManager.SpawnEffect(shared, new EffectData { origin = at + Vector3.up, scale = 4f }, true);
                return true;
            }
            return false;
        }

        // Sasuke's Susanoo blow beside Madara's risen Susanoo adds a slash
        private static void OnSusanooBlow(Kizuna.Signal signal)
        {
            CharacterBody source = signal.source;
            if (!source) return;
            CharacterBody risen = null;
            // The first Madara within 30 units with a risen Susanoo is taken; without one, nothing
            // fires.
            foreach (CharacterBody other in KizunaKit.PartnersNear(source, "MadaraBody", source.corePosition, 30f))
            {
                if (!MadaraSusanoo.IsRisen(other)) continue;
                risen = other;
                break;
            }
            if (!risen || !KizunaKit.Ready(source, null, "madara.rinnegan", 0.5f)) return;

            Vector3 direction = source.inputBank ? source.inputBank.aimDirection : source.transform.forward;
            // Only the vertical part is clamped before normalising. For example, an aim of (0,
            // 0.8, 0.6) becomes (0, 0.35, 0.6), which normalises to about (0, 0.50, 0.86).
            direction.y = Mathf.Clamp(direction.y, -0.35f, flashFall);
            direction.Normalize();
            Vector3 from = source.corePosition;
            // The line attack starts at Sasuke's core and is credited to him, with a push of 600
            // along the direction.
            KizunaKit.Line(source, from, direction, 20f, 3f, 2f, direction * 600f);
            if (MadaraAssets.susanooSlash)
                EffectManager.SpawnEffect(MadaraAssets.susanooSlash,
                    new EffectData { origin = source.footPosition + Vector3.up * 1.5f, rotation = Util.QuaternionSafeLookRotation(direction), scale = 20f }, true);
            Kizuna.Thread(risen, source);
        }

        private static void OnChibaku(Kizuna.Signal signal)
        {
            CharacterBody source = signal.source;
            if (!source) return;
            // Every Madara within 40 units of the signal's point receives the timed Chibaku buff
            // for 10 seconds.
            foreach (CharacterBody madara in KizunaKit.PartnersNear(source, "MadaraBody", signal.point, 40f))
            {
                madara.AddTimedBuff(MadaraBuffs.chibakuBuff, 10f);
                Kizuna.Thread(source, madara);
            }
        }

        // the Chibaku buff lent by Sasuke's bond
        public static bool ChibakuBond(CharacterBody madara)
        {
            // Returns false when madara is null or the buff asset is not set.
            return madara && MadaraBuffs.chibakuBuff && madara.HasBuff(MadaraBuffs.chibakuBuff);
        }

        // gusts from each of Haku's mirrors near Madara toward the nearest enemy, fired as echoes
        public static void MirrorGusts(CharacterBody madara, int charge)
        {
            if (!madara) return;
            TeamIndex team = KizunaKit.TeamOf(madara);
            // The coefficient grows linearly with charge: base times (1 plus charge times the
            // per-charge value). At charge 0 it is the plain base.
            float damage = MadaraStaticValues.gaeshiGustDamage * (1f + charge * MadaraStaticValues.gaeshiChargeDamage);
            float radius = MadaraStaticValues.gaeshiGustReach;

            foreach (CharacterBody haku in Kizuna.Partners(madara, "HakuBody"))
            {
                foreach (Vector3 point in Kizuna.Places("Haku.Mirrors", haku))
                {
                    // Mirrors more than 30 units from Madara are skipped; comparing squared
                    // lengths avoids a square root.
                    if ((point - madara.corePosition).sqrMagnitude > 30f * 30f) continue;
                    List<HurtBox> boxes = Targets.Near(team, point, 25f);
                    // A mirror with no target within 25 units fires nothing; otherwise it aims at
                    // the first hurt box in the returned list.
                    if (boxes.Count == 0) continue;
                    Vector3 direction = Kizuna.Level(boxes[0].transform.position - point, madara.transform.forward);

                    // The sphere has half the reach as its radius and is centred half the reach
                    // ahead of the mirror, so it spans from the mirror out to the full reach.
                    // Damage is the coefficient times Madara's damage with no falloff, and the
                    // push combines the gust force with an upward 900.
                    BlastAttack blast = new BlastAttack
                    {
                        attacker = madara.gameObject, inflictor = madara.gameObject, teamIndex = team,
                        attackerFiltering = AttackerFiltering.NeverHitSelf,
                        position = point + direction * (radius * 0.5f), radius = radius * 0.5f,
                        falloffModel = BlastAttack.FalloffModel.None,
                        baseDamage = damage * madara.damage, baseForce = 0f, bonusForce = direction * MadaraStaticValues.gaeshiGustForce + Vector3.up * 900f,
                        crit = madara.RollCrit(), damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Utility), procCoefficient = 1f
                    };
                    DamageAPI.AddModdedDamageType(blast, MadaraDamage.gust);
                    // With both the gust and echo marks, MadaraHit can recognise this hit and
                    // thread it from Haku.
                    DamageAPI.AddModdedDamageType(blast, KizunaKit.echo);
                    blast.Fire();

                    if (MadaraAssets.gustEffect)
                        EffectManager.SpawnEffect(MadaraAssets.gustEffect,
                            new EffectData { origin = point + direction * 0.8f, rotation = Util.QuaternionSafeLookRotation(direction), scale = radius }, true);
                }
            }
        }

        // true while a nearby Zabuza holds his Demon of the Hidden Mist
        public static bool AllRound(CharacterBody madara)
        {
            // The first nearby Zabuza with the Demon check makes this true and threads to Madara;
            // the rest are not checked.
            foreach (CharacterBody zabuza in KizunaKit.PartnersNear(madara, "ZabuzaBody", madara.corePosition, 40f))
            {
                if (!Kizuna.Check("Zabuza.Demon", zabuza)) continue;
                Kizuna.Thread(zabuza, madara);
                return true;
            }
            return false;
        }

        // hits by Madara and by Naruto's sage wind, sorted by the attacker's character
        private static void OnServerDamageDealt(DamageReport report)
        {
            // Only server-side hits with both bodies present count, and hits between members of
            // the same team are ignored.
            if (!UnityEngine.Networking.NetworkServer.active || report?.damageInfo == null || !report.victimBody || !report.attackerBody) return;
            if (report.attackerTeamIndex == report.victimTeamIndex) return;

            DamageInfo info = report.damageInfo;
            CharacterBody attacker = report.attackerBody;
            CharacterBody victim = report.victimBody;
            try
            {
                string side = Kizuna.CharacterOf(attacker);
                // Sage hits count only when they carry the wind mark and are not echoes, so echo
                // hits do not start SageArt again.
                if (side == "MadaraBody") MadaraHit(attacker, victim, info);
                else if (side == "NarutoSageBody" && KizunaMarks.Has(info, KizunaMarks.wind) && !KizunaKit.IsEcho(info))
                    SageArt(attacker, victim);
            }
            catch (Exception e) { Log.Error($"{nameof(MadaraKizuna)} damage: {e}"); }
        }

        private static void MadaraHit(CharacterBody madara, CharacterBody victim, DamageInfo info)
        {
            //enton fire threads to a nearby Sasuke
            bool fire = MadaraDamage.Is(info, MadaraDamage.fire);
            if (fire && KizunaMarks.Has(info, KizunaMarks.enton))
            {
                CharacterBody sasuke = KizunaKit.PartnerNear(madara, "SasukeMangekyouBody", madara.corePosition, 30f);
                if (sasuke) Kizuna.Thread(madara, sasuke);
            }

            //an echo gust threads from Haku
            if (MadaraDamage.Is(info, MadaraDamage.gust) && KizunaKit.IsEcho(info))
            {
                var hakus = Kizuna.Partners(madara, "HakuBody");
                // The thread always comes from the first Haku partner.
                if (hakus.Count > 0) Kizuna.Thread(hakus[0], madara);
            }

            //meteor on Minato's marked enemy threads from Minato
            if (MadaraDamage.Is(info, MadaraDamage.meteor) && Kizuna.Check("Minato.Marked", victim))
            {
                var minatos = Kizuna.Partners(madara, "MinatoBody");
                if (minatos.Count > 0) Kizuna.Thread(minatos[0], madara);
            }

            //fire on Haku's chilled enemy shatters it
            if (fire && !KizunaKit.IsDot(info) && KizunaKit.Alive(victim) && Kizuna.Check("Haku.Chilled", victim))
            {
                var hakus = Kizuna.Partners(madara, "HakuBody");
                // The gate is keyed on the victim, so repeated fire on one chilled enemy shatters
                // only as often as the window allows.
                if (hakus.Count == 0 || !KizunaKit.Ready(victim, null, "madara.haku", 3f)) return;
                CharacterBody haku = hakus[0];
                Vector3 at = victim.corePosition;

                GameObject shared = Kizuna.Shared("Haku.Shatter");
                if (shared) EffectManager.SpawnEffect(shared, new EffectData { origin = at, scale = 2.5f }, true);
                // The shatter blast is credited to Haku, not Madara, and stuns.
                KizunaKit.Blast(haku, at, 5f, 2f, Vector3.up * 300f, DamageType.Stun1s);
                Kizuna.Thread(madara, haku);
            }
        }

        // the sage wind renews Madara's dance and, on a burning enemy, bursts with fire tongues
        private static void SageArt(CharacterBody sage, CharacterBody victim)
        {
            foreach (CharacterBody madara in KizunaKit.PartnersNear(sage, "MadaraBody", victim.corePosition, 40f))
            {
                // Gated per sage and Madara pair; Madaras with no dance are skipped.
                if (!KizunaKit.Ready(sage, madara, "madara.sage.renew", 2.5f)) continue;
                if (Dance.Count(madara) <= 0) continue;
                // Adding 0 changes no stack count; it is the call used here to renew the dance.
                Dance.Add(madara, 0);
                Kizuna.Thread(sage, madara);
            }
            // The fire burst needs a victim that is both burning and alive, checked after the
            // renewal loop.
            if (!KizunaKit.Burning(victim) || !KizunaKit.Alive(victim)) return;
            CharacterBody nearest = KizunaKit.PartnerNear(sage, "MadaraBody", victim.corePosition, 40f);
            // The burst is gated per sage alone, so one burst fires per window even with several
            // Madaras near.
            if (!nearest || !KizunaKit.Ready(sage, null, "madara.sage.whirl", 2.5f)) return;

            Vector3 target = victim.corePosition;
            Vector3 center = Targets.Ground(victim.footPosition, 8f);
            if (MadaraAssets.fireTongueEffect)
                for (int i = 0; i < 8; i++)
                {
                    // Eight spokes 45 degrees apart. Each tip sits 1.2 units from the grounded
                    // centre at ground height, faces its spoke turned 35 degrees about the
                    // vertical axis, and carries its 1-based index in genericUInt.
                    Vector3 spoke = Quaternion.AngleAxis(i * 45f, Vector3.up) * Vector3.forward;
                    Vector3 tip = center + spoke * 1.2f;
                    tip.y = GroundPath.GroundY(tip);
                    EffectManager.SpawnEffect(MadaraAssets.fireTongueEffect,
                        new EffectData { origin = tip, rotation = Util.QuaternionSafeLookRotation(Quaternion.AngleAxis(35f, Vector3.up) * spoke), genericFloat = 0.3f, genericUInt = (uint)(i + 1) }, true);
                }

            // The burst is centred on the victim's core, credited to the sage, and freezes.
            KizunaKit.Blast(sage, target, 8f, 3f, Vector3.up * 600f, DamageType.Freeze2s);
            Util.PlaySound(MadaraSounds.fire, sage.gameObject);
            Kizuna.Thread(nearest, sage);
        }

        // before the hit lands: the shelter's reduction, doubled fire on Sasuke's burning enemy, Zabuza's crit
        private static void TakeDamageProcess(On.RoR2.HealthComponent.orig_TakeDamageProcess orig, HealthComponent self, DamageInfo damageInfo)
        {
            // orig runs after the try block, so an exception in Before is logged and the hit still
            // goes through.
            try
            {
                // Rejected hits and client-side calls are left unchanged.
                if (UnityEngine.Networking.NetworkServer.active && self && self.body && damageInfo != null && !damageInfo.rejected)
                    Before(self.body, damageInfo);
            }
            catch (Exception e) { Log.Error($"{nameof(MadaraKizuna)} before damage: {e}"); }
            orig(self, damageInfo);
        }

        private static void Before(CharacterBody victim, DamageInfo damageInfo)
        {
            // The shelter cut comes first, so Madara fire on a sheltered, Sasuke-burned victim
            // goes 100 to 80 and then to 160.
            if (MadaraBuffs.shelterBuff && victim.HasBuff(MadaraBuffs.shelterBuff)) damageInfo.damage *= 0.8f;

            CharacterBody attacker = damageInfo.attacker ? damageInfo.attacker.GetComponent<CharacterBody>() : null;
            // Damage over time, and hits whose attacker has no body, get only the shelter cut.
            if (!attacker || KizunaKit.IsDot(damageInfo)) return;

            string side = Kizuna.CharacterOf(attacker);
            //Madara's fire on Sasuke's burning enemy doubles
            if (side == "MadaraBody" && MadaraDamage.Is(damageInfo, MadaraDamage.fire) && Kizuna.Check("SasukeMangekyou.Burning", victim))
            {
                var sasukes = Kizuna.Partners(attacker, "SasukeMangekyouBody");
                if (sasukes.Count > 0) { damageInfo.damage *= 2f; Kizuna.Thread(sasukes[0], attacker); }
                // Once Madara fire meets a Sasuke-burned victim, this returns even with no Sasuke
                // partner, so the Zabuza check is skipped.
                return;
            }
            //Zabuza's hits on a burning enemy crit while Madara is near
            if (side == "ZabuzaBody" && !damageInfo.crit && !KizunaKit.IsEcho(damageInfo)
                && (KizunaKit.Burning(victim) || Kizuna.Check("SasukeMangekyou.Burning", victim) || Kizuna.Check("SasukeRinnegan.Burning", victim)))
            {
                CharacterBody madara = KizunaKit.PartnerNear(attacker, "MadaraBody", attacker.corePosition, 40f);
                if (!madara) return;
                // The crit is forced only for Zabuza's non-echo, non-crit hits on burning enemies
                // while a Madara is within 40 units.
                damageInfo.crit = true;
                Kizuna.Thread(madara, attacker);
            }
        }
    }
}
