// Stand-in for the game's DamageTypeCombo: damage type and source together.
namespace RoR2
{
    public partial struct DamageTypeCombo
    {
        public DamageType damageType;
        public DamageSource damageSource;

        /// <summary>
        /// ext is dropped; the game's combo keeps it in a damageTypeExtended field.
        /// </summary>
        public DamageTypeCombo(DamageType dt, DamageTypeExtended ext, DamageSource src) { damageType = dt; damageSource = src; }

        public static DamageTypeCombo GenericPrimary => new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Primary);

        public static implicit operator DamageTypeCombo(DamageType dt) => new DamageTypeCombo(dt, DamageTypeExtended.Generic, DamageSource.NoneSpecified);
        public static DamageTypeCombo operator |(DamageTypeCombo a, DamageType b) { a.damageType |= b; return a; }
        public override string ToString() => damageType + "/" + damageSource;
    }
}
