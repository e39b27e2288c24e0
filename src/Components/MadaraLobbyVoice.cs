using RoR2.SurvivorMannequins;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.Components
{
    //said on the selection screen of the player who picked him - never on every machine
    public class MadaraLobbyVoice : MonoBehaviour
    {
        private const float delay = 0.25f;

        private float shownAt;
        private bool said;

        private void OnEnable()
        {
            shownAt = Time.unscaledTime;
            // each time the mannequin is shown again it may speak once more
            said = false;
        }

        private void OnDisable()
        {
            Modules.VoiceBox.Hush(gameObject);
        }

        private void Update()
        {
            // unscaled time, so the quarter second passes even while game time is paused or slowed
            if (said || Time.unscaledTime - shownAt < delay) return;
            // set before the owner check, so copies on other machines give up until re-enabled
            said = true;
            //only the machine that owns this mannequin
            var slot = GetComponentInParent<SurvivorMannequinSlotController>();
            if (slot && slot.networkUser && !slot.networkUser.isLocalPlayer) return;
            Modules.StormVoice.Say(gameObject, MadaraVoiceLines.Lobby);
        }
    }
}
