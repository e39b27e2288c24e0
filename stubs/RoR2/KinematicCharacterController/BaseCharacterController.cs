// Stand-in for KinematicCharacterController's BaseCharacterController: the controller that owns a motor.
using UnityEngine.Networking;

namespace KinematicCharacterController
{
    public abstract partial class BaseCharacterController : NetworkBehaviour
    {
        KinematicCharacterMotor motor;

        public KinematicCharacterMotor Motor
        {
            get
            {
                if (!motor) motor = GetComponent<KinematicCharacterMotor>();
                if (!motor && gameObject) { motor = gameObject.AddComponent<KinematicCharacterMotor>(); }
                return motor;
            }
            set => motor = value;
        }
    }
}
