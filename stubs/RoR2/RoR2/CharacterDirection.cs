// Stand-in for the game's CharacterDirection: turns the model's yaw toward the move vector at turnSpeed.
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public partial class CharacterDirection : NetworkBehaviour
    {
        public Vector3 moveVector;
        public Transform targetTransform;
        public float turnSpeed = 360f;
        public float yaw;

        public Vector3 forward
        {
            get => Quaternion.Euler(0f, yaw, 0f) * new Vector3(0f, 0f, 1f);
            set
            {
                value.y = 0f;
                if (value.sqrMagnitude < 1e-6f) return;
                yaw = Mathf.Atan2(value.x, value.z) * Mathf.Rad2Deg;
                Apply();
            }
        }

        public void Start()
        {
            if (!targetTransform)
            {
                var ml = GetComponent<ModelLocator>();
                if (ml) targetTransform = ml.modelBaseTransform ? ml.modelBaseTransform : ml.modelTransform;
            }
            Vector3 f = targetTransform ? targetTransform.forward : transform.forward;
            if (f.x * f.x + f.z * f.z > 1e-6f) yaw = Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg;
        }

        public void Update() => Simulate(Time.deltaTime);

        public void Simulate(float deltaTime)
        {
            Vector3 v = moveVector;
            v.y = 0f;
            if (v.sqrMagnitude > 1e-4f)
                yaw = Mathf.MoveTowardsAngle(yaw, Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg, turnSpeed * deltaTime);
            Apply();
        }

        void Apply()
        {
            if (targetTransform) targetTransform.rotation = Quaternion.Euler(0f, yaw, 0f);
        }
    }
}
