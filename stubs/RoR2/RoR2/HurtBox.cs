// Stand-in for the game's HurtBox: a collider that routes hits to a health component.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace RoR2
{
    public partial class HurtBox : MonoBehaviour
    {
        static readonly List<HurtBox> enabledList = new List<HurtBox>();

        public HealthComponent healthComponent;
        public HurtBoxGroup hurtBoxGroup;
        public bool isBullseye, isSniperTarget;
        public short indexInGroup = -1;
        public DamageModifier damageModifier;

        Collider _collider;
        public Collider collider { get => _collider ? _collider : GetComponent<Collider>(); set => _collider = value; }

        public TeamIndex teamIndex
        {
            get
            {
                var body = healthComponent ? healthComponent.body : null;
                var team = body ? body.teamComponent : null;
                return team ? team.teamIndex : TeamIndex.None;
            }
        }

        public static ReadOnlyCollection<HurtBox> readOnlyBullseyesList => enabledList.FindAll(h => h && h.isActiveAndEnabled && h.isBullseye).AsReadOnly();

        public void OnEnable() { if (!enabledList.Contains(this)) enabledList.Add(this); }
        public void OnDisable() => enabledList.Remove(this);
        public void OnDestroy() => enabledList.Remove(this);

        public enum DamageModifier { Normal, SniperTarget, Weak, Barrier }
    }
}
