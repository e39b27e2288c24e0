/*
 * Attaches the Rinnegan aura prefab to the model while the eye is on. When it ends, the aura stops
 * emitting, is detached where it stands, and is destroyed after 2.6 seconds.
 */
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    // The eye's own effect, held over the model and let go when the eye ends --
    // so the copy hangs where he stood while it fades.
    public class RinneganAura : MonoBehaviour
    {
        private GameObject aura;

        public void Show(bool on)
        {
            if (on)
            {
                if (aura || !MadaraAssets.rinneganAura) return;
                aura = Object.Instantiate(MadaraAssets.rinneganAura, transform, false);
                aura.transform.localPosition = Vector3.zero;
                aura.transform.localRotation = Quaternion.identity;
                Vector3 scale = transform.lossyScale;
                // Divides by the parent's world scale so the aura's world size equals modelScale.
                // Under a parent scaled 2, the local scale is modelScale/2, and the 0.001 floor
                // avoids dividing by zero.
                aura.transform.localScale = new Vector3(MadaraStaticValues.modelScale / Mathf.Max(0.001f, scale.x),
                    MadaraStaticValues.modelScale / Mathf.Max(0.001f, scale.y), MadaraStaticValues.modelScale / Mathf.Max(0.001f, scale.z));
                CharacterModel model = GetComponent<CharacterModel>();
                if (OthersDim.ForOthers(model ? model.body : null)) OthersDim.Soften(aura);
                return;
            }

            if (!aura) return;
            foreach (ParticleSystem particles in aura.GetComponentsInChildren<ParticleSystem>()) particles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            foreach (Light light in aura.GetComponentsInChildren<Light>()) light.enabled = false;
            // Keeps its world position while detached. Clearing the field lets the next Show(true)
            // create a fresh aura while this one fades.
            aura.transform.SetParent(null, true);
            Object.Destroy(aura, 2.6f);
            aura = null;
        }

        private void OnDestroy()
        {
            if (aura) Object.Destroy(aura);
        }
    }
}
