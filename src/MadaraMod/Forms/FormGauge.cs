using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace MadaraMod.Forms
{
    // Per-body form resource. Server-only: the value lives on the body's CharacterMaster, grows
    // through Add outside the form and drains while the form's buff is active, expiring the form
    // at zero. FormController mirrors its whole units into the gauge buff's count so every client
    // can draw a bar.
    public class FormGauge : MonoBehaviour
    {
        public float value;

        public static FormGauge Of(RoR2.CharacterBody body)
        {
            var master = body ? body.master : null;
            // Always null on clients, so every caller does nothing there.
            if (!master || !NetworkServer.active) return null;
            FormGauge gauge = master.GetComponent<FormGauge>();
            // Created on first use, so on the server a body with a master always gets a gauge.
            // Because it sits on the master, the value is kept when the master gets a new body.
            if (!gauge) gauge = master.gameObject.AddComponent<FormGauge>();
            return gauge;
        }

        // Server-side gauge change. Gains are scaled by the mastery fill rate and ignored while the
        // form is active; the result is clamped to the definition's maximum.
        public static void Add(RoR2.CharacterBody body, float amount)
        {
            FormGauge gauge = Of(body);
            FormDefinition definition = FormController.DefinitionOf(body);
            // A zero amount, no master or an unregistered body changes nothing.
            if (!gauge || definition == null || amount == 0f) return;
            if (amount > 0f)
            {
                // Gains during the form are dropped, but losses still apply.
                if (definition.formBuff && body.HasBuff(definition.formBuff)) return;
                amount *= FormMastery.FillScale(body);
            }
            // Example: 95 plus 10 at a fill scale of 1 stays at 100.
            gauge.value = Mathf.Clamp(gauge.value + amount, 0f, definition.gaugeMax);
        }

        public static bool Spend(RoR2.CharacterBody body, float amount)
        {
            FormGauge gauge = Of(body);
            // All or nothing, with no mastery scaling and no check for the form buff.
            if (!gauge || gauge.value < amount) return false;
            gauge.value -= amount;
            return true;
        }
    }
}
