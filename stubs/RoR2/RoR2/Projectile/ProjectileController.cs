// Stand-in for the game's ProjectileController: owner, team and catalog index of a live shot, tracked while enabled.
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2.Projectile
{
    public partial class ProjectileController : NetworkBehaviour
    {
        public int catalogIndex = -1;
        public GameObject owner { get; set; }
        public TeamFilter teamFilter;
        public float procCoefficient = 1f;
        public string startSound;
        public Rigidbody rigidbody;

        void Awake()
        {
            if (!teamFilter) teamFilter = GetComponent<TeamFilter>();
            if (!rigidbody) rigidbody = GetComponent<Rigidbody>();
        }

        void Start() => Util.PlaySound(startSound, gameObject);
        void OnEnable() => InstanceTracker.Add(this);
        void OnDisable() => InstanceTracker.Remove(this);
    }
}
