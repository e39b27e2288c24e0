// Stand-in for the game's SoundbankLoader: loads its banks through AkSoundEngine at start.
using UnityEngine;

namespace RoR2.WwiseUtils
{
    public partial class SoundbankLoader : MonoBehaviour
    {
        public string[] soundbankStrings;

        void Start()
        {
            if (soundbankStrings != null) foreach (var s in soundbankStrings) AkSoundEngine.LoadBank(s, out _);
        }
    }
}
