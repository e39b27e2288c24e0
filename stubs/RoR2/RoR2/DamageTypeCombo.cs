// Stand-in for the game's DamageTypeCombo: damage type, extended type and source together.
namespace RoR2
{
    public partial struct DamageTypeCombo
    {
        public DamageType damageType;
        public DamageTypeExtended damageTypeExtended;
        public DamageSource damageSource;

        public DamageTypeCombo(DamageType dt, DamageTypeExtended ext, DamageSource src) { damageType = dt; damageTypeExtended = ext; damageSource = src; }

        public static DamageTypeCombo Generic => default;
        public static DamageTypeCombo GenericPrimary => new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Primary);
        public static DamageTypeCombo GenericSecondary => new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Secondary);
        public static DamageTypeCombo GenericUtility => new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Utility);
        public static DamageTypeCombo GenericSpecial => new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Special);
        public bool IsDamageSourceSkillBased => (damageSource & (DamageSource.Primary | DamageSource.Secondary | DamageSource.Utility | DamageSource.Special)) != 0;

        public static implicit operator DamageTypeCombo(DamageType dt) => new DamageTypeCombo(dt, DamageTypeExtended.Generic, DamageSource.NoneSpecified);
        public static explicit operator DamageType(DamageTypeCombo c) => c.damageType;
        public static DamageTypeCombo operator |(DamageTypeCombo a, DamageType b) { a.damageType |= b; return a; }
        public static DamageTypeCombo operator |(DamageTypeCombo a, DamageTypeCombo b) => new DamageTypeCombo(a.damageType | b.damageType, a.damageTypeExtended | b.damageTypeExtended, a.damageSource | b.damageSource);
        public static DamageType operator &(DamageTypeCombo a, DamageType b) => a.damageType & b;
        public static DamageTypeCombo operator &(DamageTypeCombo a, DamageTypeCombo b) => new DamageTypeCombo(a.damageType & b.damageType, a.damageTypeExtended & b.damageTypeExtended, a.damageSource & b.damageSource);
        public override string ToString() => damageType + "/" + damageSource;
    }
}
