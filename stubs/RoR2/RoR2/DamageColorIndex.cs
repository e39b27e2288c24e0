// Stand-in for the game's DamageColorIndex (damage number colours).
namespace RoR2
{
    public enum DamageColorIndex : byte
    {
        Default, Bleed, Poison, Nearby, CritHeal, Item, Fragile, Void, Heal, WeakPoint, DeathMark,
    }
}
