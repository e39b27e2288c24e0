// Stand-in for the game's TooltipProvider: a tooltip's tokens, texts and colours (values only).
using UnityEngine;

namespace RoR2.UI
{
    public partial class TooltipProvider : MonoBehaviour
    {
        public string titleToken = "", bodyToken = "", overrideTitleText = "", overrideBodyText = "";
        public Color titleColor = Color.clear, bodyColor;
        public string titleText => string.IsNullOrEmpty(overrideTitleText) ? Language.GetString(titleToken) : overrideTitleText;
        public string bodyText => string.IsNullOrEmpty(overrideBodyText) ? Language.GetString(bodyToken) : overrideBodyText;
    }
}
