/*
 * Adds a form gauge slot to each player's HUD, cloned from the fourth skill icon. A hook on
 * HUD.Awake attaches the component. Update tracks the HUD's target body, builds the slot once the
 * skill icons exist and re-places it above the skill row every frame. It also refreshes the
 * picture, fill sweep, percentage, key label, tooltip and glow from the body's gauge and form
 * buffs. The slot is hidden while the target has no form definition.
 */
using RoR2;
using RoR2.UI;
using System;
using MadaraMod.Modules;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MadaraMod.Forms
{
	// Shows a Form's gauge in a slot cloned from the skill row: pale while the gauge
	// fills, the form's colour when it can be taken, with the key under it.
	//
	// Attached to each player's HUD from its Awake; the HUD update does the building once
	// the skill icons are there.
	public class FormHud : MonoBehaviour
	{
		const float slotGap = 0.75f;
		const float glowMargin = 0.12f;
		static readonly Color unusableColor = new Color(0.45f, 0.45f, 0.45f);

		public static void Init()
		{
			On.RoR2.UI.HUD.Awake += HUD_Awake;
		}

		static void HUD_Awake(On.RoR2.UI.HUD.orig_Awake orig, RoR2.UI.HUD self)
		{
			// The original Awake runs first so the HUD is set up before the component is attached.
			orig(self);
			self.gameObject.AddComponent<FormHud>().hud = self;
		}

		RoR2.UI.HUD hud;
		RectTransform root;
		SkillIcon source;
		Transform panel;
		Image picture;
		RawImage sweep;
		TextMeshProUGUI cooldownText;
		TextMeshProUGUI keyText;
		GameObject readyPanel;
		GameObject flashPanel;
		TooltipProvider tooltip;
		Image glow;
		bool built;
		GameObject lastTarget;
		CharacterBody targetBody;
		FormDefinition definition;
		bool wasUsable;
		bool primed;
		string key;

		void Update()
		{
			var target = hud ? hud.targetBodyObject : null;
			if (target != lastTarget)
			{
				lastTarget = target;
				targetBody = target ? target.GetComponent<CharacterBody>() : null;
				definition = FormController.DefinitionOf(targetBody);
				// A new target clears primed, so the next pass reloads the tooltip and resyncs
				// wasUsable.
				primed = false;
			}

			if (definition == null)
			{
				if (root) root.gameObject.SetActive(false);
				return;
			}

			// Build is retried every frame until the skill icons are available. Place fails while
			// no icon is active, which leaves the slot shown but not refreshed.
			if (!built && !Build()) return;

			root.gameObject.SetActive(true);
			if (!Place()) return;

			var gauge = targetBody.GetBuffCount(definition.gaugeBuff);
			// For example, a gauge of 50 with gaugeMax 100 gives a fill of 0.5: the sweep shows at
			// half alpha and the text reads 50. At 100 the sweep hides and, outside the form, the
			// text is empty.
			var fill = Mathf.Clamp01((float)gauge / definition.gaugeMax);
			var active = targetBody.HasBuff(definition.formBuff);
			var usable = !active && gauge >= definition.enterThreshold;
			var full = gauge >= definition.gaugeMax;
			// Unscaled time keeps the pulse moving while the game is paused, with one full cycle
			// about every 0.79 seconds.
			var pulse = 0.5f + 0.5f * Mathf.Sin(Time.unscaledTime * 8f);

			// Flash the HUD's own ready flash once when the form comes up. The tooltip takes each
			// new target's form.
			if (!primed)
			{
				primed = true;
				// Taking the current state as the baseline stops a newly seen target that is
				// already usable from flashing.
				wasUsable = usable;
				if (tooltip)
				{
					tooltip.titleToken = definition.nameToken;
					tooltip.bodyToken = definition.descriptionToken;
					tooltip.titleColor = definition.color;
				}
			}
			if (usable && !wasUsable)
			{
				if (flashPanel) flashPanel.SetActive(true);
				Util.PlaySound("Play_UI_cooldownRefresh", RoR2Application.instance.gameObject);
			}
			wasUsable = usable;

			SetKey(Config.KeyLabel(definition.key != null ? definition.key.Value.ToString() : "X", true)
				+ FormMastery.HudSuffix(targetBody));
			if (tooltip) tooltip.overrideBodyText = FormMastery.Tooltip(targetBody, definition);

			picture.enabled = true;
			picture.sprite = definition.Icon(targetBody);
			picture.color = active || usable ? Color.white : unusableColor;
			if (readyPanel) readyPanel.SetActive(usable);

			if (sweep)
			{
				sweep.enabled = fill < 1f;
				sweep.color = new Color(1f, 1f, 1f, fill);
			}
			if (cooldownText) cooldownText.text = full && !active ? "" : Mathf.RoundToInt(100f * fill).ToString();

			if (glow)
			{
				var c = definition.color;
				// While the form is active the alpha holds at 0.6, and a full gauge pulses between
				// 0.3 and 0.85. Otherwise the glow is off.
				c.a = active ? 0.6f : full ? Mathf.Lerp(0.3f, 0.85f, pulse) : 0f;
				glow.color = c;
				glow.enabled = c.a > 0f;
			}
		}

		void SetKey(string text)
		{
			// Only changed text is written, so the label isn't rewritten every frame.
			if (keyText && text != key)
			{
				key = text;
				keyText.text = text;
			}
		}

		/// <summary>
		/// PictureBounds reuses this buffer rather than allocating one every frame.
		/// </summary>
		readonly Vector3[] corners = new Vector3[4];

		bool Build()
		{
			var icons = hud ? hud.skillIcons : null;
			// The clone comes from icons[3], so at least four icons are needed.
			if (icons == null || icons.Length < 4 || !icons[0] || !icons[3]) return false;

			panel = IconsPanel(icons);
			if (!panel) return false;

			source = icons[3];
			var go = Object.Instantiate(source.gameObject, source.transform.parent, false);
			go.name = "FormSlot";
			var layout = go.GetComponent<LayoutElement>();
			if (!layout) layout = go.AddComponent<LayoutElement>();
			// Ignoring layout stops the row's layout group from positioning the clone and leaves
			// its placement to Place.
			layout.ignoreLayout = true;

			var icon = go.GetComponent<SkillIcon>();
			if (!icon)
			{
				Object.Destroy(go);
				return false;
			}

			root = (RectTransform)go.transform;
			picture = icon.iconImage;
			sweep = icon.cooldownRemapPanel;
			cooldownText = icon.cooldownText;
			readyPanel = icon.isReadyPanelObject;
			flashPanel = icon.flashPanelObject;
			tooltip = icon.tooltipProvider ? icon.tooltipProvider
				: go.GetComponentInChildren<TooltipProvider>(true);

			if (icon.stockText) icon.stockText.gameObject.SetActive(false);
			// The SkillIcon is destroyed so it stops driving the clone. Its child references were
			// copied above before this happens.
			icon.targetSkill = null;
			Object.Destroy(icon);

			// The clone's bindings belong to the icon it came from and would fight over the
			// shared label, so the label is kept wired to the form's key directly.
			foreach (var binding in go.GetComponentsInChildren<InputBindingDisplayController>(true))
			{
				if (!keyText) keyText = binding.GetComponent<TextMeshProUGUI>();
				Object.Destroy(binding);
			}

			if (!picture) return false;

			glow = Glow(picture);
			built = true;
			return true;
		}

		// The form's colour showing around the icon's picture, as an image of its own
		// sitting just behind it.
		static Image Glow(Image picture)
		{
			var pictureRect = picture.rectTransform;
			var go = new GameObject("FormGlow", typeof(RectTransform));
			var rect = go.GetComponent<RectTransform>();
			rect.SetParent(pictureRect.parent, false);

			var layout = go.AddComponent<LayoutElement>();
			layout.ignoreLayout = true;

			// Taking the picture's sibling index pushes the picture one place later, so the glow
			// draws behind it.
			rect.SetSiblingIndex(pictureRect.GetSiblingIndex());
			rect.anchorMin = pictureRect.anchorMin;
			rect.anchorMax = pictureRect.anchorMax;
			rect.pivot = pictureRect.pivot;
			rect.anchoredPosition = pictureRect.anchoredPosition;
			var margin = pictureRect.rect.height * glowMargin;
			// The margin is 12% of the picture's height on each side, so a 100-unit picture gets a
			// glow 24 units larger each way.
			rect.sizeDelta = pictureRect.sizeDelta + new Vector2(margin, margin) * 2f;
			rect.localRotation = pictureRect.localRotation;
			rect.localScale = pictureRect.localScale;

			var image = go.AddComponent<Image>();
			image.raycastTarget = false;
			image.enabled = false;
			return image;
		}

		// The nearest parent every skill icon shares.
		static Transform IconsPanel(SkillIcon[] icons)
		{
			Transform found = icons[0].transform.parent;
			// Climbs from the first icon's parent until every non-null icon is under it, and
			// returns null if no ancestor holds them all.
			while (found && !Array.TrueForAll(icons, icon => !icon || icon.transform.IsChildOf(found)))
				found = found.parent;
			return found;
		}

		// Puts the slot above the highest picture of the active skill icons, measured in
		// the panel's space.
		bool Place()
		{
			var top = float.MinValue;
			var size = 0f;
			for (var i = 0; i < hud.skillIcons.Length; i++)
			{
				var icon = hud.skillIcons[i];
				if (!icon || !icon.gameObject.activeInHierarchy) continue;

				PictureBounds(icon, panel, out var corner, out var opposite);
				top = Mathf.Max(top, opposite.y);
				size = Mathf.Max(size, opposite.y - corner.y);
			}

			if (size <= 0f) return false;

			// The gap is 0.75 of the largest picture height. With a top of 100 and a size of 80,
			// the bottom of the slot's picture goes to 160, which is 60 above the row.
			var y = top + size * slotGap;
			var row = source.transform;
			var parent = row.parent;

			PictureBounds(source, panel, out var from, out _);
			// Both points are moved into the row's parent space, so the clone's position is the
			// source icon's position plus the offset between them.
			var a = parent.InverseTransformPoint(panel.TransformPoint(from));
			var b = parent.InverseTransformPoint(panel.TransformPoint(new Vector3(from.x, y, from.z)));

			root.localRotation = row.localRotation;
			root.localScale = row.localScale;
			root.localPosition = row.localPosition + (b - a);
			return true;
		}

		void PictureBounds(SkillIcon icon, Transform parent, out Vector3 bottomLeft, out Vector3 topRight)
		{
			var target = icon.iconImage ? icon.iconImage.rectTransform : (RectTransform)icon.transform;
			target.GetWorldCorners(corners);
			// GetWorldCorners lists the bottom-left corner first and the top-right corner third.
			bottomLeft = parent.InverseTransformPoint(corners[0]);
			topRight = parent.InverseTransformPoint(corners[2]);
		}
	}
}
