/*
 * Builds the AI master for the body: a blank master prefab with fast aim turning, then five skill
 * drivers added in priority order (special, utility, secondary, primary) and a catch-all chase
 * last. Init creates the master, and AddDriver and AddChase each add one AISkillDriver component
 * to it.
 */
using MadaraMod.Modules;
using RoR2;
using RoR2.CharacterAI;
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
	public static class MadaraAI
	{
		public static void Init(GameObject bodyPrefab, string masterName)
		{
			GameObject master = Prefabs.CreateBlankMasterPrefab(bodyPrefab, masterName);
			BaseAI ai = master.GetComponent<BaseAI>();
			ai.aimVectorDampTime = 0.1f;
			ai.aimVectorMaxSpeed = 360f;

			// The AI tries drivers in the order they were added, so the special is checked first,
			// and TapContinuous replaces the Hold that AddDriver sets. For example, with the
			// target 20 units away and the special on cooldown, utility fails its 10-unit range
			// and secondary is taken if it is ready. Otherwise primary's 6-unit range also fails,
			// and Chase takes over.
			AddDriver(master, "Use Special Tengai Shinsei", SkillSlot.Special, 0f, 60f, true).buttonPressType = AISkillDriver.ButtonPressType.TapContinuous;
			AddDriver(master, "Use Utility Uchiha Gaeshi", SkillSlot.Utility, 0f, 10f, true).buttonPressType = AISkillDriver.ButtonPressType.TapContinuous;
			AddDriver(master, "Use Secondary Fire", SkillSlot.Secondary, 0f, 28f, true).buttonPressType = AISkillDriver.ButtonPressType.TapContinuous;
			// Primary is picked whenever the target is within 6 units, whether or not the skill is
			// ready, and it skips aim confirmation.
			AddDriver(master, "Use Primary Gunbai", SkillSlot.Primary, 0f, 6f, true, false);
			AddChase(master);
		}

		// A driver that chases its target and holds the slot's button.
		static AISkillDriver AddDriver(GameObject master, string name, SkillSlot slot, float minDistance, float maxDistance, bool requireLineOfSight, bool requireSkillReady = true)
		{
			AISkillDriver driver = master.AddComponent<AISkillDriver>();
			driver.customName = name;
			driver.skillSlot = slot;
			driver.requireSkillReady = requireSkillReady;
			driver.minDistance = minDistance;
			driver.maxDistance = maxDistance;
			driver.selectionRequiresTargetLoS = requireLineOfSight;
			driver.selectionRequiresOnGround = false;
			driver.selectionRequiresAimTarget = false;
			// -1 leaves the number of selections unlimited.
			driver.maxTimesSelected = -1;
			driver.moveTargetType = AISkillDriver.TargetType.CurrentEnemy;
			driver.activationRequiresTargetLoS = requireLineOfSight;
			driver.activationRequiresAimTargetLoS = false;
			// Only non-primary skills wait for the aim to land on the target before firing.
			driver.activationRequiresAimConfirmation = slot != SkillSlot.Primary;
			driver.movementType = AISkillDriver.MovementType.ChaseMoveTarget;
			driver.moveInputScale = 1f;
			driver.aimType = AISkillDriver.AimType.AtMoveTarget;
			driver.buttonPressType = AISkillDriver.ButtonPressType.Hold;
			return driver;
		}

		// With no skill to use, the body simply chases its target.
		static void AddChase(GameObject master)
		{
			AISkillDriver driver = master.AddComponent<AISkillDriver>();
			driver.customName = "Chase";
			driver.skillSlot = SkillSlot.None;
			driver.requireSkillReady = false;
			driver.minDistance = 0f;
			// Infinite range with no skill or sight requirement makes Chase the fallback whenever
			// no earlier driver qualifies.
			driver.maxDistance = Mathf.Infinity;
			driver.moveTargetType = AISkillDriver.TargetType.CurrentEnemy;
			driver.activationRequiresTargetLoS = false;
			driver.activationRequiresAimTargetLoS = false;
			driver.activationRequiresAimConfirmation = false;
			driver.movementType = AISkillDriver.MovementType.ChaseMoveTarget;
			driver.moveInputScale = 1f;
			driver.aimType = AISkillDriver.AimType.AtMoveTarget;
			driver.buttonPressType = AISkillDriver.ButtonPressType.Hold;
		}
	}
}
