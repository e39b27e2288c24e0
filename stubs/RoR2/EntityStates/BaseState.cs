// Stand-in for the game's BaseState: stat snapshot on entry, aim ray, aim mode, crits and hit box groups.
using RoR2;
using UnityEngine;

namespace EntityStates
{
    public partial class BaseState : EntityState
    {
        public float attackSpeedStat = 1f, damageStat, critStat, moveSpeedStat;
        /// <summary>
        /// This is empty in the stub, so no recoil is applied, unlike the game's BaseState.
        /// </summary>
        public void AddRecoil(float verticalMin, float verticalMax, float horizontalMin, float horizontalMax) { }

        public override void OnEnter()
        {
            base.OnEnter();
            var body = characterBody;
            if (!body) return;
            attackSpeedStat = body.attackSpeed;
            damageStat = body.damage;
            critStat = body.crit;
            moveSpeedStat = body.moveSpeed;
        }

        public bool isGrounded { get { var m = characterMotor; return m && m.isGrounded; } }

        public Ray GetAimRay()
        {
            var bank = inputBank;
            if (bank) return new Ray(bank.aimOrigin, bank.aimDirection);
            return new Ray(transform.position, transform.forward);
        }

        public void StartAimMode(float duration = 2f, bool snap = false) => StartAimMode(GetAimRay(), duration, snap);

        public void StartAimMode(Ray aimRay, float duration = 2f, bool snap = false)
        {
            var dir = characterDirection;
            if (dir && aimRay.direction != Vector3.zero)
            {
                if (snap) dir.forward = aimRay.direction;
                dir.moveVector = aimRay.direction;
            }
            var body = characterBody;
            if (body) body.SetAimTimer(duration);
        }

        /// <summary>
        /// This ignores luck, unlike the game, which rolls with Util.CheckRoll and the body's
        /// master.
        /// </summary>
        public bool RollCrit() => critStat >= 100f || (critStat > 0f && Random.value * 100f < critStat);

        public HitBoxGroup FindHitBoxGroup(string groupName)
        {
            Transform model = GetModelTransform();
            GameObject on = model ? model.gameObject : gameObject;
            if (!on) return null;
            foreach (var group in on.GetComponents<HitBoxGroup>())
                if (group.groupName == groupName) return group;
            return null;
        }
    }
}
