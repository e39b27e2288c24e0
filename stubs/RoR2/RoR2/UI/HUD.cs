// Stand-in for the game's HUD: whose body it shows and a blank copy of the vanilla skill row (four SkillIcons); Awake runs the On.RoR2.UI.HUD.Awake hooks.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RoR2.UI
{
    public partial class HUD : MonoBehaviour
    {
        static readonly List<HUD> instancesList = new List<HUD>();
        public GameObject mainContainer, mainUIPanel;
        public SkillIcon[] skillIcons;
        public CharacterMaster targetMaster;
        public LocalUser localUserViewer;
        GameObject target;

        /// <summary>
        /// Unlike the game, where the shown body always comes from targetMaster, this stub lets a
        /// body be set directly, and that body takes precedence over the master's.
        /// </summary>
        public GameObject targetBodyObject
        {
            get => target ? target : targetMaster ? targetMaster.GetBodyObject() : null;
            set => target = value;
        }

        void Awake() => global::On.RoR2.UI.HUD.Run(this);

        internal void AwakeProcess()
        {
            instancesList.Add(this);
            if (skillIcons != null && skillIcons.Length > 0) return;
            mainContainer = Rect("MainContainer", transform, new Vector2(1920f, 1080f), Vector2.zero).gameObject;
            mainUIPanel = Rect("MainUIArea", mainContainer.transform, new Vector2(1920f, 1080f), Vector2.zero).gameObject;
            var row = Rect("SkillIconContainer", mainUIPanel.transform, new Vector2(400f, 100f), new Vector2(700f, -450f));
            skillIcons = new SkillIcon[4];
            for (int i = 0; i < 4; i++)
            {
                var r = Rect("Skill" + (i + 1) + "Root", row, new Vector2(80f, 80f), new Vector2(i * 90f - 135f, 0f));
                var icon = skillIcons[i] = r.gameObject.AddComponent<SkillIcon>();
                icon.targetSkillSlot = (SkillSlot)i;
                icon.iconImage = Rect("IconImage", r, new Vector2(80f, 80f), Vector2.zero).gameObject.AddComponent<Image>();
                icon.cooldownRemapPanel = Rect("CooldownPanel", r, new Vector2(80f, 80f), Vector2.zero).gameObject.AddComponent<RawImage>();
                icon.cooldownText = Rect("CooldownText", r, new Vector2(80f, 40f), Vector2.zero).gameObject.AddComponent<TextMeshProUGUI>();
                icon.stockText = Rect("StockText", r, new Vector2(30f, 30f), new Vector2(30f, -30f)).gameObject.AddComponent<TextMeshProUGUI>();
                icon.isReadyPanelObject = Rect("IsReadyPanel", r, new Vector2(80f, 80f), Vector2.zero).gameObject;
                icon.flashPanelObject = Rect("FlashPanel", r, new Vector2(80f, 80f), Vector2.zero).gameObject;
                icon.flashPanelObject.SetActive(false);
                icon.tooltipProvider = r.gameObject.AddComponent<TooltipProvider>();
                var key = Rect("SkillKeyText", r, new Vector2(40f, 20f), new Vector2(0f, -50f)).gameObject;
                key.AddComponent<TextMeshProUGUI>();
                key.AddComponent<InputBindingDisplayController>();
            }
        }

        static RectTransform Rect(string name, Transform parent, Vector2 size, Vector2 position)
        {
            var r = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
            r.SetParent(parent, false);
            r.sizeDelta = size;
            r.anchoredPosition = position;
            return r;
        }

        void Update()
        {
            if (!targetMaster && localUserViewer != null) targetMaster = localUserViewer.cachedMaster;
            var body = targetBodyObject ? targetBodyObject.GetComponent<CharacterBody>() : null;
            if (skillIcons != null)
                foreach (var icon in skillIcons)
                    if (icon) icon.targetSkill = body && body.skillLocator ? body.skillLocator.GetSkill(icon.targetSkillSlot) : null;
        }

        void OnDestroy() => instancesList.Remove(this);
    }
}
