// Stand-in for the game's HurtBox: a collider that routes hits to a health component.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public partial class HurtBox : MonoBehaviour
    {
        static readonly List<HurtBox> enabledList = new List<HurtBox>();

        public HealthComponent healthComponent;
        public HurtBoxGroup hurtBoxGroup;
        public bool isBullseye;

        Collider _collider;
        public Collider collider { get => _collider ? _collider : GetComponent<Collider>(); set => _collider = value; }

        public void OnEnable() { if (!enabledList.Contains(this)) enabledList.Add(this); }
        public void OnDisable() => enabledList.Remove(this);
        public void OnDestroy() => enabledList.Remove(this);
    }
}
