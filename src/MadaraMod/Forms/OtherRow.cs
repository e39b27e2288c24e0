/*
 * Adds a skill row named Others to a body prefab, holding one skill that shows a form's name,
 * description and icon. The skill enters Idle on the Weapon machine and consumes no stock, so the
 * row only presents the form. A missing prefab or form returns null.
 */
using MadaraMod.Modules;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using EntityStates;

namespace MadaraMod.Forms
{
	// A skill row of its own holding one Form, with the form's name, description and icon.
	public static class OtherRow
	{
		public static GenericSkill Add(GameObject bodyPrefab, FormDefinition form)
		{
			if (!bodyPrefab || form == null) return null;
			var slot = Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, "Others", true);
			var def = Skills.CreateSkillDef(new SkillDefInfo
			{
				skillName = bodyPrefab.name + "OthersForm",
				skillNameToken = form.nameToken,
				skillDescriptionToken = form.descriptionToken,
				skillIcon = form.icon,
				activationState = new SerializableEntityStateType(typeof(Idle)),
				activationStateMachineName = "Weapon",
				baseRechargeInterval = 0f,
				baseMaxStock = 1,
				rechargeStock = 1,
				requiredStock = 1,
				stockToConsume = 0,
				isCombatSkill = false,
				mustKeyPress = true
			});
			Skills.AddSkillsToFamily(slot.skillFamily, def);
			return slot;
		}
	}
}
