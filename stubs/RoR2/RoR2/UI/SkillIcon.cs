// Stand-in for the game's SkillIcon: the parts of a HUD skill slot and the skill it shows (values only).
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RoR2.UI
{
    public partial class SkillIcon : MonoBehaviour
    {
        public SkillSlot targetSkillSlot;
        public GenericSkill targetSkill;
        public Image iconImage;
        public RawImage cooldownRemapPanel;
        public TextMeshProUGUI cooldownText, stockText;
        public GameObject flashPanelObject, isReadyPanelObject;
        public TooltipProvider tooltipProvider;
    }
}
