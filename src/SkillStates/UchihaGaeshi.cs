using EntityStates;
using MadaraMod.Survivors.Madara.Components;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace MadaraMod.Survivors.Madara.SkillStates
{
    // Uchiha Gaeshi: the fan is raised and held, sending shots back while it
    // is up, then swung once the button is let go or the hold runs out.
    public class UchihaGaeshi : BaseSkillState
    {
        private bool holding;

        public override void OnEnter()
        {
            base.OnEnter();
            // The crossfade here is fixed and does not scale with attack speed.
            PlayCrossfade("Gesture, Override", "GaeshiRaise", "ThrowBomb.playbackRate", 0.22222224f, 0.06f);
            Util.PlaySound(MadaraSounds.swing, gameObject);
            StartAimMode(2.7f);

            // The guard goes up and any earlier charge is cleared.
            if (NetworkServer.active && characterBody)
            {
                characterBody.AddBuff(MadaraBuffs.gaeshiBuff);
                while (characterBody.HasBuff(MadaraBuffs.gaeshiCharge)) characterBody.RemoveBuff(MadaraBuffs.gaeshiCharge);
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (characterBody) characterBody.SetAimTimer(0.5f);

            if (!holding && fixedAge >= MadaraStaticValues.gaeshiRaiseTime)
            {
                holding = true;
                PlayCrossfade("Gesture, Override", "GaeshiHold", 0.08f);
            }

            // Reflection starts at 0.1 s, before the hold pose at 0.2 s. It runs on the server
            // only.
            if (NetworkServer.active && fixedAge >= 0.1f)
                Guard.ReflectShots(characterBody);

            if (!isAuthority) return;
            bool held = inputBank && inputBank.skill3.down;
            // A tap still holds the guard for 0.45 s. A full hold is cut off at 2.2 s.
            if (fixedAge >= 2.2f || (!held && fixedAge >= 0.45f))
                outer.SetNextState(new UchihaGaeshiSwing());
        }

        public override void OnExit()
        {
            // The guard ends with the hold.
            if (NetworkServer.active && characterBody && characterBody.HasBuff(MadaraBuffs.gaeshiBuff))
                characterBody.RemoveBuff(MadaraBuffs.gaeshiBuff);
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
