// Stand-in for the game's TooltipProvider: a tooltip's tokens, texts and colours (values only).
using UnityEngine;

namespace RoR2.UI
{
    public partial class TooltipProvider : MonoBehaviour
    {
        public string titleToken = "", bodyToken = "", overrideBodyText = "";
        public Color titleColor = Color.clear;
    }
}
