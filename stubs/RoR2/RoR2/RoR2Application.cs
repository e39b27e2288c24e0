// Stand-in for the game's RoR2Application: the app object whose ticks raise onFixedUpdate/onUpdate; onLoad after content loads.
using System;
using UnityEngine;

namespace RoR2
{
    public partial class RoR2Application : MonoBehaviour
    {
        public static RoR2Application instance { get; set; }
        public static event Action onFixedUpdate, onUpdate, onLoad;

        internal static void RaiseLoad() => onLoad?.Invoke();
        internal static RoR2Application Ensure() => instance ? instance : new GameObject("RoR2Application").AddComponent<RoR2Application>();

        void Awake()
        {
            instance = this;
            if (!GetComponent<GlobalEventManager>()) gameObject.AddComponent<GlobalEventManager>();
            if (!GetComponent<Projectile.ProjectileManager>()) gameObject.AddComponent<Projectile.ProjectileManager>();
        }

        void FixedUpdate() => onFixedUpdate?.Invoke();
        void Update() => onUpdate?.Invoke();
        void OnDestroy() { if (instance == this) instance = null; }
    }
}
