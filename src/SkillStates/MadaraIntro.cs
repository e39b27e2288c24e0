/*
 * Plays a scripted spawn intro in which a pillar is raised behind the body and the model is shown
 * on its top, leaps down along an arc, lands and poses, while IntroCamera follows a list of timed
 * shots. FixedUpdate first waits for a clear screen. It then starts the show clock, fires each
 * one-shot event (animation, sound, dust, shake, voice, pillar sink) once through its flag, and on
 * the authority ends the state at duration, or on input once skippableAfter has passed. Update
 * moves the model base from the same show clock every frame. OnExit undoes the model offset, sinks
 * the pillar and hands the camera back.
 */
using EntityStates;
using MadaraMod.Modules;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.SkillStates
{
	public class MadaraIntro : BaseState
	{
		private const float maxWait = 6f;            // then she takes the stage anyway
		private const float pillarBehind = 9f;
		private const float pillarHeight = 15f;
		/// <summary>
		/// times from here down are seconds of show time, counted from showStart rather than from
		/// entering the state
		/// </summary>
		private const float closeUpAt = 1f;
		private const float leapAt = 2.4f;
		private const float leaveAt = 2.75f;
		private const float landAt = 3.9f;
		private const float poseAt = 4.3f;
		private const float wideAt = 6.5f;
		private const float sinkAt = 6.6f;
		private const float duration = 7.6f;
		/// <summary>
		/// set after landAt, so a skip can never cut the leap short; it also decides the interrupt
		/// priority
		/// </summary>
		private const float skippableAfter = 4.1f;
		private const float arcHeight = 3.5f;

		private IntroCamera introCamera;
		private AimAnimator aimAnimator;
		private Transform modelBase;
		private Vector3 baseLocal;
		private Vector3 feet;
		private Vector3 forward;
		private Vector3 top;
		private GameObject pillar;
		private bool showing;
		private float showStart;
		private bool leapt;
		private bool left;
		private bool landed;
		private bool posed;
		private bool sunk;

		/// <summary>
		/// only meaningful once showing is true, since showStart stays 0 until then
		/// </summary>
		private float ShowTime => fixedAge - showStart;

		public override void OnEnter()
		{
			base.OnEnter();

			// a snapshot taken once; the pillar, the landing point, the dust and the shake all use
			// it even if the body drifts
			feet = characterBody.footPosition;
			Vector3 facing = characterDirection ? characterDirection.forward : transform.forward;
			facing.y = 0f;
			// flattened to the ground plane; a near-zero result (sqrMagnitude up to 0.001) falls
			// back to world forward rather than normalizing nothing
			facing = facing.sqrMagnitude > 0.001f ? facing.normalized : Vector3.forward;
			forward = WithRoom(facing);
			if (characterDirection)
			{
				characterDirection.moveVector = Vector3.zero;
				characterDirection.forward = forward;
			}

			aimAnimator = GetAimAnimator();
			// leaning toward a destination it does not have must not crease his waist or neck
			if (aimAnimator) aimAnimator.enabled = false;

			ModelLocator locator = GetComponent<ModelLocator>();
			modelBase = locator ? locator.modelBaseTransform : null;
			// kept so OnExit can put the model base back where the locator had it
			if (modelBase) baseLocal = modelBase.localPosition;

			// must run before the shot list below, because it sets top, and lift, stand and high
			// are all derived from it
			RaisePillar();
			PlayCrossfade("FullBody, Override", "IntroArms", 0.05f);

			Vector3 lift = top - feet;
			// top ends directly above the pillar foot, which lies pillarBehind along -forward, so
			// stand comes out as -9
			float stand = Vector3.Dot(top - feet, forward);
			float high = lift.y;
			// shots are keyed by show time and reuse the event constants, so cuts line up with the
			// leap, landing and pose; heights scale with high so framing follows the pillar's real
			// height
			introCamera = new IntroCamera(gameObject, feet, forward, new IntroCamera.Shot[]
			{
				new IntroCamera.Shot(0f,       24f, 34f, 1.2f,       high * 0.6f, 50f, stand,       0f, false),
				new IntroCamera.Shot(closeUpAt, 14f, 25f, 2.4f,       high * 0.72f,46f, stand,       0f, false),
				new IntroCamera.Shot(closeUpAt, 28f, 5.6f, high - 0.4f, high + 1.5f,     40f, stand, 0f, true),
				new IntroCamera.Shot(leapAt,  12f, 4.3f,     high + 1.1f,  high + 1.6f,      36f, stand, 0f, false),
				new IntroCamera.Shot(leapAt,  82f, 18f,      high * 0.45f, high * 0.7f,     56f, stand * 0.5f, 0f, true),
				new IntroCamera.Shot(landAt,  66f, 14f,      2.4f,         1.5f,            56f, stand * 0.2f, 0f, false),
				new IntroCamera.Shot(landAt, -26f, 6.4f,     0.35f,        1.3f,            64f, 0f, 0f, true),
				new IntroCamera.Shot(poseAt, -22f, 6f,       0.45f,        1.4f,            62f, 0f, 0f, false),
				new IntroCamera.Shot(poseAt, -14f, 3.8f,     1.8f,         1.6f,            40f, 0f, 0f, true),
				new IntroCamera.Shot(wideAt, -5f,  3.1f,     1.85f,        1.7f,            36f, 0f, 0f, false),
				new IntroCamera.Shot(wideAt,  6f,  9.5f,     0.9f,         3.2f,            54f, 0f, 0f, true),
				new IntroCamera.Shot(duration, 0f, 7.5f,     1.5f,         1.8f,            52f, 0f, 0f, false)
			});
			introCamera.unscaled = true;
			introCamera.letterbox = true;

			// the buff is added only on the server and removed the same way in OnExit
			if (NetworkServer.active)
				characterBody.AddBuff(RoR2Content.Buffs.HiddenInvincibility);

			if (isAuthority && characterMotor) characterMotor.velocity = Vector3.zero;
		}

		/// <summary>
		/// Tries the facing, then ±45, ±90, ±135 and 180 degrees, and keeps the first direction
		/// whose backward ray is clear for 13 units both 2 and 12 units above the feet. That leaves
		/// room for the pillar 9 units behind; if every ray hits world geometry, the original
		/// facing is kept.
		/// </summary>
		private Vector3 WithRoom(Vector3 facing)
		{
			foreach (float degree in new[] { 0f, 45f, -45f, 90f, -90f, 135f, -135f, 180f })
			{
				Vector3 candidate = Quaternion.AngleAxis(degree, Vector3.up) * facing;
				Vector3 eye = feet + Vector3.up * 2f;
				if (Physics.Raycast(eye, -candidate, 13f, LayerIndex.world.mask, QueryTriggerInteraction.Ignore)) continue;
				if (Physics.Raycast(eye + Vector3.up * 10f, -candidate, 13f, LayerIndex.world.mask, QueryTriggerInteraction.Ignore)) continue;
				return candidate;
			}
			return facing;
		}

		private void RaisePillar()
		{
			Vector3 foot = feet - forward * pillarBehind;
			// snaps the foot onto ground found between 8 units above and 22 below; with no hit the
			// unsnapped point is used
			if (Physics.Raycast(foot + Vector3.up * 8f, Vector3.down, out RaycastHit hit,
				    30f, LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
				foot = hit.point;

			top = foot + Vector3.up * pillarHeight;
			// without a prefab, top stays 15 units above the foot, so the intro still plays
			if (!MadaraAssets.pillarPrefab) return;

			pillar = Object.Instantiate(MadaraAssets.pillarPrefab);

			const float rise = 1f;

			Transform dot = pillar.transform.Find("Top");
			Renderer shaped = pillar.GetComponentInChildren<Renderer>();
			float modelHeight = shaped ? shaped.bounds.size.y : 39.7f;
			// fits the model so 92% of its height spans pillarHeight; a 39.7-unit model gives 15 /
			// 36.524 ≈ 0.41
			float scale = pillarHeight / Mathf.Max(1f, modelHeight * 0.92f);

			// the standing point comes from PillarStand if it has one, else the "Top" child, else
			// straight up at full model height
			Vector3 stand = PillarStand.Of(pillar) ?? (dot ? dot.localPosition : Vector3.up * modelHeight);
			pillar.transform.localScale = Vector3.one * scale;
			pillar.transform.rotation = Quaternion.LookRotation(forward);
			// shifts the pillar so its scaled standing point sits straight over foot, then sinks
			// it by rise
			pillar.transform.position = foot - pillar.transform.rotation * new Vector3(stand.x, 0f, stand.z) * scale
				- Vector3.up * rise;

			// the rotation is about the vertical only, so this gives top.y = foot.y + stand.y ×
			// scale - 1
			top = pillar.transform.TransformPoint(stand);
			pillar.AddComponent<PillarSink>();
		}

		public override void Update()
		{
			base.Update();
			// until the show starts, t stays 0, which keeps the model on the pillar top and the
			// camera on its first shot
			float t = showing ? age - showStart : 0f;
			PlaceModel(t);
			introCamera.Update(t);
		}

		private void PlaceModel(float t)
		{
			if (!modelBase) return;

			Vector3 hand;
			if (t < leaveAt) hand = top;                 // held at the hand
			else if (t < landAt)
			{
				float f = Mathf.Clamp01((t - leaveAt) / (landAt - leaveAt));
				float ease = f * f * (3f - 2f * f);      // smoothstep
				float pull = ease * 0.4f + f * 0.6f;
				hand = Vector3.Lerp(top, feet, pull) + Vector3.up * (14f * f * (1f - f));
			}
			else hand = feet;

			Vector3 plant = modelBase.parent ? modelBase.parent.TransformPoint(baseLocal) : modelBase.position;
			// adds the base's usual offset from the body's feet, so the model's feet land on hand
			// and not its base
			modelBase.position = hand + (plant - characterBody.footPosition);
			modelBase.rotation = Quaternion.LookRotation(forward);

			introCamera.track = hand + Vector3.up * 1.4f;
			// the camera follows the model at 0.85 weight from 2.4 s to 4.2 s, which covers the
			// whole fall plus 0.3 s after landing
			introCamera.trackWeight = t < leapAt ? 0f : t < landAt + 0.3f ? 0.85f : 0f;
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();

			if (isAuthority && characterMotor)
			{
				characterMotor.moveDirection = Vector3.zero;
				// keeps only downward speed, so the body can still settle under gravity but never
				// rises or slides
				characterMotor.velocity = new Vector3(0f, Mathf.Min(0f, characterMotor.velocity.y), 0f);
			}

			if (characterDirection)
			{
				characterDirection.moveVector = Vector3.zero;
				characterDirection.forward = forward;
			}

			if (!showing)
			{
				// holds the show until IntroCamera reports a clear screen, but no longer than
				// maxWait (6 s) of fixedAge
				if (!IntroCamera.ScreenClear() && base.fixedAge < maxWait) return;
				showing = true;
				showStart = base.fixedAge;
				Util.PlaySound(MadaraSounds.pillar, gameObject);
			}

			float t = ShowTime;

			// each event is guarded by its own flag, so it fires once even when one tick passes
			// several times at once
			if (!leapt && t >= leapAt)
			{
				leapt = true;
				PlayCrossfade("FullBody, Override", "IntroJump", "Roll.playbackRate", 0.45f, 0.1f);
				Util.PlaySound(MadaraSounds.leap, gameObject);
			}
			if (!left && t >= leaveAt)
			{
				left = true;
				PlayCrossfade("FullBody, Override", "IntroFall", 0.1f);
			}
			if (!landed && t >= landAt)
			{
				landed = true;
				PlayCrossfade("FullBody, Override", "IntroLand", "Roll.playbackRate", 0.4f, 0.05f);
				Util.PlaySound(MadaraSounds.land, gameObject);
				if (MadaraAssets.landDust)
					EffectManager.SpawnEffect(MadaraAssets.landDust,
						new EffectData { origin = feet, scale = 2.4f }, false);
				ShakeEmitter.CreateSimpleShakeEmitter(feet, new Wave
				{
					amplitude = 2f,
					frequency = 18f,
					cycleOffset = 0f,
				}, 0.35f, 25f, true);
			}
			if (!posed && t >= poseAt)
			{
				posed = true;
				PlayCrossfade("FullBody, Override", "IntroPose", "Roll.playbackRate", 1.07f, 0.12f);
				StormVoice.Say(gameObject, MadaraVoiceLines.Intro, 1f, true);
			}
			if (!sunk && t >= sinkAt)
			{
				sunk = true;
				if (pillar) pillar.GetComponent<PillarSink>().Sink();
			}

			// every machine runs the events above, but only the authority ends the state
			if (!isAuthority) return;
			if (t >= duration || (t >= skippableAfter && WantsToGo())) outer.SetNextStateToMain();
		}

		private bool WantsToGo()
		{
			if (!inputBank) return false;
			// 0.04 squared is a stick push of 0.2; any jump, sprint or skill press also counts
			return inputBank.moveVector.sqrMagnitude > 0.04f
			       || inputBank.jump.down
			       || inputBank.sprint.down
			       || inputBank.skill1.down
			       || inputBank.skill2.down
			       || inputBank.skill3.down
			       || inputBank.skill4.down;
		}

		public override void OnExit()
		{
			if (modelBase)
			{
				modelBase.localPosition = baseLocal;
				modelBase.localRotation = Quaternion.identity;
			}
			// also runs when the intro is skipped before sinkAt, so the pillar never stays
			// standing
			if (pillar) pillar.GetComponent<PillarSink>().Sink();

			PlayCrossfade("FullBody, Override", "BufferEmpty", 0.3f);

			if (characterDirection) characterDirection.forward = forward;
			if (aimAnimator) aimAnimator.enabled = true;

			introCamera.Release(0.6f);

			if (NetworkServer.active)
				characterBody.RemoveBuff(RoR2Content.Buffs.HiddenInvincibility);

			base.OnExit();
		}

		public override InterruptPriority GetMinimumInterruptPriority()
		{
			// before the skip point only death can interrupt; after it, skills can
			return showing && ShowTime >= skippableAfter ? InterruptPriority.Skill : InterruptPriority.Death;
		}
	}
}
