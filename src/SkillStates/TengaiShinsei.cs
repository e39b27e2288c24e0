/*
 * Casts a meteor skill whose strength scales with the Dance stack count read on entry. If the
 * count reaches a threshold or a bond check passes, a second meteor follows; otherwise part of the
 * special's cooldown is refunded at once. At 0.315 s on the authority, Cast picks the impact
 * point, damage, radius and sky start, and retargets onto a living chased body. DropChibaku and
 * DropSecond spawn effects and schedule Crash through Later.Do, and Crash fires the blast. target
 * and chased are serialized so every copy of the state gets them.
 */
using EntityStates;
using MadaraMod.Modules;
using MadaraMod.Survivors.Madara.Bonds;
using MadaraMod.Survivors.Madara.Components;
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.SkillStates
{
	public class TengaiShinsei : BaseSkillState
	{
		/// <summary>
		/// set before entry and carried to other machines by OnSerialize
		/// </summary>
		public Vector3 target;
		public GameObject chased;

		private int dance;
		private bool second;
		private bool cast;

		public override void OnEnter()
		{
			base.OnEnter();

			// read before Spend below, so Cast scales with the stacks held when the skill began
			dance = Dance.Count(characterBody);
			second = dance >= MadaraStaticValues.meteorSecondAt || MadaraKizuna.ChibakuBond(characterBody);
			if (!second && isAuthority && skillLocator && skillLocator.special)
			{
				// refunds part of the remaining time; with 5 s remaining and a stopwatch of 2, it
				// recharges by 7 × 0.2857 ≈ 2 s
				skillLocator.special.RunRecharge(
					(skillLocator.special.cooldownRemaining + skillLocator.special.rechargeStopwatch) * 0.28571427f);
			}

			// stacks are spent only on the server, and the signal is raised only when there were
			// stacks to spend
			if (NetworkServer.active && second)
			{
				Dance.Spend(characterBody);
				if (dance > 0)
					KizunaMod.Kizuna.Raise("Madara.DanceSpent", new KizunaMod.Kizuna.Signal
					{
						source = characterBody, point = target, value = dance,
					});
			}

			PlayCrossfade("Gesture, Override", "MeteorSeal", "ThrowBomb.playbackRate", MadaraStaticValues.meteorCastTime, 0.08f);
			StartAimMode(0.95f, false);
			MadaraVoice.Call(gameObject, MadaraVoiceLines.Meteor, second);
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (!isAuthority) return;
			// the cast happens once, partway through the seal animation, and the state ends at
			// meteorCastTime
			if (!cast && fixedAge >= 0.315f)
			{
				cast = true;
				Cast();
			}
			if (fixedAge >= MadaraStaticValues.meteorCastTime) outer.SetNextStateToMain();
		}

		private void Cast()
		{
			Vector3 aim = Targets.Ground(target, 40f);
			// grows linearly with stacks; with a per-stack value of 0.1 and 3 stacks, the base is
			// multiplied by 1.3
			float damage = MadaraStaticValues.meteorDamage * (1f + MadaraStaticValues.meteorDamagePerDance * dance) * damageStat;
			float radius = Mathf.Min(MadaraStaticValues.meteorMaxRadius, MadaraStaticValues.meteorRadius + MadaraStaticValues.meteorRadiusPerDance * dance);
			Vector3 back = characterBody.footPosition - aim;
			back.y = 0f;
			// flat direction from the impact back to the caster; if the caster stands on the
			// impact point, the body's backward direction is used
			back = back.sqrMagnitude > 0.0001f ? back.normalized : -transform.forward;
			bool crit = RollCrit();
			GameObject body = gameObject;
			float fallTime = MadaraStaticValues.meteorFallTime;
			// a Formula hit moves the impact point and cuts the fall to 0.35 s
			if (MadaraKizuna.Formula(characterBody, aim, out Vector3 formula))
			{
				aim = formula;
				fallTime = 0.35f;
			}

			Vector3 sky = aim + Vector3.up * MadaraStaticValues.meteorHeight + back * MadaraStaticValues.meteorBehind;

			CharacterBody victim = chased ? chased.GetComponent<CharacterBody>() : null;
			// an alive chased body takes over the impact point; if its core sits more than
			// meteorAloft above the ground under it, it is treated as airborne
			if (victim && victim.healthComponent && victim.healthComponent.alive)
			{
				Vector3 feet = Targets.Ground(victim.footPosition, 400f);

				sky = feet + Vector3.up * MadaraStaticValues.meteorHeight + back * MadaraStaticValues.meteorBehind;
				Vector3 heart = victim.corePosition;
				if (heart.y - feet.y > MadaraStaticValues.meteorAloft)
				{
					// chase seal: own star, behind them first, then down them
					Vector3 rear = (heart - sky).normalized;
					aim = Physics.Raycast(heart, rear, out RaycastHit behind, 400f, LayerIndex.world.mask, QueryTriggerInteraction.Ignore)
						? behind.point
						: Targets.Ground(heart + rear * 20f, 400f);
					// along is how far along the fall the victim sits; heart at 30 units of a
					// 60-unit path with a 1 s fall gives a hit at 0.5 s
					float along = Vector3.Distance(sky, heart) / Mathf.Max(0.1f, Vector3.Distance(sky, aim));
					Later.Do(fallTime * along, () => Crash(body, heart, radius * 0.7f, damage, crit, false, true));
				}
				else aim = feet;
			}

			// rest is passed only when a second meteor will follow
			DropChibaku(body, aim, sky, radius, damage, crit, second ? MadaraStaticValues.meteorRestTime : 0f, fallTime);

			if (second)
				DropSecond(body, aim, back, radius * MadaraStaticValues.meteorSecondRadius, damage, crit,
					fallTime + MadaraStaticValues.meteorSecondWait, MadaraStaticValues.meteorSecondFall);
		}

		private static void DropChibaku(GameObject body, Vector3 target, Vector3 sky,
			float radius, float damage, bool crit, float rest, float fall)
		{
			if (MadaraAssets.meteorMarkEffect)
				EffectManager.SpawnEffect(MadaraAssets.meteorMarkEffect,
					new EffectData { origin = target, scale = radius }, true);
			// genericUInt carries rest in milliseconds, so 0.4 s becomes 400
			if (MadaraAssets.chibakuMeteor)
				EffectManager.SpawnEffect(MadaraAssets.chibakuMeteor,
					new EffectData
					{
						origin = target,
						start = sky,
						scale = radius * 0.42f,
						genericFloat = fall,
						genericUInt = (uint)Mathf.RoundToInt(rest * 1000f),
					}, true);

			// the damage comes from Crash once the fall time has passed, not from the effect
			Later.Do(fall, () => Crash(body, target, radius, damage, crit, false));
		}

		private static void DropSecond(GameObject body, Vector3 target, Vector3 back,
			float radius, float damage, bool crit, float delay, float fall)
		{
			Later.Do(delay, () =>
			{
				// the body may be gone by the time the delay ends
				if (!body) return;
				if (MadaraAssets.meteorEffect)
					EffectManager.SpawnEffect(MadaraAssets.meteorEffect,
						new EffectData
						{
							origin = target,
							start = target + Vector3.up * MadaraStaticValues.meteorHeight * 1.3f + back * MadaraStaticValues.meteorBehind * 0.6f,
							scale = radius * 0.5f * 2f,
							genericFloat = fall,
						}, true);
				Later.Do(fall, () => Crash(body, target, radius, damage, crit, true));
			});
		}

		private static void Crash(GameObject body, Vector3 target, float radius,
			float damage, bool crit, bool shake, bool aloft = false)
		{
			// skips the blast when the caster no longer exists by impact time
			if (!body) return;
			CharacterBody owner = body.GetComponent<CharacterBody>();

			BlastAttack blast = new BlastAttack
			{
				attacker = body,
				inflictor = body,
				teamIndex = owner && owner.teamComponent ? owner.teamComponent.teamIndex : TeamIndex.Player,
				attackerFiltering = AttackerFiltering.NeverHitSelf,
				position = aloft ? target : target + Vector3.up * 0.5f,
				radius = radius,
				falloffModel = BlastAttack.FalloffModel.None,
				baseDamage = damage,
				baseForce = MadaraStaticValues.meteorForce,
				bonusForce = Vector3.up * 1250f,
				crit = crit,
				damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Special),
				procCoefficient = 1f,
			};
			// the modded damage type is added before Fire so it is carried by that blast
			DamageAPI.AddModdedDamageType(blast, MadaraDamage.meteor);
			blast.Fire();

			if (MadaraAssets.meteorImpactEffect)
				EffectManager.SpawnEffect(MadaraAssets.meteorImpactEffect,
					new EffectData { origin = target, scale = aloft ? radius * 0.5f : shake ? radius * 1.2f : radius * 0.8f }, true);

			if (shake)
				ShakeEmitter.CreateSimpleShakeEmitter(target, new Wave
				{
					amplitude = 7f,
					frequency = 18f,
					cycleOffset = 0f,
				}, 0.9f, radius * 5f, true);
		}

		public override void OnExit()
		{
			PlayCrossfade("Gesture, Override", "BufferEmpty", 0.25f);
			base.OnExit();
		}

		public override void OnSerialize(NetworkWriter writer)
		{
			base.OnSerialize(writer);
			// must stay in the same order as OnDeserialize reads
			writer.Write(target);
			writer.Write(chased);
		}

		public override void OnDeserialize(NetworkReader reader)
		{
			base.OnDeserialize(reader);
			target = reader.ReadVector3();
			chased = reader.ReadGameObject();
		}

		public override InterruptPriority GetMinimumInterruptPriority()
		{
			return InterruptPriority.PrioritySkill;
		}
	}
}
