using System;
using MadaraMod.Modules;
using RoR2;
using R2API;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Forms
{
	// Evolution in use makes the current form better. The XP is the damage
	// the player deals - their minions' included - so the level grows out of playing with
	// the form. Owned by the master (it must outlive the body), networked through a buff
	// count, and read on both sides.
	//
	// Server side: the damage events and per-master accumulation, so a second player's
	// damage powers their own form and nobody else's.
	public class FormMastery : MonoBehaviour
	{
		public const int maxLevel = 40;
		// The share of the damage dealt that feeds the mastery.
		public const float damageShare = 0.05f;
		// The overshoot is carried, so the cost is linear in the level: each level asks for
		// this much more than the last.
		public const float levelBase = 125f;
		public const float levelStep = 75f;
		// The reach of the mastery: the whole kit hits this much harder per level, transformed
		// or not, and the scale saturates at forty so the form stays an evolution rather than
		// an invincible mode.
		public const float damagePerLevel = 0.04f;
		public const float fillPerLevel = 0.0125f;
		public const float maxFillBonus = 0.5f;

		public float experience;
		public int level;
		CharacterMaster master;

		// Level per form, as seen by the body it powers: a hidden buff with one count per
		// level, so it reaches the clients.
		public static BuffDef levelBuff;

		public static void Init()
		{
			// A stackable buff named from the namespace with its dots removed. Its count carries
			// the level.
			levelBuff = Content.CreateAndAddBuff(typeof(FormMastery).Namespace.Replace(".", "") + "Mastery",
				null, Color.white, true, false);
			levelBuff.isHidden = true;
		}

		public static void AddHooks()
		{
			GlobalEventManager.onServerDamageDealt += OnServerDamageDealt;
			RecalculateStatsAPI.GetStatCoefficients += OnGetStatCoefficients;
		}

		public static int Level(CharacterBody body)
		{
			return body && levelBuff ? body.GetBuffCount(levelBuff) : 0;
		}

		// How much faster the gauge fills at the body's level, capped at maxFillBonus.
		public static float FillScale(CharacterBody body)
		{
			// Example: 40 × 0.0125 reaches the 0.5 cap exactly at maxLevel, a scale of 1.5.
			return 1f + Mathf.Min(maxFillBonus, Level(body) * fillPerLevel);
		}

		public static float DamageBonus(int level)
		{
			// Example: level 40 gives +1.6, which is +160% damage.
			return level * damagePerLevel;
		}

		/// <summary>
		/// Example: level 0 needs 125, level 1 needs 200, level 2 needs 275. Reaching 40 takes
		/// 63,500 XP, which is 1,270,000 damage at the 5% share.
		/// </summary>
		public static float Needed(int level)
		{
			return levelBase + levelStep * level;
		}

		public static FormMastery Of(CharacterBody body)
		{
			var master = body ? body.master : null;
			// This returns null off the server. Clients read the level only from the buff.
			if (!master || !NetworkServer.active) return null;

			var mastery = master.GetComponent<FormMastery>();
			if (!mastery)
			{
				mastery = master.gameObject.AddComponent<FormMastery>();
				mastery.master = master;
			}
			return mastery;
		}

		// A minion's damage counts for its owner when the owner has a form.
		static CharacterBody FormOwner(CharacterBody attacker)
		{
			if (!attacker) return null;
			if (FormController.DefinitionOf(attacker) != null) return attacker;

			var ownership = attacker.master ? attacker.master.minionOwnership : null;
			var owner = ownership ? ownership.ownerMaster : null;
			var body = owner ? owner.GetBody() : null;
			return FormController.DefinitionOf(body) != null ? body : null;
		}

		static void OnServerDamageDealt(DamageReport report)
		{
			if (!NetworkServer.active || report == null || report.damageDealt <= 0f || !report.victim) return;

			var body = FormOwner(report.attackerBody);
			// Self-damage is skipped, including a minion hitting its own form-owning owner.
			if (!body || body == report.victimBody || report.attackerBody == report.victimBody) return;

			var mastery = Of(body);
			// Overkill is capped at the victim's full health. Example: 500 damage to a 200-health
			// victim gives 200 × 0.05 = 10 XP.
			if (mastery) mastery.Gain(Mathf.Min(report.damageDealt, report.victim.fullCombinedHealth) * damageShare);
		}

		void Gain(float amount)
		{
			// At maxLevel the experience stops accumulating.
			if (level >= maxLevel) return;

			experience += amount;
			// The overshoot is carried, so one large hit can raise several levels.
			while (level < maxLevel && experience >= Needed(level))
			{
				experience -= Needed(level);
				level++;
			}
		}

		void FixedUpdate()
		{
			if (!NetworkServer.active) return;

			if (!master) master = GetComponent<CharacterMaster>();
			var body = master ? master.GetBody() : null;
			// The level is only pushed onto a body that has a form.
			if (FormController.DefinitionOf(body) == null) return;

			// The buff count is only set when it changes, since each change is networked.
			if (body.GetBuffCount(levelBuff) != level) body.SetBuffCount(levelBuff.buffIndex, level);
		}

		// The mastery's damage bonus, multiplied with the form's own power while it is active.
		static void OnGetStatCoefficients(CharacterBody sender, RecalculateStatsAPI.StatHookEventArgs args)
		{
			if (FormController.DefinitionOf(sender) == null) return;

			var definition = FormController.DefinitionOf(sender);
			var power = definition.formBuff && sender.HasBuff(definition.formBuff)
				? definition.PowerOf(sender) : 1f;
			// The mastery bonus and the form's power multiply. Example: level 10 (+40%) and a
			// power of 1.5 add 1.4 × 1.5 − 1 = 1.1.
			args.damageMultAdd += (1f + DamageBonus(Level(sender))) * power - 1f;
		}

		// Shown beside the key on the form's HUD slot, so the level is readable in game.
		public static string HudSuffix(CharacterBody body)
		{
			var level = Level(body);
			return level <= 0 ? "" : "  Lv" + level;
		}

		public static string Tooltip(CharacterBody body, FormDefinition definition)
		{
			var level = Level(body);
			// Any language name starting with "es" gets the Spanish text. Everything else gets
			// English.
			var spanish = RoR2.Language.currentLanguageName != null && RoR2.Language.currentLanguageName.StartsWith("es");
			var skill = RoR2.Language.GetString(definition.descriptionToken);
			var damage = Mathf.RoundToInt(100f * DamageBonus(level));
			var fill = Mathf.RoundToInt(100f * (FillScale(body) - 1f));
			var masteryText = spanish
				? $"<style=cIsUtility>Maestría {level}/{maxLevel}</style>: <style=cIsDamage>+{damage}% de daño</style> en todo tu kit, transformado o no, y la barra se llena un {fill}% más rápido. Sube con el daño que haces en la partida."
				: $"<style=cIsUtility>Mastery {level}/{maxLevel}</style>: <style=cIsDamage>+{damage}% damage</style> in your whole kit, transformed or not, and the gauge fills {fill}% faster. It grows with the damage you deal this run.";
			return skill + "\n\n" + masteryText;
		}
	}
}
